/*
 * Any animal inside the fire's trigger is set to panicked and non-aggressive, so its Bot runs the
 * panic flee behaviour.
 */
using UnityEngine;

public class Campfire : MonoBehaviour
{
	public Campfire()
	{
	}

	private void OnTriggerStay(Collider coll)
	{
		if (coll.tag == "Animal")
		{
			Bot bot = coll.GetComponent<Bot>();
			bot.isPanicState = true;
			bot.isAgressive = false;
		}
	}
}
