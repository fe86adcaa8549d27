/*
 * Serializable catalogue entry for an item type: identifiers, display text, icon and prefabs.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ResourceItem
{
	public ResType resType;
	public string idKey;
	public ItemType itemType;
	public int param;
	public string name;
	public string description;
	public Sprite icon;
	public GameObject prefab;
	/// <summary>
	/// SetBuildMode spawns this as the preview, while prefab is what Build places.
	/// </summary>
	public GameObject prefabBuildMode;
}
