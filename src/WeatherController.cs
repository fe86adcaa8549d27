/*
 * Runs a looping day clock that turns the sun, sets light intensity and fog, and cross-fades day
 * and night ambient sound. Update advances game hours every frame and calls SetSun on every 20th
 * frame; SetSun starts the SetDay or SetNight coroutine only when isDay no longer matches the
 * clock. SkipTime jumps the clock forward by half a day.
 */
using UnityEngine;
using System.Collections;

public class WeatherController : MonoBehaviour {

	public float timeDay;
	public Light sun;

	/// <summary>
	/// Measured in game hours; daySpeed hours pass per real second, so at the default 0.5 a full
	/// 24-hour cycle lasts 48 seconds.
	/// </summary>
	private float timeGame = 0.5f;
	public float daySpeed = 0.5f;
	public bool isDay = true;

	public float ambientIntensity;

	public bool isMenuScene;

	public AudioSource[] sndDay;
	public AudioSource[] sndNight;
	public float maxSnd = 0.25f;

	void Start () {
		SetSun ();
		if (isDay) {
			StartCoroutine ("SetDay");
		} else {
			StartCoroutine ("SetNight");
		}
	}
	
	void Update () {
		timeGame += Time.deltaTime * daySpeed;
		// The fraction of the day, from 0 to 1, where values above 0.5 count as night.
		timeDay = ((timeGame) % 24) / 24;

		if (Time.frameCount % 20 == 0) {
			SetSun ();
		}
	}

	public void SkipTime ()
	{
		// Twelve hours is half a cycle, so the next SetSun call flips day and night.
		timeGame += 12;
		Debug.LogWarning ("TIME SKIPPED");
		GameManager.Instance.Sleep ();
	}

	void SetSun ()
	{
		// isDay is flipped only on a crossing so each transition starts its fade coroutine once;
		// a fade still running is stopped first, so it cannot disable the sources the new one uses.
		if (timeDay > 0.5f) { //Night
			ambientIntensity = 0.5f;
			if (isDay) {
				RenderSettings.fogStartDistance = 50;
				RenderSettings.fogEndDistance = 350;
				StopAllCoroutines ();
				StartCoroutine ("SetNight");
				isDay = false;
			}
		} else { //Day
			if (!isDay) {
				RenderSettings.fogStartDistance = 100;
				RenderSettings.fogEndDistance = 350;
				StopAllCoroutines ();
				StartCoroutine ("SetDay");
				isDay = true;
			}

			// Rises from 0.5 at timeDay 0 and 0.5 to a peak of 0.85 at 0.25.
			ambientIntensity = 0.5f + (0.25f - Mathf.Abs (timeDay - 0.25f)) * 1.4f;

			if (isMenuScene) {
				// In the menu scene, fog tracks brightness: at the 0.85 peak it starts at 17.5 and
				// ends at 161.25.
				RenderSettings.fogStartDistance = (ambientIntensity - 0.5f) * 50;
				RenderSettings.fogEndDistance = 100 + ((ambientIntensity - 0.5f)) * 175;
			}
		}

		sun.intensity = ambientIntensity;
		// The sun's x angle turns once per day, reaching 90 degrees at timeDay 0.25.
		sun.transform.localRotation = Quaternion.Euler (timeDay * 360, 210, 45);
	}

	/// <summary>
	/// Fades day sounds in and night ones out over about 4 seconds, then disables night sources.
	/// </summary>
	IEnumerator SetDay ()
	{
		foreach (AudioSource snd in sndDay) {
			snd.enabled = true;
		}

		float c = 0;
		
		while (c < 1) {
			// Volumes change only on every fourth frame, while c keeps advancing each frame.
			if (Time.frameCount % 4 == 0) {
				foreach (AudioSource snd in sndDay) {
					snd.volume = c * maxSnd;
				}

				foreach (AudioSource snd in sndNight) {
					snd.volume = maxSnd - c * maxSnd;
				}
			}

			yield return null;
			c += Time.deltaTime / 4;
		}

		foreach (AudioSource snd in sndDay) {
			snd.volume = maxSnd;
		}

		foreach (AudioSource snd in sndNight) {
			snd.volume = 0;
			snd.enabled = false;
		}
	}

	/// <summary>
	/// Mirrors SetDay with the roles swapped: night sounds rise, and day sounds fall and are then
	/// disabled.
	/// </summary>
	IEnumerator SetNight ()
	{
		foreach (AudioSource snd in sndNight) {
			snd.enabled = true;
		}

		float c = 0;
		
		while (c < 1) {
			if (Time.frameCount % 4 == 0) {
				foreach (AudioSource snd in sndNight) {
					snd.volume = c * maxSnd;
				}

				foreach (AudioSource snd in sndDay) {
					snd.volume = maxSnd - c * maxSnd;
				}
			}

			yield return null;
			c += Time.deltaTime / 4;
		}

		foreach (AudioSource snd in sndNight) {
			snd.volume = maxSnd;
		}
		
		foreach (AudioSource snd in sndDay) {
			snd.volume = 0;
			snd.enabled = false;
		}
	}
}
