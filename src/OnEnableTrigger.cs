/*
 * While this object is enabled, game time runs at a tenth of normal speed and the target object is
 * shown; disabling restores normal speed and hides the target.
 */
using UnityEngine;

public class OnEnableTrigger : MonoBehaviour
{
	public GameObject targetObject;

	public OnEnableTrigger()
	{
	}

	private void OnDisable()
	{
		Time.timeScale = 1f;
		this.targetObject.SetActive(false);
	}

	private void OnEnable()
	{
		Time.timeScale = 0.1f;
		this.targetObject.SetActive(true);
	}
}
