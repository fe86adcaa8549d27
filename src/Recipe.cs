/*
 * Serializable crafting recipe that pairs its RecItem entries with the Item it produces.
 */
using System;
using UnityEngine;

[Serializable]
public class Recipe
{
	public RecItem[] items;
	public Item result;
}
