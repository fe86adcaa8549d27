/*
 * Weapon animation categories; Base is 0, so it is the default value.
 */
using UnityEngine;
using UnityEngine.EventSystems;


    public enum WeaponAnimationType{
		Base,
		Fist,
		Slash,
		Crush,
		Fishing,
		Bow,
		Spear
	}
