/*
 * Floating health bar that parents itself to a canvas found by name. Each update shows it, sets
 * its fill and tracks a world point; it hides after lifeTime seconds without updates, or at once
 * if that point is gone.
 */
using UnityEngine;
using UnityEngine.UI;

public class BotHealthUI : MonoBehaviour
{
	public Image barProgress;

	public float lifeTime = 2f;

	private float curLifeTime;

	private Transform myPosition;

	public RectTransform myRTransform;

	public BotHealthUI()
	{
	}

	private void Awake()
	{
		this.myRTransform = base.GetComponent<RectTransform>();
		// Passing false keeps the prefab's local layout instead of preserving its world position.
		this.myRTransform.SetParent(GameObject.Find("Bot Canvas").GetComponent<RectTransform>(), false);
		base.gameObject.SetActive(false);
	}

	private void FixedUpdate()
	{
		this.curLifeTime += Time.deltaTime;
		if (this.myPosition != null)
		{
			// WorldToScreenPoint gives pixel coordinates, which place the bar over the tracked
			// point each step.
			this.myRTransform.position = Camera.main.WorldToScreenPoint(this.myPosition.position);
		}
		else
		{
			base.gameObject.SetActive(false);
			this.curLifeTime = 0f;
			return;
		}
		if (this.curLifeTime >= this.lifeTime)
		{
			base.gameObject.SetActive(false);
			this.curLifeTime = 0f;
		}
	}

	public void UpdateHealthBar(float progress, Transform healthPoint)
	{
		if (!base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(true);
		}
		// Every update restarts the countdown, so a bar that keeps taking hits stays visible.
		this.curLifeTime = 0f;
		this.barProgress.fillAmount = progress;
		this.myPosition = healthPoint;
		this.myRTransform.position = Camera.main.WorldToScreenPoint(this.myPosition.position);
	}
}
