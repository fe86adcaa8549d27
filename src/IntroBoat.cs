/*
 * Rocks and drives the intro boat: it drifts along -right and pitches by half of seed, where seed
 * oscillates differently in each of two modes.
 */
using UnityEngine;

public class IntroBoat : MonoBehaviour
{
	public bool turn;

	public bool turn2;

	private float seed;

	private float dir = 1f;

	public IntroBoat()
	{
	}

	private void Update()
	{
		if (this.turn)
		{
			// In turn mode, seed eases toward ±23 by deltaTime/2 of the gap each frame and
			// reverses past 22, so the target is never reached and the swing slows near each end.
			this.seed = Mathf.Lerp(this.seed, 23f * this.dir, Time.deltaTime / 2f);
			if (Mathf.Abs(this.seed) > 22f)
			{
				this.dir *= -1f;
			}
			base.transform.position += -base.transform.right * Time.deltaTime;
			base.transform.localRotation = Quaternion.Euler(this.seed * 0.5f, 80f, 0f);
		}
		else if (this.turn2)
		{
			// In turn2 mode, seed sweeps linearly at 40 per second, flipping past ±22 for roughly
			// a 1.1-second half-swing.
			this.seed += 40f * this.dir * Time.deltaTime;
			if (Mathf.Abs(this.seed) > 22f)
			{
				this.dir *= -1f;
			}
			base.transform.position += -base.transform.right * Time.deltaTime * 1.25f;
			base.transform.localRotation = Quaternion.Euler(this.seed * 0.5f, 80f, 0f);
		}
	}
}
