/*
 * Weapon with an attack cooldown. timeSinceAttack grows each unpaused frame, and CanUseWeapon
 * turns true once it exceeds the profile's damageSpeed. UseWeapon resets the timer and records the
 * attack direction, which SpawnProjectile uses. WeaponDamage holds the damage range, reach and
 * attack interval.
 */
using UnityEngine;

namespace Str_Island_Game
{
    public class Weapon : MonoBehaviour
    {
        public WeaponProfile data;

        public AudioSource weaponAudioSource;
        public float timeSinceAttack;

        public GameObject weaponObject;

        private Vector3 _direction;

        public void SetActive(bool isActive)
        {
            // With the timer set equal to damageSpeed, the weapon becomes ready after the next
            // unpaused frame, since CanUseWeapon requires strictly more.
            timeSinceAttack = data.damage.damageSpeed;

            if (weaponObject != null)
            {
                weaponObject.SetActive(isActive);
            }
        }

        public bool CanUseWeapon
        {
            get
            {
                // For example, with a damageSpeed of 0.8, once UseWeapon sets the timer to 0 the
                // next attack waits until more than 0.8 s of unpaused time has passed.
                return (timeSinceAttack > data.damage.damageSpeed) ? true : false;
            }
        }

        public void UseWeapon(Vector3 direction)
        {
            timeSinceAttack = 0;
            _direction = direction;
        }

        public void PlayWeaponSFX()
        {
            if (data.sfx != null)
            {
                weaponAudioSource.PlayOneShot(data.sfx);
            }
        }

        public bool SpawnProjectile()
        {
            if (data.projectile != null)
            {
                // The projectile is placed at the weapon offset by the stored direction (one unit
                // if that vector is normalized) and faces along it.
                Instantiate(data.projectile, transform.position + _direction,
                    Quaternion.LookRotation(_direction));

                return true;
            }
            return false;
        }

        private void Update ()
        {
            if (GameManager.Instance.IsPaused)
            {
                return;
            }
            
            // Time spent paused never counts toward the cooldown.
            timeSinceAttack += Time.deltaTime;
        }

    }
}

[System.Serializable]
public class WeaponDamage
{
    public float minDamage;
    public float maxDamage;
    public float damageDistance;
    public float damageSpeed;
}
