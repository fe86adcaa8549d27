/*
 * The player's normal play state. Each fixed step casts a ray from the player's raycast transform
 * to find a Resource or Water object in reach. A newly targeted object gets ShowInfo and the one
 * it leaves gets HideInfo. In Update, Fire1 starts an attack when a weapon is present and off
 * cooldown. DoHit plays the weapon sound, then sends Collect or Fishing to the ray's current
 * target.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

namespace Str_Island_Game
{
    public class PlayerPlayState : IBehaviourState
    {
        private PlayerController _player;

        private readonly float _minDistance = 1.5f;

        private Ray _ray;
        private RaycastHit _hit;
        private GameObject _curInteractObject;

        public PlayerPlayState(PlayerController player)
        {
            _player = player;
        }

        public void OnEnterState(IBehaviourState previouseState)
        {
        }

        public void OnExitState()
        {
        }

        public void StateFixedUpdate()
        {
            SearchResource();
        }

        public void StateLateUpdate()
        {
        }

        public virtual void DoHit()
        {
            _player.weapon.PlayWeaponSFX();
            CheckHit();
        }

        public void StateUpdate()
        {
            // The null check comes first, so CanUseWeapon is never read on a missing weapon.
            if (CrossPlatformInputManager.GetButtonDown("Fire1") && _player.weapon != null
                                                                 && _player.weapon.CanUseWeapon)
            {
                // This resets the weapon's attack timer and stores the forward direction for a
                // later projectile.
                _player.weapon.UseWeapon(_player.raycastTransform.forward);
                _player.anim.SetTrigger("Hit");
            }
        }

        private void SearchResource()
        {
            _ray = new Ray(_player.raycastTransform.position, _player.raycastTransform.forward);

            // Reach is the weapon's damage distance (none without a weapon) plus 1.5. The ray only
            // hits the Resource and Water layers, so other colliders never become a target.
            if (Physics.Raycast(_ray, out _hit,
                (_player.weapon != null ? _player.weapon.data.damage.damageDistance : 0f) + _minDistance, LayerMask.GetMask("Resource", "Water")))
            {
                // Nothing was targeted before, so the new object only needs its info shown.
                if (_curInteractObject == null)
                {
                    _curInteractObject = _hit.collider.gameObject;
                    ExecuteEvents.Execute<IInteractableEntity>(_curInteractObject, null,
                        (x, y) => x.ShowInfo());
                }
                else if (_curInteractObject != _hit.collider.gameObject)
                {
                    // Hide comes before show; in the reverse order, a shared panel opened by the
                    // new target could be closed again by the old one.
                    ExecuteEvents.Execute<IInteractableEntity>(_curInteractObject, null,
                        (x, y) => x.HideInfo());
                    _curInteractObject = _hit.collider.gameObject;
                    ExecuteEvents.Execute<IInteractableEntity>(_curInteractObject, null,
                        (x, y) => x.ShowInfo());
                }
            }
            else if (_curInteractObject != null)
            {
                // The ray hit nothing in reach, so the last target is hidden and forgotten, and
                // the next hit counts as new.
                ExecuteEvents.Execute<IInteractableEntity>(_curInteractObject, null,
                    (x, y) => x.HideInfo());
                _curInteractObject = null;
            }
        }

        private void CheckHit()
        {
            // One slot is enough because only whether anything overlaps matters; the event goes to
            // the ray's current target, not to the overlapped collider.
            Collider[] colliders = new Collider[1];
            // The probe sphere sits damageDistance ahead along forward, so a distance of 2 centres
            // it 2 units in front. Resources are tested first with radius 0.5, and water only if
            // none are found, with radius 1.
            if (Physics.OverlapSphereNonAlloc(
                _player.raycastTransform.position + _player.raycastTransform.forward * _player.weapon.data.damage.damageDistance,
                0.5f, colliders, _player.resourceMask) > 0)
            {
                ExecuteEvents.Execute<IInteractableEntity>(_curInteractObject, null,
                    (x, y) => x.Collect(_player.weapon.data.animationType));
            }
            else if (Physics.OverlapSphereNonAlloc(
                _player.raycastTransform.position + _player.raycastTransform.forward * _player.weapon.data.damage.damageDistance,
                1f, colliders, _player.waterMask) > 0)
            {
                ExecuteEvents.Execute<IInteractableEntity>(_curInteractObject, null,
                (x, y) => x.Fishing(_player.weapon.data.animationType));
            }
        }
    }
}
