/*
 * Keeps a changing population of animal bots around the player. Update runs two timers. One places
 * bots on ground found by a downward raycast from a random point on a ring around the player,
 * while fewer than MAX_BOT exist. The other removes bots beyond a squared distance. Spawning reads
 * the player position through GameManager, but culling uses playerTransform. PutBot, DeleteFarBots
 * and DeleteFromList update the bots list and botNum together, and removal also sends a DeleteBot
 * message to the bot.
 */
using UnityEngine;
using System.Collections.Generic;

public class BotController : MonoBehaviour {

	[System.Serializable]
	public class BotPrefab{
		public BotType botType;
		public GameObject botGameObject;
	}

	public int botNum;
	public float MAX_RADIUS = 150f;
	public float MIN_RADIUS = 50f;
	public float DELETE_RADIUS_SQR = 40000f;
	public int MAX_BOT = 30;
	public float timer;
	public float timerDistance;
	public float createBotTimeDelay = 5f;
	public float distanceCheckTimeDelay = 5f;
	public Transform playerTransform;
	public BotPrefab[] botPrefabs;
	public List<GameObject> bots;
	public LayerMask groundLayer;

	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		timerDistance += Time.deltaTime;

		if(timer > createBotTimeDelay && botNum < MAX_BOT){
			// A negative restart value jitters the spawn interval: with the default 5 s delay the
			// timer restarts between -2.5 and 0, so the next spawn comes 5 to 7.5 seconds later.
			timer = Random.Range(-createBotTimeDelay*.5f,0);
			CreateBotInRadius();
		}

		if(timerDistance > distanceCheckTimeDelay){
			timerDistance = 0;
			DeleteFarBots();
		}
	}

	void CreateBotInRadius(){
		// Allows up to five placement attempts. A ground hit from either raycast sets n to 0 and
		// ends the loop, even when the height check below then skips the spawn.
		int n = 5;
		while(n > 0){
			--n;

			Vector3 random = Random.onUnitSphere;
			// The flattened sphere point is scaled back to length one, so spawns stay between
			// MIN_RADIUS and MAX_RADIUS.
			random.y = 0;
			random = random.normalized;
			float distance = Random.Range(MIN_RADIUS,MAX_RADIUS);
			Vector3 delta = random * distance;
			// The ray starts 100 units above the player and then travels up to 600 units down.
			Vector3 pos = GameManager.Instance.playerController.transform.position + Vector3.up*100 + delta;
			RaycastHit hit;
			if(Physics.Raycast(pos,Vector3.down,out hit, 600f)){
				if(hit.collider.tag == "Ground"){
					n = 0;

					Vector3 newBotPos = hit.point + Vector3.up * 0.1f;
					Quaternion newBotRot = Quaternion.Euler(0,Random.Range(0f,360f),0);
					// The thresholds are cumulative, giving boar 20%, bear 10%, lioness 10%, goat
					// 20%, lion 20% and rabbit 20%. Each type spawns only at a ground height
					// between 8 and 15.
					float rand = Random.Range(0f,1f);
					if(rand < 0.2f){
						if(newBotPos.y > 8 && newBotPos.y < 15)
							PutBot(BotType.BOAR,newBotPos,newBotRot);
					}else if(rand < 0.3f){
						if(newBotPos.y > 8 && newBotPos.y < 15)
							PutBot(BotType.BEAR,newBotPos,newBotRot);
					}else if(rand < 0.4f){
						if(newBotPos.y > 8 && newBotPos.y < 15)
							PutBot(BotType.LIONESS,newBotPos,newBotRot);
					}else if(rand < 0.6f){
						if(newBotPos.y > 8 && newBotPos.y < 15)
							PutBot(BotType.GOAT,newBotPos,newBotRot);
					}else if(rand < 0.8f){
						if(newBotPos.y > 8 && newBotPos.y < 15)
							PutBot(BotType.LION,newBotPos,newBotRot);
					}else if(rand < 1f){
						if(newBotPos.y > 8 && newBotPos.y < 15)
							PutBot(BotType.RABBIT,newBotPos,newBotRot);
					}
				}
			}

			float rand2 = Random.Range(0f,1f);
			// Half the attempts also try a rabbit within 10 units of the player, cast only against
			// groundLayer. This rabbit can spawn in the same attempt as the bot above.
			if(rand2 < 0.5f){
				Vector3 random2 = Random.onUnitSphere*10;
				random2.y = 0;
				random2 += GameManager.Instance.playerController.transform.position + Vector3.up*100;
				if(Physics.Raycast(random2,Vector3.down * 100, out hit, 500f, groundLayer)){
					if(hit.collider.tag == "Ground"){
						n = 0;
						PutBot(BotType.RABBIT,hit.point + Vector3.up * 0.1f, Quaternion.identity);
					}
				}
			}
		}
	}

	/// <summary>
	/// Instantiates the first prefab whose type matches and counts it. With no match, nothing is
	/// created and botNum is unchanged.
	/// </summary>
	void PutBot(BotType botType, Vector3 position, Quaternion rotation){
		foreach(BotPrefab BP in botPrefabs){
			if(BP.botType == botType){
				GameObject bot = (GameObject)Instantiate(BP.botGameObject,position,rotation);
				++botNum;
				bots.Add(bot);
				break;
			}
		}
	}

	void DeleteFarBots(){
		List<int> indexs = new List<int>();
		for(int i = 0; i < bots.Count; ++i){
			// Squared distance: the default 40000 removes bots farther than 200 units.
			if((bots[i].transform.position -
				playerTransform.position).sqrMagnitude > DELETE_RADIUS_SQR){
				indexs.Add(i);
			}
		}

		// The indices are ascending, so each removal shifts later ones down by one. For indices 2
		// and 5, the calls are RemoveAt(2) and then RemoveAt(4).
		int n = 0;
		foreach(int i in indexs){
			DeleteBot(bots[i-n]);
			bots.RemoveAt(i-n);
			++n;
			--botNum;
		}
	}

	public void DeleteBot(GameObject bot){
		// Tells the bot's own components to handle removal, while the callers update the list and
		// the count.
		bot.SendMessage("DeleteBot");
	}

	public void DeleteFromList(GameObject bot){
		Debug.LogWarning(bot);
		int n = 0;
		// The loop keeps the last matching index.
		for(int i = 0; i < bots.Count; i++) {
			if(bot == bots[i]) {
				n = i;
				Debug.LogWarning("bot id = " + n);
			}
		}
		DeleteBot(bot);
		bots.RemoveAt(n);
		--botNum;
	}
}
