/*
 * Drives roaming animals. Bot runs a timer that, every delay seconds and with probability
 * mobility, picks a new behaviour. Aggressive bots chase and strike the player when near; passive
 * ones wander, stop to eat, or flee faster once hit. The botState setter mirrors each change into
 * Animator triggers named after the enum value. Damage lowers health and refreshes a floating bar
 * created in Awake. At zero, Death awards gold, a kill and the bot's items, disables collision and
 * physics, and removes the bot from the bot controller's list. BotProfile and BotSM declare no
 * behaviour beyond fields.
 */
using System;
using UnityEngine;

public class BotProfile
{
	public BotProfile()
	{
	}
}

public class BotSM : MonoBehaviour
{
	public AudioClip sndIdle;

	public AudioClip sndAttack;

	public AudioClip sndDie;

	private AudioSource _audioSource;

	public BotSM()
	{
	}
}

public class Bot : MonoBehaviour
{
	public GameObject healthBarPrefab;

	public BotHealthUI bar;

	public Transform healthPoint;

	private AudioSource snd;

	public AudioClip sndIdle;

	public AudioClip sndHit;

	public AudioClip sndDie;

	public AudioClip sndAttack;

	public Animator anim;

	/// <summary>
	/// Every entry is handed to the inventory when the bot dies.
	/// </summary>
	public Item[] items;

	/// <summary>
	/// Set from the starting health in Awake and used as the denominator of the health bar
	/// fraction.
	/// </summary>
	private float maxHealth;

	public int health = 5;

	/// <summary>
	/// The chance, from 0 to 1, that a timer expiry actually picks a new behaviour.
	/// </summary>
	public float mobility = 0.5f;

	public bool isActive = true;

	/// <summary>
	/// Seconds that must pass (strictly more) between behaviour checks.
	/// </summary>
	public float delay = 3f;

	public float attackRadius = 2f;

	public float findRadius = 10f;

	public float speed = 2f;

	public float rotationSpeed = 1f;

	public Vector3 direction = Vector3.zero;

	public bool isAgressive;

	public bool isPanicState;

	private float currentSpeed;

	private float timer;

	public Transform target;

	public Quaternion targetRotation;

	/// <summary>
	/// Scales both the 180° yaw offset added to every target heading and the step taken in Move.
	/// For example, 1 turns each heading around and moves at full speed, while 0 adds no offset and
	/// stops all movement.
	/// </summary>
	public float reverseDir;

	private Rigidbody m_rigidbody;

	private BotState _botState;

	public float damageMax;

	public float damageRadius;

	public LayerMask playerLayer;

	public Transform rayPoint;

	public BotState botState
	{
		get
		{
			return this._botState;
		}
		set
		{
			// The previous state is kept so its trigger can be reset, which stops a stale trigger
			// from firing a later transition.
			BotState botState = this._botState;
			this._botState = value;
			if (this.anim != null)
			{
				// Range(0, 30) excludes 30, so each non-attack state change has a one-in-30 chance
				// to play the idle sound.
				if (this._botState != BotState.ATACK && UnityEngine.Random.Range(0, 30) == 1)
				{
					this.PlayIdleSnd();
				}
				this.anim.ResetTrigger(botState.ToString());
				this.anim.SetTrigger(this._botState.ToString());
			}
		}
	}

	public Bot()
	{
	}

	private void AddItemsToUser()
	{
		Item[] itemArray = this.items;
		for (int i = 0; i < (int)itemArray.Length; i++)
		{
			InventoryController.Instance.AddItem(itemArray[i]);
		}
	}

