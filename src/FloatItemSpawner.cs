/*
 * Spawns a random item from the FloatItems resources on a timer, but only while the player is more
 * than 80 units from the island. The timer advances only in that range and resets after each
 * spawn, so the items array supplies just the prefab names to load.
 */
using UnityEngine;

public class FloatItemSpawner : MonoBehaviour
{
	float sTime;
	public float spawnTimer = 25;

	Transform tPlayer;
	Transform tIsland;
	SkyManager skm;

	public GameObject[] items;

	// Use this for initialization
	void Awake ()
	{
		Debug.Log("wq debug FloatItemSpawner::Awake method executed...");

		tPlayer = GameObject.FindGameObjectWithTag("Player").transform;
		tIsland = GameObject.FindGameObjectWithTag("Island").transform;
		skm = GameObject.FindGameObjectWithTag ("SkyManager").GetComponent<SkyManager> ();
	}

	// Update is called once per frame
	void Update ()
	{
		if (Vector3.Distance (tPlayer.position, tIsland.position) > 80)
			if (sTime >= spawnTimer)
				SpawningProcess ();
			else
				sTime += Time.deltaTime;
	}

	void SpawningProcess()
	{
		// Index 8 is replaced by index 6 until the sky manager's playtime reaches 80. Once
		// allowed, it spawns 20 to 49 units away on both x and z, while other items land within
		// -15 to 14, always at height -0.1.
		int i = Random.Range (0, items.Length);

		if (i == 8 && skm.playtime < 80)
			i = 6;
		if (i == 8) {
			Object.Instantiate (Resources.Load ("FloatItems/" + items [i].name), new Vector3 (tPlayer.position.x + Random.Range (20,
			50),
				-0.1f, tPlayer.position.z + Random.Range (20, 50)), 
				Quaternion.identity);
		} else {
			Object.Instantiate (Resources.Load ("FloatItems/" + items [i].name), new Vector3 (tPlayer.position.x + Random.Range (-15,
			15),
				-0.1f, tPlayer.position.z + Random.Range (-15, 15)), 
				Quaternion.identity);
		}
		sTime = 0;
	}

}
