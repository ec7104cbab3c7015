/*
 * At start, gives each listed renderer a random mesh and material, both taken from one randomly
 * picked index shared by meshs and materials, so materials needs an entry for each meshs index.
 */
using System;
using UnityEngine;

public class RandomATV : MonoBehaviour
{
    public MeshRenderer[] renderers;
    public ListMeshs[] meshs;
    public ListMaterials[] materials;
    
    void Start()
    {
        int id = 0;
        for (int i = 0; i < renderers.Length; i++)
        {
            id = UnityEngine.Random.Range(0, meshs.Length);
            renderers[i].GetComponent<MeshFilter>().sharedMesh = meshs[id].meshs[UnityEngine.Random.Range(0, meshs[id].meshs.Length)];
            renderers[i].sharedMaterial = materials[id].materials[UnityEngine.Random.Range(0, materials[id].materials.Length)];
        }
    }
}
