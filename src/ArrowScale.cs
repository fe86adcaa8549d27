/*
 * Pulses a UI element's scale around its starting scale by 1 + 0.2·sin(6t), so it swings between
 * 0.8 and 1.2 about once every 1.05 seconds.
 */
using UnityEngine;

public class ArrowScale : MonoBehaviour
{
	private Vector3 locSize;

	private float offset;

	private RectTransform rect;

	public ArrowScale()
	{
	}

	private void Start()
	{
		this.rect = base.GetComponent<RectTransform>();
		this.locSize = this.rect.localScale;
	}

	private void Update()
	{
		this.offset += Time.deltaTime * 6f;
		this.rect.localScale = (1f + 0.2f * Mathf.Sin(this.offset)) * this.locSize;
	}
}
