/*
 * Harvestable world object that counts its remaining uses and gives a random yield. Delete
 * schedules ReplaceToPrefab after 0.1 s. For the listed types that awards gold, counts stats and
 * respawns the object after 300 s; any other type is destroyed, together with its parent if it has
 * one. Respawning either pauses only this component's flag (endless) or also hides the renderer
 * and collider.
 */
using UnityEngine;
using System.Collections;

public class Res : MonoBehaviour
{
	public bool canUsing;
	public int useCountMax; 
	public int useCountToDestroy;
	public int amountMin, amountMax;
	public int Amount
	{
		// Random.Range with ints excludes its maximum, so the +1 makes amountMax reachable; 2..4
		// yields 2, 3 or 4.
		get{return Random.Range(amountMin,amountMax+1);}
	}

	public ResType resType;

	public GameObject prefab; 

	public bool endless = true;
	/// <summary>
	/// This field hides the inherited Behaviour.enabled, so assignments in this class change this
	/// flag and not whether Unity updates the component.
	/// </summary>
	public bool enabled = true;
	private bool replaceMesh = true;

	private MeshRenderer mRenderer;
	private BoxCollider bCollider;
	private MeshCollider mCollider;

	void Awake()
	{
		// Each object starts with all its uses left.
		useCountToDestroy = useCountMax;
		mRenderer = GetComponent<MeshRenderer>();
		if(mRenderer==null)
			 mRenderer = GetComponentInChildren<MeshRenderer>();
		bCollider = GetComponent<BoxCollider>();
		mCollider = GetComponent<MeshCollider>();
	}

	public void Delete()
	{
		Invoke("ReplaceToPrefab", 0.1f);
	}

	void ReplaceToPrefab()
	{
		GameManager.Instance.sndFX.Play();
		// Gold reward from 10 to 25 inclusive.
		int rand = Random.Range(10,26);
		if(resType == ResType.MINT_34 || resType == ResType.SUNFLOWER_SEED_27)
		{
			GameManager.Instance.playerController.AddGold(rand);
			StartCoroutine(StartSpawnMine(300f));
		}
		else if(resType == ResType.TIMBER_30)
		{
			GameManager.Instance.playerController.AddGold(rand);
			GameManager.Instance.playerController.player.statTreesCut++;
			StartCoroutine(StartSpawnMine(300f));
		}
		else if(resType == ResType.STONE_26 || resType == ResType.COAL_06 || resType == ResType.FLINT_11)
		{
			GameManager.Instance.playerController.AddGold(rand);
			GameManager.Instance.playerController.player.statOreMined++;
			StartCoroutine(StartSpawnMine(300f));
		}
		else
		{

			// If the object has a parent, the whole parent object is removed.
			Transform tr = GetComponent<Transform>().parent;
			if(tr!=null)
			{
				GameObject.Destroy(transform.parent.gameObject);
			}
			else
				GameObject.Destroy(gameObject);
		}
	}

	IEnumerator StartSpawnMine(float time)
	{
		if(endless)
		{
			enabled = false;
			yield return new WaitForSeconds(time);
			enabled = true;
			useCountToDestroy = useCountMax;
			StopAllCoroutines();
		}
		else
		{
			// The box collider is preferred. If neither collider is present, nothing is hidden or
			// reset.
			if(bCollider!=null)
			{
				enabled = false;
				mRenderer.enabled = false;
				bCollider.enabled = false;
				yield return new WaitForSeconds(time);
					mRenderer.enabled = true;
					bCollider.enabled = true;
					enabled = true;
					useCountToDestroy = useCountMax;
			}
			else if(mCollider!=null)
			{
				enabled = false;
				mRenderer.enabled = false;
				mCollider.enabled = false;
				yield return new WaitForSeconds(time);
					mRenderer.enabled = true;
					mCollider.enabled = true;
					enabled = true;
					useCountToDestroy = useCountMax;
			}
		}
	}

}
