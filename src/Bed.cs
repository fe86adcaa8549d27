/*
 * Shows the shared use button while the player is inside the bed's trigger and wires it to Sleep,
 * which skips time through the weather controller and shows an ad. Leaving the trigger unwires and
 * hides the button.
 */
using UnityEngine;
using UnityEngine.Events;

public class Bed : MonoBehaviour
{
	public Bed()
	{
	}

	private void HideUseButton()
	{
		// UnityEvent removal matches on target and method, so a fresh delegate to Sleep removes
		// the one added on enter.
		GameManager.Instance.useButton.onClick.RemoveListener(new UnityAction(this.Sleep));
		GameManager.Instance.useButtonObject.SetActive(false);
	}

	private void OnTriggerEnter(Collider coll)
	{
		if (coll.tag == "Player")
		{
			this.ShowUseButton();
		}
	}

	private void OnTriggerExit(Collider coll)
	{
		if (coll.tag == "Player")
		{
			this.HideUseButton();
		}
	}

	public void Sleep()
	{
		GameManager.Instance.playerController.weatherController.SkipTime();
		GameManager.ShowAD();
	}

	private void ShowUseButton()
	{
		GameManager.Instance.useButton.onClick.AddListener(new UnityAction(this.Sleep));
		GameManager.Instance.useButtonObject.SetActive(true);
	}
}