	private void AgresiveBehaviour()
	{
		// Outside findRadius, aggressive bots wander just like calm passive ones: a 50/50 choice
		// between running in a random horizontal direction and stopping to eat.
		if (!this.PlayerIsNear(this.findRadius))
		{
			if (UnityEngine.Random.Range(0f, 1f) < 0.5f)
			{
				this.direction = UnityEngine.Random.onUnitSphere;
				this.direction.y = 0f;
				this.currentSpeed = this.speed;
				this.botState = BotState.RUN;
				this.targetRotation = Quaternion.LookRotation(this.direction);
				this.targetRotation = Quaternion.Euler(0f, this.targetRotation.eulerAngles.y + 180f * this.reverseDir, 0f);
			}
			else
			{
				this.currentSpeed = 0f;
				this.botState = BotState.EAT;
			}
		}
		else if (!this.CanAttackPlayer())
		{
			this.target = GameManager.Instance.playerController.transform;
			this.botState = BotState.RUN;
			this.currentSpeed = this.speed;
			this.targetRotation = Quaternion.LookRotation(this.target.position - base.transform.position);
			this.targetRotation = Quaternion.Euler(0f, this.targetRotation.eulerAngles.y + 180f * this.reverseDir, 0f);
		}
		else
		{
			this.target = GameManager.Instance.playerController.transform;
			this.botState = BotState.ATACK;
			this.currentSpeed = 0f;
			this.PlayAttackSnd();
			this.Attack();
			this.targetRotation = Quaternion.LookRotation(this.target.position - base.transform.position);
			this.targetRotation = Quaternion.Euler(0f, this.targetRotation.eulerAngles.y + 180f * this.reverseDir, 0f);
		}
	}

	public void Attack()
	{
		RaycastHit raycastHit;
		// The ray starts at rayPoint, runs damageRadius units and sees only playerLayer, and the
		// hit must be a rigidbody tagged Player. Damage is uniform between half and all of
		// damageMax; for example, 10 gives 5 to 10.
		if (Physics.Raycast(this.rayPoint.position, this.rayPoint.forward, out raycastHit, this.damageRadius, this.playerLayer) && raycastHit.collider.attachedRigidbody != null && raycastHit.collider.tag == "Player")
		{
			GameManager.Instance.playerController.Damage(UnityEngine.Random.Range(this.damageMax / 2f, this.damageMax));
		}
	}

	private void Awake()
	{
		this.m_rigidbody = base.GetComponent<Rigidbody>();
		this.targetRotation = Quaternion.LookRotation(base.transform.forward);
		this.snd = base.GetComponent<AudioSource>();
		this.maxHealth = (float)this.health;
		// Each bot instantiates its own bar, and it starts at full fill (health / maxHealth = 1).
		GameObject healthBar = UnityEngine.Object.Instantiate<GameObject>(this.healthBarPrefab);
		this.bar = healthBar.GetComponent<BotHealthUI>();
		this.bar.UpdateHealthBar((float)this.health / this.maxHealth, this.healthPoint);
	}

	private bool CanAttackPlayer()
	{
		return (Vector3.Distance(base.transform.position, GameManager.Instance.playerController.transform.position) >= this.attackRadius ? false : true);
	}

	private bool CanChangeState()
	{
		return (this.timer <= this.delay ? false : true);
	}

	private void ChangeState()
	{
		// The timer resets even when the mobility roll fails. With mobility 0.5 and delay 3, a bot
		// changes behaviour on average every 6 seconds.
		this.timer = 0f;
		if (UnityEngine.Random.Range(0f, 1f) < this.mobility)
		{
			if (this.isAgressive)
			{
				this.AgresiveBehaviour();
			}
			else
			{
				this.SimpleBehaviour();
			}
		}
	}

	public void Damage(int damage)
	{
		// Dead bots have isActive false and ignore further damage.
		if (this.isActive)
		{
			// A hit passive bot enters panic and picks a flee behaviour immediately, without
			// waiting for its timer.
			if (!this.isAgressive)
			{
				this.isPanicState = true;
				this.SimpleBehaviour();
			}
			this.health -= damage;
			this.bar.UpdateHealthBar((float)this.health / this.maxHealth, this.healthPoint);
			if (this.health <= 0)
			{
				// Health is clamped at zero so the bar never shows a negative fill.
				this.health = 0;
				this.Death();
			}
			else
			{
				this.PlayHitSnd();
			}
		}
	}

