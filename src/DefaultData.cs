/*
 * Asset, made from the editor's Create menu, listing each car's default data.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class DefaultData : ScriptableObject {
	public List<CarData> cars;
}
