/*
 * Test component. The Pause button toggles a flag that OnGUI shows as a 'Paused' or 'Play' label,
 * and every frame the inspector speed (0 to 1) is sent to the animator's Speed parameter.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class PauseTest : MonoBehaviour
{
    [Range(0.0f, 1f)]
    public float speed;
    public Animator anim;
    private bool isPaused = false;

	void Update ()
    {
        if(CrossPlatformInputManager.GetButtonDown("Pause"))
        {
            isPaused = !isPaused;
        }

        anim.SetFloat("Speed", speed);
	}
 
    private void OnGUI()
    {
        if(isPaused)
        {
            GUILayout.Label("Paused");
        }
        else
        {
            GUILayout.Label("Play");
        }
    }
}
