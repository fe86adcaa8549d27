/*
 * Lets the player ride a boat. Touching its trigger parents the player to the hull, marks the
 * first-person controller as in the boat and disables the blocker objects. While ridden,
 * LateUpdate turns the input axes into an accumulated speed and turn rate, and Jump dismounts.
 * FixedUpdate bobs the hull's height on a sine wave whether or not anyone is aboard.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.CrossPlatformInput;

public class Boat : MonoBehaviour
{
	public AudioClip sitOnBoatSound;

	public AudioSource sound;

	public float speed;

	public float rSpeed;

	public bool isUsing;

	public GameObject blockers;

	private Transform player;

	/// <summary>
	/// Accumulated time in seconds; it drives the bobbing phase.
	/// </summary>
	private float seed;

	private float dx;

	private float ry;

	/// <summary>
	/// Caps forward and reverse speed, and also sets the acceleration: full throttle reaches the
	/// cap in one second.
	/// </summary>
	private float maxSpeed = 2f;

	private float speedUp = 1f;

	public Boat()
	{
	}

	private void Exit()
	{
		this.player.parent = null;
		this.player.GetComponent<RigidbodyFirstPersonController>().in_boat = false;
		this.blockers.SetActive(true);
	}

	private void FixedUpdate()
	{
		// Height is sin(2.5·seed)·0.1 − 0.25, so y oscillates between −0.35 and −0.15 with a
		// period of about 2.5 seconds.
		base.transform.position = new Vector3(base.transform.position.x, Mathf.Sin(this.seed * 2.5f) * 0.1f - 0.25f, base.transform.position.z);
	}

	private void LateUpdate()
	{
		this.seed += Time.deltaTime;
		if (!this.isUsing)
		{
			this.dx = 0f;
			this.ry = 0f;
		}
		else
		{
			this.dx = CrossPlatformInputManager.GetAxis("Horizontal");
			this.ry = CrossPlatformInputManager.GetAxis("Vertical");
			// The player is re-pinned to the seat offset every ridden frame, so the controller
			// cannot drift them off the boat.
			this.player.localPosition = new Vector3(0f, 1.25f, 0f);
			// Cubing keeps the sign but softens partial input: 0.5 becomes 0.125, while full
			// deflection stays 1.
			this.dx *= this.dx * this.dx;
			this.ry *= this.ry * this.ry;
			if (CrossPlatformInputManager.GetButtonDown("Jump"))
			{
				this.isUsing = false;
				this.Exit();
			}
		}
		// Below 0.25 after cubing (about 0.63 raw input), turn rate and speed each lose 2.5% per
		// frame, so the boat coasts to a halt. When nobody is aboard the inputs are 0, so it
		// always decays.
		if (Mathf.Abs(this.dx) < 0.25f)
		{
			this.rSpeed *= 0.975f;
		}
		if (Mathf.Abs(this.ry) < 0.25f)
		{
			this.speed *= 0.975f;
		}
		this.rSpeed += Time.deltaTime * this.dx * 45f;
		// Turn rate builds at 45 degrees per second per unit of input and is capped at ±45 degrees
		// per second.
		this.rSpeed = Mathf.Clamp(this.rSpeed, -45f, 45f);
		this.speed += Time.deltaTime * this.ry * this.maxSpeed;
		this.speed = Mathf.Clamp(this.speed, -this.maxSpeed, this.maxSpeed);
		base.transform.position += base.transform.forward * this.speed * Time.deltaTime;
		base.transform.Rotate(0f, this.rSpeed * Time.deltaTime, 0f);
	}

	private void OnTriggerEnter(Collider coll)
	{
		if (coll.tag == "Player" && !this.isUsing)
		{
			this.Use();
		}
	}

	private void Start()
	{
	}

	private void Use()
	{
		this.sound.PlayOneShot(this.sitOnBoatSound);
		this.player = GameManager.Instance.playerController.transform;
		this.player.parent = base.transform;
		this.player.localPosition = new Vector3(0f, 1.25f, 0f);
		this.player.GetComponent<RigidbodyFirstPersonController>().in_boat = true;
		this.blockers.SetActive(false);
		this.isUsing = true;
	}
}
