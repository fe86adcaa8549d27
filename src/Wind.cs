/*
 * Randomly fades a wind sound in or out. Update counts down a random wait between half and all of
 * timeDelay. At each expiry, a one-in-four chance starts a ten-second fade, choosing the direction
 * from whether the audio source is enabled.
 */
using System;
using System.Collections;
using UnityEngine;

public class Wind : MonoBehaviour
{
	public float timeDelay;

	/// <summary>
	/// Starts at 0, so the first random check happens on the first frame.
	/// </summary>
	private float time;

	private AudioSource snd;

	private float maxVolume = 0.5f;

	public Wind()
	{
	}

	private void Start()
	{
		this.snd = base.GetComponent<AudioSource>();
	}

	private IEnumerator SndOff()
	{
		for (float i = 1f; i > 0f; i -= Time.deltaTime / 10f)
		{
			yield return null;
			// Volume is written only every fifth frame; the loop still advances every frame, so
			// the fade still lasts about 10 seconds.
			if (Time.frameCount % 5 == 0)
			{
				this.snd.volume = i * this.maxVolume;
			}
		}
		this.snd.volume = 0f;
		// Disabling the source at the end makes the next successful roll choose SndOn.
		this.snd.enabled = false;
	}

	private IEnumerator SndOn()
	{
		this.snd.enabled = true;
		for (float i = 0f; i < 1f; i += Time.deltaTime / 10f)
		{
			yield return null;
			if (Time.frameCount % 5 == 0)
			{
				this.snd.volume = i * this.maxVolume;
			}
		}
		this.snd.volume = this.maxVolume;
	}

	private void Update()
	{
		this.time -= Time.deltaTime;
		if (this.time < 0f)
		{
			this.time = UnityEngine.Random.Range(this.timeDelay / 2f, this.timeDelay);
			// Range(0, 4) excludes 4, so a fade starts on one expiry in four.
			if (UnityEngine.Random.Range(0, 4) == 1)
			{
				if (this.snd.enabled)
				{
					base.StartCoroutine("SndOff");
				}
				else
				{
					base.StartCoroutine("SndOn");
				}
			}
		}
	}
}
