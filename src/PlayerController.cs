/*
 * Drives a first-person survival player. Each frame it tracks stats, reads input, drains energy
 * and food, and moves the placement preview while building. The Fire1 button calls the
 * playerAction delegate. That delegate normally holds WeaponAction; SetBuildMode swaps it for
 * Build until the piece is placed or cancelled, then brings back the weapon held before. Weapons
 * are WeaponObject entries found by the currentWeapon enum, and SetWeapon switches their models
 * and animator layers and copies their reach and force. Player stats live in a PlayerProfile
 * created in Start, and the HUD is refreshed from it on timers and after changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Characters.FirstPerson;

public class PlayerController : MonoBehaviour
{
	/// <summary>
	/// Change this through SetWeapon, which is what keeps the models, animator layers,
	/// actionDistance and weaponForce in step with it.
	/// </summary>
	public PlayerController.Weapon currentWeapon = PlayerController.Weapon.ARM;
	public GameObject hitScreen;

	public Animator anim;
	public Image weaponFillImg;
	/// <summary>
	/// Seconds of cooldown left; Delay counts it down and drives weaponFillImg from it.
	/// </summary>
	float curWeaponDelay;

	[System.Serializable]
	public enum Weapon
	{
		AXE,PICK,KNIFE,SWORD,BOW,ARM,FISHPOLE
	}

	[System.Serializable]
	public class WeaponObject
	{
		public Sprite sprite;
		public PlayerController.Weapon weaponType;
		public GameObject model;
		public float damageDistance;
		public int weaponForce;
		/// <summary>
		/// Remaining shot count; Fire takes one per shot and does nothing once it reaches zero.
		/// </summary>
		public int num = 1000;
		public GameObject bullet;
		public string animFire;
		public float delay;
		/// <summary>
		/// Delay clears this flag for the length of a cooldown; WeaponAction refuses to fire while
		/// it is false.
		/// </summary>
		public bool canFire = true;
		public AudioSource snd;
		
		/// <summary>
		/// This also re-arms canFire, so every call to EnableWeapon resets the flag on all entries.
		/// </summary>
		public void SetActive(bool isActive)
		{
			if(model!=null)
				model.SetActive(isActive);
			canFire = true;
		}
		
		private Vector3 _direction;
		/// <summary>
		/// No projectile is spawned here. The direction is stored for a later SpawnProjectile call,
		/// so Fire has to run first.
		/// </summary>
		public void Fire(Vector3 direction)
		{
			if(snd!=null)
				snd.Play();

			_direction = direction;
			GameManager.Instance.playerController.anim.SetTrigger("Hit");
		}

		public bool SpawnProjectile()
		{
			if(bullet!=null)
			{
				// The projectile appears one unit from the model along the stored direction,
				// facing it; this needs model to be set whenever bullet is.
				GameObject.Instantiate(bullet,model.transform.position+_direction ,Quaternion.LookRotation(_direction));
				return true;
			}
			return false;
		}

		public void ActivateWeaponLayer()
		{
			 // animFire is used as an animator layer name. A weight of 1 shows the layer and 0
			 // hides it.
			 GameManager.Instance.playerController.anim.SetLayerWeight( GameManager.Instance.playerController.anim.GetLayerIndex(animFire), 1f);
		}

		public void DeactivateWeaponLayer()
		{
			 GameManager.Instance.playerController.anim.SetLayerWeight( GameManager.Instance.playerController.anim.GetLayerIndex(animFire), 0f);
		}
	}

	delegate void PlayerAction();
	
	public WeaponObject[] weapons;
	
	private GameObject build_prefab;
	private GameObject build_prefabPut;
	private GameObject build_tmp;
	private bool isCanBuild;
	private ResourceItem build_resItem;
	private Weapon beforBuild;
	
	/// <summary>
	/// If the item lacks a prefab, the one from the previous build stays in use. The current weapon
	/// is remembered so that Build or CancelBuild can restore it after the delegate swap.
	/// </summary>
	public void SetBuildMode(ResourceItem resItem)
	{
		build_resItem = resItem;
		if(resItem.prefabBuildMode!=null)
			build_prefab = resItem.prefabBuildMode;
		if(resItem.prefab!=null)
			build_prefabPut = resItem.prefab;

		build_tmp = Instantiate(build_prefab);
		beforBuild = currentWeapon;
		playerAction += Build;
		playerAction -= WeaponAction;
	}

	private void UpdateBuild()
	{
		// Runs only on even frames and only while a preview exists.
		if(Time.frameCount%2==0)
		if(build_tmp!=null)
		{
			GameManager.Instance.btnAction.sprite = GameManager.Instance.btnCraft;
			isCanBuild = true;

			// These types start as unplaceable and become placeable only if the ray hits Ground or
			// Res within 7 units. Other types can be placed at the free point 7 units ahead.
			if(build_resItem.resType == ResType.BED_01 || build_resItem.resType == ResType.TABLE_29 || build_resItem.resType == ResType.MEDIUM_TABLE_19 || build_resItem.resType == ResType.SMALL_TABLE_24 || build_resItem.resType == ResType.FLOOR_12 )
				isCanBuild = false;

			Vector3 posTmp = Camera.main.transform.position+Camera.main.transform.forward*7;
			RaycastHit hit;
			if(Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, 7))
			{
				if(hit.collider.tag == "Ground" || hit.collider.tag == "Res")
				{
					isCanBuild = true;
					posTmp = hit.point;
				}
			}

			// Faces from the target back to the player, and integer division snaps the yaw down to
			// a multiple of 45; for example 100° gives 100/45 = 2, which becomes 90°.
			var rot = Quaternion.LookRotation(transform.position - posTmp);
			build_tmp.transform.position = posTmp;

		
			int ori = (int)rot.eulerAngles.y / 45 * 45;
			build_tmp.transform.rotation = Quaternion.Euler(0,(float)ori,0);	
		}
	}

	private void Build()
	{
		if(isCanBuild)
		{
			// Places the real prefab at the preview's pose, then destroys the preview and restores
			// the weapon delegate.
			GameObject.Instantiate(build_prefabPut, build_tmp.transform.position, build_tmp.transform.rotation);
			GameManager.Instance.sndCraft.Play();

			GameObject.Destroy(build_tmp);
			playerAction -= Build;
			playerAction += WeaponAction;

			// Every inventory entry of the built type loses one. Removal waits until after the
			// loop, because changing the list inside foreach would break the enumeration.
			int index = -1;
			foreach(Item item in InventoryController.Instance.playerItems)
			{
				if(item.resType == build_resItem.resType)
				{
					item.amount--;
					if(item.amount<=0)
						index = InventoryController.Instance.playerItems.IndexOf(item);
				}
			}

			if(index!=-1)
				InventoryController.Instance.playerItems.RemoveAt(index);

			SetWeapon(beforBuild);
		}
	}

	/// <summary>
	/// Restores the same state as Build, without placing anything or consuming items.
	/// </summary>
	private void CancelBuild()
	{
		GameObject.Destroy(build_tmp);
		playerAction -= Build;
		playerAction += WeaponAction;
		SetWeapon(beforBuild);
	}

	private IEnumerator BlinkHitScreen()
	{
		// Switching the overlay off first restarts the flash if one is already showing.
		if(hitScreen.activeSelf)
			hitScreen.SetActive(false);
		
		hitScreen.SetActive(true);
		yield return new WaitForSeconds(0.05f);
		hitScreen.SetActive(false);
	}
	
	/// <summary>
	/// A shot needs num above zero. It costs 0.1 energy, clamped at zero, and starts a cooldown of
	/// the weapon's delay.
	/// </summary>
	public void Fire()
	{
		WeaponObject weaponTmp = GetCurrentWeaponObject();

		if(weaponTmp.num>0)
		{
			weaponTmp.num--;
			weaponTmp.Fire(Camera.main.transform.forward);
			player.energy -= 0.1f;
			if(player.energy<0)
				player.energy = 0;
		
			StartCoroutine("Delay", weaponTmp.delay);
		}
	}

	private IEnumerator Delay(float time)
	{
		// The fill shows the fraction of cooldown left; with time 0.5, it reads 0.5 after 0.25 s.
		weaponFillImg.fillAmount = 1;
		curWeaponDelay = time;
		// The weapon is captured at the start, so the flag is given back to that same weapon even
		// if the player switches during the cooldown.
		WeaponObject objTmp = GetCurrentWeaponObject();

		if(objTmp!=null)
			objTmp.canFire = false;
	
		// Ends once the counter drops below zero.
		while(curWeaponDelay>=0)
		{
			curWeaponDelay-=Time.deltaTime;
			weaponFillImg.fillAmount = Mathf.Clamp01(curWeaponDelay/time);
			yield return new WaitForFixedUpdate();
		}

		if(objTmp!=null)
			objTmp.canFire = true;
	}

	public WeaponObject GetCurrentWeaponObject()
	{
		// Returns the first entry whose type matches, or null when none does.
		foreach(WeaponObject o in weapons)
		{
			if(o.weaponType == currentWeapon)
				return o;
		}
		return null;
	}

	public void SetDefaultWeapon()
	{
		SetWeapon(Weapon.ARM);
	}

	public void SetWeapon(Weapon weapon)
	{
		// The old layer is switched off before currentWeapon changes, because the lookup depends
		// on that field.
		WeaponObject weaponTmp = GetCurrentWeaponObject();
		if(weaponTmp!=null)
			weaponTmp.DeactivateWeaponLayer();

		currentWeapon = weapon;
		EnableWeapon(currentWeapon);
		Debug.LogWarning("SELECT WEAPON: " + currentWeapon);
		
		// An entry must exist for the chosen weapon, since the following lines use it.
		weaponTmp = GetCurrentWeaponObject();
		weaponTmp.ActivateWeaponLayer();
		if(weaponTmp != null)
		{
			actionDistance = weaponTmp.damageDistance;
			weaponForce = weaponTmp.weaponForce;
		}

		// ARM hides the inventory weapon icon; any other weapon shows its sprite there.
		if(weaponTmp.weaponType == Weapon.ARM)
		{
			InventoryController.Instance.weaponImg.enabled = false;
		}
		else
		{
			InventoryController.Instance.weaponImg.enabled = true;
			InventoryController.Instance.weaponImg.sprite = weaponTmp.sprite;
		}
		GameManager.Instance.btnAction.sprite = weaponTmp.sprite;
	}
	
	private void EnableWeapon(Weapon weaponType)
	{
		// Only the model of the matching type stays visible.
		foreach(WeaponObject obj in weapons)
		{
			obj.SetActive(obj.weaponType == weaponType);
		}
	}
	
	/// <summary>
	/// These are defaults that SetWeapon overwrites from the chosen weapon.
	/// </summary>
	public float actionDistance = 2.5f;
	public int weaponForce = 1;
	
	public Text txtGold;
	public Text txtXP;
	public Image barHP;
	public Image barEnergy;
	public Image barFood;

	public float recoverySpeed;

	public float hungerSpeed;
	float _hungerTimer;
	
	/* HUD PANEL STATS */
	public Text txtStat_hp;
	public Text txtStat_energy;
	public Text txtStat_food;
	public Text txtStat_xp;
	public Text txtStat_gold;
	
	public Text txtStat_survived;
	public Text txtStat_animalskilled;
	public Text txtStat_crafteditems;
	public Text txtStat_walked;
	public Text txtStat_treescut;
	public Text txtStat_oreminedd;
	/* HUD PANEL STATS */
	
	PlayerAction playerAction;
	public PlayerProfile player;
	public Camera playerCamera;
	public WeatherController weatherController;
	
	/// <summary>
	/// The previous and current positions give the distance moved in one frame, for statWalked.
	/// </summary>
	private Vector3 stats_positionOld = Vector3.zero;
	private Vector3 stats_positionNew = Vector3.zero;
	
	/// <summary>
	/// Keeps the first UpdateTxtGold call, made from Start, from showing the level-up screen.
	/// </summary>
	bool firstLoad = true;
	void Start()
	{
		player = ScriptableObject.CreateInstance<PlayerProfile>();
		// hp, energy and food are fractions where 1 means full, as the fill bars use them.
		player.Init(1f, 1f, 1f, 0, 0);

		playerAction += WeaponAction;
		
		UpdateAllPlayerStats();
		
		// Both positions start at the spawn point, so the first frame adds no walked distance.
		stats_positionNew = transform.position;
		stats_positionOld = transform.position;

		EnableWeapon(Weapon.ARM);
		SetWeapon(Weapon.ARM);
	}

	void UpdateAllPlayerStats()
	{
		UpdateTxtGold();
		UpdateBarHP();
		UpdateBarEnergy();
		UpdateBarFood();
	}

	public void UpdatePlayerPanelStats()
	{
		// Fractions are shown as truncated percentages; for example 0.756 becomes "75%".
		txtStat_hp.text = ((int)(player.hp*100)).ToString()+"%";
		txtStat_energy.text = ((int)(player.energy*100)).ToString()+"%";
		txtStat_food.text = ((int)(player.food*100)).ToString()+"%";
		txtStat_xp.text = (player.xp).ToString();
		txtStat_gold.text = (player.gold).ToString();
		// Only the hours within the current 24-hour cycle are shown.
		txtStat_survived.text = ((int)(player.statTimerH%24)).ToString()+" hours";
		txtStat_animalskilled.text = (player.statKilled).ToString();
		txtStat_crafteditems.text = (player.statCraftedItems).ToString();
		txtStat_walked.text = ((int)(player.statWalked)).ToString()+" m";
		txtStat_treescut.text = (player.statTreesCut).ToString();
		txtStat_oreminedd.text = (player.statOreMined).ToString();
	}
	
	public void UpdateTxtGold()
	{
		string outp = string.Empty;
		string str = player.gold.ToString();
		// Walks the digits from the right and adds a comma before every third one; 1234567 becomes
		// "1,234,567".
		for(int c = str.Length-1; c>-1; c--)
		{
			if((str.Length - c) % 3 == 0 && c > 0)
				outp = ","+str[c]+outp;
			else
				outp = str[c]+outp;
		}
		
		// The gold text shakes only when it changes and no shake is already running.
		if(txtGold.text!=outp)
		if(!_txtGoldIsShaked)
			StartCoroutine("TxtGoldShake");
		
		txtGold.text = outp;
		
		string tmp = txtXP.text;
		// XP is whole gold divided by 500, so 1499 gold gives 2. Any change to the XP text after
		// the first load opens the level-up screen.
		player.xp = player.gold / 500;
		txtXP.text = player.xp.ToString();
		if(!firstLoad)
		{
				if(tmp!=txtXP.text)
					GameManager.Instance.ShowLvlUpScreen();
		}
		else firstLoad = false;
	}
	
	public AnimationCurve GoldShakeCurve;
	private bool _txtGoldIsShaked;
	IEnumerator TxtGoldShake()
	{
		_txtGoldIsShaked = true;
		
		// t rises at 7 per second, so one pass over the curve lasts about 1/7 s.
		float speed = 7f;
		txtGold.transform.parent.localScale = Vector3.one;
		float t = 0f;
		while(t<=1)
		{
			txtGold.transform.parent.localScale = Vector3.one * GoldShakeCurve.Evaluate(t);
			yield return null;
			t+=Time.deltaTime*speed;
		}
		txtGold.transform.parent.localScale = Vector3.one;
		
		_txtGoldIsShaked = false;
	}

	private bool _txtHPIsShaked;
	IEnumerator TxtHPShake()
	{
		_txtHPIsShaked = true;
		
		float speed = 7f;
		barHP.transform.parent.localScale = Vector3.one;
		float t = 0f;
		while(t<=1)
		{
			// Reuses GoldShakeCurve for the HP bar's parent.
			barHP.transform.parent.localScale = Vector3.one * GoldShakeCurve.Evaluate(t);
			yield return null;
			t+=Time.deltaTime*speed;
		}
		barHP.transform.parent.localScale = Vector3.one;
		
		_txtHPIsShaked = false;
	}

	public void UpdateBarHP()
	{

		// Shakes whenever the bar's fill differs from hp. Above half health the heartbeat stops
		// here, while Damage is what starts it.
		if(barHP.fillAmount != player.hp)
			StartCoroutine(TxtHPShake());
		barHP.fillAmount = player.hp;

		if(player.hp>0.5f)
			if(GameManager.Instance.sndHeartbeat.isPlaying)
				GameManager.Instance.sndHeartbeat.Stop();
	}

	void UpdateBarEnergy()
	{
		barEnergy.fillAmount = player.energy;
	}

	void UpdateBarFood()
	{
		barFood.fillAmount = player.food;
	}
	
	void Update()
	{
		// Input runs before the stat drain and the build preview in each frame.
		StatsUpdate();
		CheckUnderWaterState();
		PlayerControl();
		ChangePlayerStats();
		UpdateBuild();
	}
	
	private void StatsUpdate()
	{
		// Survived hours grow by daySpeed per second.
		player.statTimerH += weatherController.daySpeed *Time.deltaTime;

		stats_positionOld = stats_positionNew;
		stats_positionNew = transform.position;

		Vector3 tmp = stats_positionNew - stats_positionOld;
		// y is zeroed so that only horizontal movement counts as walked.
		tmp.y = 0;
		player.statWalked += tmp.magnitude;
	}

	void ChangePlayerStats()
	{
		// Squared speed below 0.1 (about 0.32 units/s) counts as resting. Resting regains
		// recoverySpeed per second, and the check runs before the addition, so energy can pass 1
		// slightly. Moving drains 0.005 per second.
		if(rfpController.Velocity.sqrMagnitude < 0.1f)
		{
			if(player.energy<1)
				player.energy+=Time.deltaTime*recoverySpeed;
		}
		else
		{
			player.energy-=Time.deltaTime * 0.005f;
			if(player.energy<0f)
				player.energy = 0f;
		}
		_hungerTimer += Time.deltaTime;
		// Every two seconds hungerSpeed is added to food, so hungerSpeed must be negative for food
		// to fall. Once food reaches zero, each tick deals half of that drop as damage instead.
		if(_hungerTimer>2f)
		{
			_hungerTimer = 0f;
			if(player.food>0)
			{
				player.food+=hungerSpeed;
			}
			else
			{
				player.food = 0;
				Damage(-hungerSpeed/2f);
			}
			UpdateBarFood();
		}
	}
	
	void PlayerControl()
	{
		if(Input.GetKeyDown(KeyCode.Alpha1))
		{
			SetWeapon(Weapon.ARM);
		}
		if(Input.GetKeyDown(KeyCode.Alpha2))
		{
			SetWeapon(Weapon.AXE);
		}
		if(Input.GetKeyDown(KeyCode.Alpha3))
		{
			SetWeapon(Weapon.BOW);
		}
		if(Input.GetKeyDown(KeyCode.Alpha4))
		{
			SetWeapon(Weapon.KNIFE);
		}
		if(Input.GetKeyDown(KeyCode.Alpha5))
		{
			SetWeapon(Weapon.PICK);
		}
		if(Input.GetKeyDown(KeyCode.Alpha6))
		{
			SetWeapon(Weapon.SWORD);
		}
		if(Input.GetKeyDown(KeyCode.Alpha7))
		{
			SetWeapon(Weapon.FISHPOLE);
		}

		if (CrossPlatformInputManager.GetButtonDown("Fire1"))
		{
			if (playerAction!=null)
			{
				// Calls WeaponAction normally, or Build while in build mode.
				playerAction();
			}
		}

		if (CrossPlatformInputManager.GetButtonDown("Jump")){
			GameManager.Instance.sndJump.Play();
			player.energy -= 0.01f;
			if(player.energy < 0)
				player.energy = 0f;
			
			// The energy left after the 0.01 jump cost is sent to SetJumpForce on this GameObject.
			gameObject.SendMessage("SetJumpForce", player.energy);
		}
		
		if(CrossPlatformInputManager.GetButtonDown("Shift") && canRun)
		{
			StartCoroutine("Run");
			// Sprinting takes half the current energy and passes that half to SetRun; 0.8 energy
			// leaves 0.4 and sends 0.4.
			float foodTmp = player.energy/2;

			player.energy -= player.energy/2f;
			if(player.energy < 0)
				player.energy = 0f;

			gameObject.SendMessage("SetRun", foodTmp);
		}
		
		UpdateGUI();
	}

	bool canRun = true;
	IEnumerator Run()
	{
		// Three-second sprint cooldown: the button greys out and its fill drains from 1 to 0 at
		// 1/3 per second.
		btnRun.transform.parent.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
		btnRun.enabled = true;
		canRun = false;
		float t = 1;
		while(t>0)
		{
			btnRun.fillAmount = t;
			yield return null;
			t-=Time.deltaTime/3;
		}
		canRun = true;
		btnRun.enabled = false;
		btnRun.transform.parent.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
	}

	public RigidbodyFirstPersonController rfpController;
	public Image btnRun;
	float updateGUITimer;
	private void UpdateGUI()
	{
		// Target info refreshes about every 0.9 s, and the HUD bars every 20 frames.
		updateGUITimer+= Time.deltaTime;
		if(updateGUITimer>0.9f)
		{
			updateGUITimer = 0f;
			CheckItemInfo();
		}

		if(Time.frameCount%20 == 0)
		{
			UpdateBarHP();
			UpdateBarEnergy();
			UpdateBarFood();
		}
	}

	private void CheckItemInfo()
	{
		var curWeaponObj = GetCurrentWeaponObject();
		Res tmp = ResourceManager.Instance.GetResFromRay(curWeaponObj.damageDistance);
		if(tmp!=null)
		{
			// The cast to float keeps the division from being integer; 3 of 4 uses left gives
			// 0.75.
			GameManager.Instance.SetObjectInfoGUI(ResourceManager.Instance.GetResourceName(tmp.resType), (float)tmp.useCountToDestroy/tmp.useCountMax);
		}
		else
		{
			GameManager.Instance.HideObjectInfoGUI();
		}
	}
	
	public void GetResource()
	{
		if(currentWeapon == Weapon.FISHPOLE)
		{
			if(inWater)
			{
				// Random.Range with int arguments excludes the maximum, so this yields 0 or 1,
				// giving one fish half of the time.
				int rand = UnityEngine.Random.Range(0,2);
				if(rand>0)
				{
					GameManager.Instance.sndFX.Play();
					InventoryController.Instance.AddItem(new Item(ResType.FISH_09,rand));
				}
				else
				{
					MsgManager.Instance.AddMsg("bad luck");
				}
			}
			else
				MsgManager.Instance.AddMsg("no water...");
		}
		else
		{
			InventoryController.Instance.AddItem(ResourceManager.Instance.GetItemFromRay(actionDistance, weaponForce));
			// Sets the timer past its 0.9 threshold so that the next UpdateGUI refreshes the
			// target info.
			updateGUITimer = 1f;
		}
	}
	
	void WeaponAction()
	{
		WeaponObject objTmp = GetCurrentWeaponObject();
		if(objTmp!=null)
		{
			if(objTmp.canFire)
				Fire();
		}
	}
	
	Collider[] hitResult;
	public LayerMask animalLayer;

	public void WeaponDamageRayHit()
	{
		// A sphere of radius 1, centred actionDistance ahead of the camera, tests only
		// animalLayer. Only the first collider found is damaged.
		hitResult = Physics.OverlapSphere(playerCamera.transform.forward*actionDistance+playerCamera.transform.position , 1, animalLayer);
		if(hitResult!=null)
		{
			if(hitResult.Length>0)
			{
				Bot bot = hitResult[0].GetComponent<Bot>();
				
				if(bot!=null)
				{
					bot.Damage(weaponForce);
				}
			}
		}
	}
	
	void OnDrawGizmos()
	{
		WeaponObject weaponTmp = GetCurrentWeaponObject();
		if(weaponTmp!=null){
			Gizmos.color = Color.red;
			// Draws the hit point in the editor with radius 0.5, which is not the radius of 1 used
			// by WeaponDamageRayHit.
			Gizmos.DrawWireSphere(playerCamera.transform.forward*actionDistance+playerCamera.transform.position, 0.5f);
		}
	}
	
	public void AddGold(int addedGold)
	{
		player.gold+=addedGold;
		MsgManager.Instance.AddMsg("+"+addedGold.ToString()+" GOLD");
		// Recomputes XP from the new gold total, which may open the level-up screen.
		GameManager.Instance.playerController.UpdateTxtGold();
		GameManager.Instance.sndGetCoins.Play();
	}

	/// <summary>
	/// Set by triggers tagged Water; fishing needs it.
	/// </summary>
	private bool inWater;

	private void CheckUnderWaterState()
	{
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Water"))
		{
			inWater = true;

			gameObject.SendMessage("ChangeStepSound",inWater);
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.CompareTag("Water"))
		{
			inWater = false;
			
			gameObject.SendMessage("ChangeStepSound",inWater);
		}
	}

	public void SetUnderWaterEnv(bool isUnderWater)
	{
		if(GameManager.Instance.waterPlaneReflective==null || GameManager.Instance.waterPlaneUnderWater==null)
			return;
	}
	
	/// <summary>
	/// hp is a fraction, so damage is subtracted from it directly and a negative value heals. Below
	/// 0.5 the heartbeat plays, and at zero or less hp is clamped and the player dies.
	/// </summary>
	public void Damage(float damage)
	{
		StartCoroutine(BlinkHitScreen());

		player.hp-=damage;

		if(player.hp < 0.5f)
		{
			if(!GameManager.Instance.sndHeartbeat.isPlaying)
				GameManager.Instance.sndHeartbeat.Play();
		}
		else
		{
			if(GameManager.Instance.sndHeartbeat.isPlaying)
				GameManager.Instance.sndHeartbeat.Stop();
		}



		if(player.hp<=0f)
		{
			player.hp = 0f;
			GameManager.Instance.sndHeartbeat.Stop();
			GameManager.Instance.PlayerDie();
		}
		UpdateBarHP();
		GameManager.Instance.sndHit.Play();
	}
}

/// <summary>
/// Holds the player's stats; hp, food and energy run from 0 to 1 as the HUD bars read them.
/// </summary>
public class PlayerProfile : ScriptableObject
{
	public bool isUnderWater;

	public float hp;
	public float food;
	public float energy;
	public int gold;
	public int xp;

	public float statTimerH;
	public int statKilled;
	public int statCraftedItems;
	public float statWalked;
	public int statTreesCut;
	public int statOreMined;

	public Vector3 savedPosition;
	public Vector3 savedRotation;

	public void Init(float hp, float energy, float food, int gold, int xp)
	{
		this.hp = hp;
		this.energy = energy;
		this.food = food;
		this.gold = gold;
		this.xp = xp;
	}
}
