/*
 * Tracks the current level's objective. Start launches a coroutine whose name is built from
 * levelCounter, and that coroutine checks the scene every 0.1 seconds until its condition holds.
 * Enemy missions count the surviving entries in Enemies, and the bomb mission waits for
 * Inventory.instance.bombs to reach zero. Some missions call MissionComplete directly. Others
 * enable levelEnd and the capsule collider, so that the player entering the trigger calls it
 * through OnTriggerEnter when trigger is set.
 */
using UnityEngine;
using System.Collections;

public class MissionCompletionHandler : MonoBehaviour {
	public static MissionCompletionHandler instance;
	public int levelCounter = 1;
	public Instruction missionCompleteInst;
	public Instruction missionStartInst;

	int level1Index = 2;
	public GameObject[] Enemies;
	public GameObject levelEnd;
	public bool trigger;

	[HideInInspector]
	public bool complete;

	void Awake () {
		// Gives an instruction left empty in the inspector a default ID. Awake also sets instance
		// before any mission coroutine starts.
		if(missionCompleteInst.instructionID==string.Empty)
		{
			missionCompleteInst.instructionID="well_done";
		}
		instance = this;
	}

	void Start () {
		// The coroutine is looked up by method name, so levelCounter 4 runs Mission_4. The counter
		// must match an existing Mission_ method.
		StartCoroutine("Mission_"+levelCounter);
	}

	public IEnumerator Mission_1(){
		bool keepRunning = true;
		while(keepRunning)
		{
			int count=0;
			foreach(GameObject go in Enemies)
			{
				// A destroyed GameObject tests false, so only surviving enemies are counted. An
				// empty array completes on the first pass.
				if(go)
				{
					count++;
				}
			}
			if(count<=0)
			{
				keepRunning=false;
				break;
			}
			yield return new WaitForSeconds(0.1f);
		}
		MissionComplete();
	}

	public IEnumerator Mission_2(){
		yield return new WaitForSeconds(0.1f);
	}

	public IEnumerator Mission_3(){
		yield return new WaitForSeconds(0.1f);
	}

	public IEnumerator Mission_4(){

		bool keepRunning = true;
		while(keepRunning)
		{
			int count=0;
			foreach(GameObject go in Enemies)
			{
				if(go)
				{
					count++;
				}
			}
			if(count<=0)
			{
				keepRunning=false;
			}
			// There is no break here, so one more 0.1 second wait passes before levelEnd is
			// enabled.
			yield return new WaitForSeconds(0.1f);
		}

		levelEnd.SetActive(true);
		GetComponent<CapsuleCollider>().enabled = true;
	}

	public IEnumerator Mission_5(){

		bool keepRunning = true;
		while(keepRunning)
		{
			if(Inventory.instance.bombs<=0)
			{
				keepRunning=false;
			}
			yield return new WaitForSeconds(0.1f);
		}
		
		levelEnd.SetActive(true);
		GetComponent<CapsuleCollider>().enabled = true;
	}

	public IEnumerator Mission_6(){
		yield return new WaitForSeconds(0.1f);
	}

	public IEnumerator Mission_7(){
		yield return new WaitForSeconds(0.1f);
	}


	public IEnumerator Mission_8(){
		yield return new WaitForSeconds(0.1f);
	}

	public IEnumerator Mission_9(){
		
		bool keepRunning = true;
		while(keepRunning){
			int count=0;
			foreach(GameObject go in Enemies)
			{
				if(go)
				{
					count++;
				}
			}
			if(count<=0)
			{
				keepRunning=false;
				break;
			}
			// This needs at least three entries. Once the first two enemies are destroyed, the
			// third one's BoxCollider is switched on.
			if(!Enemies[0] && !Enemies[1] && Enemies[2]){
				Enemies[2].GetComponent<BoxCollider>().enabled=true;
			}
			
			yield return new WaitForSeconds(0.1f);
		}
	}

	public void MissionComplete()
	{
		// The coroutine path and the trigger path can both call this, so the flag makes the status
		// change happen once.
		if(complete)
		{
			return;
		}
		LevelControl.instance.GameStatusChange(GameStatus.Clear);
		LevelControl.instance.locked = true;
		complete = true;
	}

	void Mission8Complete ()
	{
	}

	void OnTriggerEnter (Collider col)
	{
		if(col.tag == "Player" && trigger)
		{
			MissionComplete();
		}
	}
}
