/*
 * Moves an arrow along its negative forward axis with a gravity-like pitch curve. Start aims it at
 * whatever the camera's centre ray hits. Update probes just ahead for contacts: an arrow that hits
 * a rigidbody sticks to it and damages it if it is tagged Animal, while one that hits anything
 * else stops where it is. Either way it is destroyed seven seconds later.
 */
using System;
using UnityEngine;

public class Arrow : MonoBehaviour
{
	public float speed;

	public float gravity;

	public int damage = 7;

	public Arrow()
	{
	}

	private void DestroyObject()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void Start()
	{
		// The arrow travels along -forward, so its rotation is flipped first to make the backward
		// axis point where the spawner faced.
		base.transform.rotation = Quaternion.LookRotation(-base.transform.forward);
		RaycastHit raycastHit;
		// A hit within 50 units of the camera's centre ray overrides that aim;
		// LookRotation(position - point) makes -forward point at the hit point.
		if (Physics.Raycast(Camera.main.transform.position + Camera.main.transform.forward, Camera.main.transform.forward, out raycastHit, 50f) && raycastHit.collider != null)
		{
			base.transform.rotation = Quaternion.LookRotation(-raycastHit.point + base.transform.position);
		}
		// Pitches the arrow up by 2 degrees before flight.
		base.transform.Rotate(2f, 0f, 0f);
	}

	private void Stop(GameObject parent)
	{
		// The speed check makes the stop run only once, so repeated hits cannot reschedule
		// destruction or re-parent the arrow.
		if (this.speed != 0f)
		{
			this.speed = 0f;
			base.Invoke("DestroyObject", 7f);
			if (parent != null)
			{
				// Parenting makes the arrow ride along with the object it hit; the trail is turned
				// off so it does not streak as that object moves.
				base.transform.parent = parent.transform;
				base.GetComponent<TrailRenderer>().enabled = false;
			}
		}
	}

	private void Update()
	{
		// The effective speed is 1.75 × speed; for example, speed 20 gives 35 units per second.
		base.transform.position += -base.transform.forward * this.speed * Time.deltaTime * 1.75f;
		// Pitch changes by gravity × speed / 3 degrees per second. Once speed is 0 this also
		// stops, freezing the arrow's angle.
		base.transform.Rotate(-Time.deltaTime * this.gravity * this.speed / 3f, 0f, 0f);
		RaycastHit raycastHit;
		// The arrow flies along -forward: the ray starts 1.5 units ahead and casts 1 unit back
		// toward the body, so hits within about one unit ahead of the arrow are caught.
		if (this.speed != 0f && Physics.Raycast(base.transform.position - base.transform.forward * 1.5f, base.transform.forward, out raycastHit, 1f))
		{
			if (raycastHit.collider.attachedRigidbody != null)
			{
				if (raycastHit.collider.tag == "Animal")
				{
					raycastHit.collider.gameObject.SendMessage("Damage", this.damage);
				}
				this.Stop(raycastHit.collider.gameObject);
			}
			else
			{
				this.Stop(null);
			}
		}
	}
}
