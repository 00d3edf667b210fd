/*
 * Trigger zone that raises the player's brain stat while they stay inside it, and moves quest 15
 * to 16 when the stat is already 98 or more.
 */
using UnityEngine;
using System.Collections;

public class Totem : MonoBehaviour {

	private PlayerStats playerStats;
	private bool coroutineRun;
	private Coroutine brainRoutine;

	void Awake(){
		Debug.Log("wq debug Totem::Awake method executed...");

		playerStats = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
		coroutineRun = false;
	}

	void OnTriggerEnter(Collider other){
		if (other.tag == "Player" && playerStats.currentBrain < 98){
			brainRoutine = StartCoroutine(BrainAdd());
			coroutineRun = true;
		} else if (other.tag == "Player" && ProtectedPrefs.GetInt("Quest") == 15 ){
			ProtectedPrefs.SetInt("Quest", 16);
			ProtectedPrefs.SetInt("NeedQuest", 18);
		}
	}

	void OnTriggerExit(Collider other){
		// Leaving stops the increase; re-entering starts a new one.
		if (other.tag == "Player" && coroutineRun){
			if (brainRoutine != null){
				StopCoroutine(brainRoutine);
				brainRoutine = null;
			}
			coroutineRun = false;
		}
	}

	IEnumerator BrainAdd(){
		// Adds 4 each second until the stat reaches 98; starting from 95 it ends at 99.
		while (playerStats.currentBrain < 98){
			yield return new WaitForSeconds(1f);
			playerStats.currentBrain += 4;
		}
	}
}
