using UnityEngine;

public class HoistTrigger : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		// Each entry flips between layers 9 and 16, so boarding and leaving alternate; other
		// layers are untouched.
		if(other.transform.tag == "HoistTrigger")
		{
			//when player on elevator-change to IgnoreRaycast layer
			if (other.gameObject.layer == 9)//Player
				other.gameObject.layer = 16;//IgnoreRaycast

			//when player out elevator-change to Player layer
			else if (other.gameObject.layer == 16)//IgnoreRaycast
				other.gameObject.layer = 9;//Player
		}
	}
}
