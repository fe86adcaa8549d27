/*
 * A GameEntity subclass bundling a weapon's sprite, animation category, damage, sound, prefab and
 * projectile.
 */
using UnityEngine;

public class WeaponProfile : GameEntity {
    public Sprite sprite;
    public WeaponAnimationType animationType;
    public WeaponDamage damage;
    public AudioClip sfx;
    public GameObject weaponPrefab;
    public GameObject projectile;
}
