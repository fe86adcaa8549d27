/*
 * Each physics step, checks for ground within half a unit below; on finding a collider tagged
 * Ground it shakes the camera and destroys itself.
 */
using System;
using UnityEngine;

public class CameraShaker : MonoBehaviour
{
	public CameraShaker()
	{
	}

	private void FixedUpdate()
	{
		RaycastHit raycastHit;
		if (Physics.Raycast(base.transform.position, Vector3.down, out raycastHit, 0.5f) && raycastHit.collider.tag == "Ground")
		{
			GameManager.Instance.CameraShake();
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
