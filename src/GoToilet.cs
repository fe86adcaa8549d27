/*
 * Runs a cooldown that a fill image displays. While no cooldown runs, a coroutine blinks blinkImg,
 * hiding it for 0.25 s after every blinkTime seconds. DoToilet works only when the fill is empty:
 * it stops the blinking, plays a random clip and starts a countdown of time seconds. FixedUpdate
 * drains that countdown and shows what is left as a fraction, then restarts the blinking once it
 * reaches zero.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Used as cooldown
/// </summary>
public class GoToilet : MonoBehaviour {
    public float time = 300f;
    private float toiletTime;
    public float blinkTime = 1f;
    private float curBlinkTime;
    private bool isBlinking = true;
    public AudioSource toiletAS;
    public AudioClip[] clips;
    public Image fillImg;
    public Image blinkImg;

    private void Awake()
    {
        toiletTime = 0;
        StartCoroutine(Blink());
        isBlinking = true;
    }

    private void FixedUpdate()
    {
        if (toiletTime > 0)
        {
            toiletTime -= Time.deltaTime;
            fillImg.fillAmount = Mathf.Clamp01(toiletTime / time);
        }
        else if (!isBlinking)
        {
            isBlinking = true;
            StartCoroutine(Blink());
        }
    }

    private IEnumerator Blink()
    {
        while (isBlinking)
        {
            yield return new WaitForSeconds(blinkTime);
            blinkImg.color = Color.clear;

            yield return new WaitForSeconds(0.25f);
            blinkImg.color = Color.white;
        }
    }

    public void DoToilet()
    {
        if (fillImg.fillAmount != 0)
        {
            return;
        }

        isBlinking = false;
        // StopAllCoroutines can end the blink loop while the image is clear, so the colour is
        // reset to white right after.
        StopAllCoroutines();
        blinkImg.color = Color.white;

        toiletTime = time;
        int i = UnityEngine.Random.Range(0, clips.Length);

        toiletAS.PlayOneShot(clips[i]);
    }
}
