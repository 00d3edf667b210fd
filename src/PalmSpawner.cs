/*
 * Spawns and parents a palm prefab 0.55 units above this point unless a positive Tree value is
 * stored for the position or two children already exist.
 */
using UnityEngine;

public class PalmSpawner : MonoBehaviour {

	void Start () 
	{
		if (ProtectedPrefs.GetFloat ( "Tree" + transform.position) <= 0 && transform.childCount < 2) 
		{
			GameObject palmObject = Instantiate (Resources.Load ("Prefabs/PalmTreeNew"), transform.position + new Vector3 (0, 0.55f, 0), Quaternion.identity) as GameObject;

			if (palmObject != null)
			{
				palmObject.transform.SetParent(transform);
			}
		}
	}
}
