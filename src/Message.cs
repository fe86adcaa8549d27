/*
 * Fading on-screen message. The object is destroyed 5 seconds after Awake, and each fixed step
 * fades the text from white toward clear over those same 5 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Message : MonoBehaviour
{
    public Text message;
    private float timeToDestroy = 5;
    private float lifeTime;

    private void Awake()
    {
        Destroy(gameObject, timeToDestroy);
    }

    private void FixedUpdate()
    {
        lifeTime += Time.deltaTime;
        HideOnTime();
    }

    private void HideOnTime()
    {
        message.color = Color.Lerp(Color.white, Color.clear, lifeTime / timeToDestroy);
    }
}
