/*
 * Shows a queue of short messages in a column of Text fields, oldest first. The top message fades
 * during the second half of msgLifeTime and is then dequeued. The texts are redrawn from the queue
 * once per msgLifeTime, and right after AddMsg.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MsgManager : MonoBehaviour {
	
    Queue<string> messages;
	public float msgLifeTime=3;
	float timer;
	float deleteTimer;
	public Text[] msgText;

	private static MsgManager _instance;

	public static MsgManager Instance
	{
		get
		{
			return _instance;
		}
	}

	// Use this for initialization
	void Awake () {
		_instance = this;
		messages = new Queue<string>(5);
	}
	
	// Update is called once per frame
	void Update () {
		timer+=Time.deltaTime;
		if (messages.Count > 0)
		{
			FadeText();
			deleteTimer+=Time.deltaTime;
			if (deleteTimer > msgLifeTime)
			{
				deleteTimer=0;
				
				messages.Dequeue();
			}
		}
		if (timer > msgLifeTime)
		{
			timer=0;
			if (messages.Count>0)
			{
				UpdateMsgs();
			}
			else 
			{
				for (int i = 0; i < msgText.Length; i++)
				{
					msgText[i].text=string.Empty;
				}
			}
		}

		if(Input.GetKeyDown(KeyCode.Alpha3))
		{
			AddMsg(UnityEngine.Random.Range(100,999).ToString());
		}
	}

	private void FadeText()
	{
		// With msgLifeTime 3 and deleteTimer 2.4, a is 0.2 and the alpha is 0.4; the alpha stays
		// full until half the lifetime has passed.
		float a = 1 - deleteTimer / msgLifeTime;
		if (a < 0.5f)
		{
			msgText[0].color = new Color(1,1,1,a*2);
		}
		else
		{
			msgText[0].color = new Color(1,1,1,1);
		}
	}
	
	public void AddMsg(string msg)
	{
		
		
		messages.Enqueue(msg);
		// Setting timer to msgLifeTime makes the next Update redraw the texts at once.
		timer=msgLifeTime;
		deleteTimer=0;
	}
	
	private void UpdateMsgs()
	{
		int i=0;
		foreach(string msg in messages)
		{
			if(i<msgText.Length)
			{
				msgText[i].text=msg;
				i++;
			}
			else
			{
				break;
			}
		}
		for (int a = i; a < msgText.Length; a++)
		{
			msgText[a].text=string.Empty;
		}
	}
}
