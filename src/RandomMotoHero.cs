/*
 * At start, gives each skinned renderer a material picked at random from the list, with a separate
 * pick for each renderer.
 */
using System;
using UnityEngine;

public class RandomMotoHero : MonoBehaviour {

    public SkinnedMeshRenderer[] renderers;
    public Material[] materials;
	
	void Start ()
    {
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].sharedMaterial = materials[UnityEngine.Random.Range(0, materials.Length)];
        }
	}
}
