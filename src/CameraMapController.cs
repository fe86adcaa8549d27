/*
 * Holds the map camera 50 units straight above its target each frame.
 */
using UnityEngine;

public class CameraMapController : MonoBehaviour {

	public Transform target;

	void LateUpdate(){
		transform.position = target.position + Vector3.up * 50;
	}
}
