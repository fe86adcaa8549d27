/*
 * Fills a health bar image to a given fraction; on start it also fetches the Bot component from
 * its parent transform.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlignToplayer : MonoBehaviour
{
	private Bot bot;

	private Quaternion q;

	public Image bar;

	public AlignToplayer()
	{
	}

	private void FixedUpdate()
	{
	}

	private void Start()
	{
		this.bot = base.transform.parent.GetComponent<Bot>();
	}

	public void UpdateHealthBar(float progress)
	{
		this.bar.fillAmount = progress;
	}
}