	private void DeleteBot()
	{
		UnityEngine.Object.Destroy(base.gameObject, 0.1f);
	}

	private void Death()
	{
		GameManager.Instance.playerController.player.statKilled++;
		GameManager.Instance.playerController.AddGold(100);
		this.PlayDieSnd();
		// Clearing isActive stops Update, so the bot no longer moves or changes state. Disabling
		// the collider stops further arrow and ray hits.
		this.isActive = false;
		GameManager.Instance.botController.DeleteFromList(base.gameObject);
		base.GetComponent<Collider>().enabled = false;
		this.m_rigidbody.isKinematic = true;
		this.AddItemsToUser();
	}

	private void Move()
	{
		if (this.m_rigidbody != null)
		{
			// Slerp with t = deltaTime × rotationSpeed eases the heading toward the target rather
			// than snapping it.
			base.transform.rotation = Quaternion.Slerp(base.transform.rotation, this.targetRotation, Time.deltaTime * this.rotationSpeed);
			base.transform.position += base.transform.forward * this.currentSpeed * Time.deltaTime * this.reverseDir;
		}
	}

	private void PlayAttackSnd()
	{
		if (this.snd != null)
		{
			// The clip is swapped only when it differs; Play restarts it from the beginning either
			// way.
			if (this.snd.clip != this.sndAttack)
			{
				this.snd.clip = this.sndAttack;
			}
			this.snd.Play();
		}
	}

	private void PlayDieSnd()
	{
		if (this.snd != null)
		{
			if (this.snd.clip != this.sndDie)
			{
				this.snd.clip = this.sndDie;
			}
			this.snd.Play();
		}
	}

	private void PlayHitSnd()
	{
		if (this.snd != null)
		{
			if (this.snd.clip != this.sndHit)
			{
				this.snd.clip = this.sndHit;
			}
			this.snd.Play();
		}
	}

	private void PlayIdleSnd()
	{
		if (this.snd != null)
		{
			if (this.snd.clip != this.sndIdle)
			{
				this.snd.clip = this.sndIdle;
			}
			this.snd.Play();
		}
	}

	private bool PlayerIsNear(float radius)
	{
		return (Vector3.Distance(base.transform.position, GameManager.Instance.playerController.transform.position) >= radius ? false : true);
	}

	private void SimpleBehaviour()
	{
		if (!this.isPanicState)
		{
			if (UnityEngine.Random.Range(0f, 1f) < 0.5f)
			{
				this.direction = UnityEngine.Random.onUnitSphere;
				// Zeroing y keeps every heading horizontal, since onUnitSphere returns a 3D
				// direction.
				this.direction.y = 0f;
				this.currentSpeed = this.speed;
				this.botState = BotState.RUN;
				this.targetRotation = Quaternion.LookRotation(this.direction);
				this.targetRotation = Quaternion.Euler(0f, this.targetRotation.eulerAngles.y + 180f * this.reverseDir, 0f);
			}
			else
			{
				this.currentSpeed = 0f;
				this.botState = BotState.EAT;
			}
		}
		else if (UnityEngine.Random.Range(0f, 1f) < 0.5f)
		{
			this.direction = UnityEngine.Random.onUnitSphere;
			this.direction.y = 0f;
			this.currentSpeed = this.speed * 1.5f;
			this.botState = BotState.RUN;
			this.targetRotation = Quaternion.LookRotation(this.direction);
			this.targetRotation = Quaternion.Euler(0f, this.targetRotation.eulerAngles.y + 180f * this.reverseDir, 0f);
		}
	}

	private void Update()
	{
		if (this.isActive)
		{
			this.timer += Time.deltaTime;
			if (this.CanChangeState())
			{
				this.ChangeState();
			}
			// Within attackRadius of the player the bot does not move or turn, whatever its state.
			if (!this.CanAttackPlayer())
			{
				this.Move();
			}
		}
	}
}
