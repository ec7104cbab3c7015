/*
 * Holds one Mesh array; RandomATV.meshs takes an array of these.
 */
using System;
using UnityEngine;

[Serializable]
public class ListMeshs
{
    public Mesh[] meshs;
}
