/*
 * Slides its object along local x at Cases.rollSpeed units per second.
 */
using UnityEngine;

public class Roll : MonoBehaviour {
	
	void Update () {
		gameObject.transform.Translate (new Vector2 (Cases.rollSpeed, 0.0f) * Time.deltaTime);
	}
	
}
