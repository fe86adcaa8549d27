/*
 * Interface for world objects the player can use, collect, fish and inspect; extending
 * IEventSystemHandler lets Unity's ExecuteEvents target implementers.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public interface IInteractableEntity : IEventSystemHandler {
    void Use();
    void Collect(WeaponAnimationType weaponType);
    void Fishing(WeaponAnimationType weaponType);
    void ShowInfo();
    void UpdateInfo();
    void HideInfo();
}
