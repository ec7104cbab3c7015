/*
 * Holds one Material array; RandomATV.materials takes an array of these.
 */
using System;
using UnityEngine;

[Serializable]
public class ListMaterials
{
    public Material[] materials;
}
