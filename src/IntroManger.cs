/*
 * Plays the intro cutscene and then loads the game scene. Main is a timed script that starts
 * parallel coroutines for fades and camera drift. It fades from black and shows a first caption,
 * then fades to black. It then switches to dim lighting, fog and simple water, places the camera
 * at pos1 and restarts the boat in its second mode. Finally it shows the closing caption and loads
 * the game. SkipIntro stops every coroutine and loads the game immediately.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using UnityStandardAssets.Water;

public class IntroManger : MonoBehaviour
{
	public GameObject island;

	public IntroBoat boat;

	public Image blackScreen;

	public GameObject label1;

	public GameObject label2;

	public GameObject label3;

	public Color ambColor;

	public Light sun;

	public Water water;

	public Transform pos1;

	public Transform pos2;

	public Transform boatPos;

	public IntroManger()
	{
	}

	private void Awake()
	{
		// The island is instantiated from a prefab reference at scene start.
		UnityEngine.Object.Instantiate<GameObject>(this.island);
	}

	public void SkipIntro()
	{
		base.StopAllCoroutines();
		SceneManager.LoadSceneAsync("game");
	}

	private void SetCameraLayerCullDistances()
	{
		// Array indices are layer numbers; a 0 entry means the camera's far clip plane. Only
		// layers 8 and 9 get shorter cull distances, 150 and 220 units.
		float[] numArray = new float[] { 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 150f, 220f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f };
		Camera.main.layerCullDistances = numArray;
	}

	private void Start()
	{
		// WaitForSeconds and every fade here run on scaled time, so all the timings assume normal
		// speed.
		Time.timeScale = 1f;
		this.SetCameraLayerCullDistances();
		base.StartCoroutine("Main");
	}

	private IEnumerator Main()
	{
		// Timeline from start: fade in over seconds 0–2, caption 1 from 2 to 7, fade to black from
		// 10 to 12.
		base.StartCoroutine("FadeOut");
		yield return new WaitForSeconds(2f);
		this.label1.SetActive(true);
		yield return new WaitForSeconds(5f);
		this.label1.SetActive(false);
		yield return new WaitForSeconds(3f);
		base.StartCoroutine("FadeIn");
		yield return new WaitForSeconds(2f);
		// Scene change at second 12: caption 2 shows until 20 while the picture fades back in over
		// 2 seconds.
		this.label2.SetActive(true);
		this.sun.intensity = 0.35f;
		this.sun.color = this.ambColor;
		this.sun.transform.rotation = Quaternion.Euler(340f, 45f, 0f);
		RenderSettings.ambientIntensity = 0.5f;
		RenderSettings.ambientLight = this.ambColor;
		RenderSettings.fog = true;
		RenderSettings.fogStartDistance = 0f;
		RenderSettings.fogEndDistance = 250f;
		RenderSettings.fogColor = this.ambColor;
		this.water.waterMode = Water.WaterMode.Simple;
		// The auto mover is disabled so it does not fight the camera placement and the CamMove
		// drift.
		Camera.main.transform.GetComponent<AutoMoveAndRotate>().enabled = false;
		Camera.main.transform.position = this.pos1.position;
		Camera.main.transform.rotation = this.pos1.rotation;
		base.StartCoroutine("FadeOut");
		base.StartCoroutine("CamMove");
		this.boat.turn = false;
		this.boat.turn2 = true;
		this.boat.transform.position = this.boatPos.position;
		yield return new WaitForSeconds(8f);
		this.label2.SetActive(false);
		yield return new WaitForSeconds(4f);
		// At second 24 the screen fades to black with caption 3, and loading begins one second
		// later, midway through the fade.
		base.StartCoroutine("FadeIn");
		this.label3.SetActive(true);
		yield return new WaitForSeconds(1f);
		SceneManager.LoadSceneAsync("game");
		yield break;
	}

	private IEnumerator CamMove()
	{
		// The loop lasts about 15 seconds and moves one unit per second along the pos1-to-pos2
		// direction, covering about 15 units however far apart the two points are.
		for (float i = 0f; i <= 1f; i += Time.deltaTime / 15f)
		{
			Camera.main.transform.position += (this.pos2.position - this.pos1.position).normalized * Time.deltaTime;
			yield return null;
		}
	}

	private IEnumerator FadeIn()
	{
		this.blackScreen.enabled = true;
		// Alpha rises from 0 to just under 1 over 2 seconds. The image stays enabled, so the
		// screen remains black until a FadeOut.
		for (float i = 0f; i < 1f; i += Time.deltaTime / 2f)
		{
			this.blackScreen.color = new Color(0f, 0f, 0f, i);
			yield return null;
		}
	}

	private IEnumerator FadeOut()
	{
		this.blackScreen.enabled = true;
		this.blackScreen.color = new Color(0f, 0f, 0f, 1f);
		for (float i = 0f; i < 1f; i += Time.deltaTime / 2f)
		{
			this.blackScreen.color = new Color(0f, 0f, 0f, 1f - i);
			yield return null;
		}
		// Disabling the image at the end removes the overlay entirely once it is fully
		// transparent.
		this.blackScreen.enabled = false;
	}
}
