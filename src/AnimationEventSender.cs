/*
 * Relays an animation event to the player controller: it clears the Hit trigger, gathers a
 * resource, then fires the current weapon's projectile or uses a damage ray instead.
 */
using UnityEngine;

public class AnimationEventSender : MonoBehaviour
{
	public PlayerController pControl;

	public AnimationEventSender()
	{
	}

	public void AnimationInterect(AnimationEvent evt)
	{
		this.pControl.anim.ResetTrigger("Hit");
		this.pControl.GetResource();
		if (!this.pControl.GetCurrentWeaponObject().SpawnProjectile())
		{
			this.pControl.WeaponDamageRayHit();
		}
	}
}
