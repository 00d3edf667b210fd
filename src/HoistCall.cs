/*
 * Shows an elevator call button when an object tagged Hoist lies straight above or below the
 * raycast point, within 512 units, and more than 1 unit from this object. The check runs only when
 * the object is enabled. CallElevator repeats the same tests and passes the raycast point's height
 * to each matching Hoist, then hides the button; OnDisable also hides it.
 */
using UnityEngine;

public class HoistCall : MonoBehaviour
{
	public Transform raycast;
	public GameObject callButton;

	void OnEnable()
	{
		Debug.Log ("wq debug HoistCall::OnEnable method executed...");
		RaycastHit hit;
		// The upward and downward checks are independent, and either one alone enables the button;
		// the distance over 1 is measured from this object's transform.
		if (Physics.Raycast(this.raycast.position, Vector3.up,out hit, 512f))
			if(hit.transform != this.transform)
				if (hit.transform.tag == "Hoist")
					if(Vector3.Distance(this.transform.position, hit.transform.position) > 1)
						this.callButton.SetActive(true);

		RaycastHit hit2;
		if (Physics.Raycast(this.raycast.position, -Vector3.up,out hit2, 512f))
			if(hit2.transform != this.transform)
				if (hit2.transform.tag == "Hoist")
					if(Vector3.Distance(this.transform.position, hit2.transform.position) > 1)
						this.callButton.SetActive(true);
	}
	void OnDisable()
	{
		this.callButton.SetActive(false);
	}

	public void CallElevator()
	{
		RaycastHit hit;
		if (Physics.Raycast(this.raycast.position, Vector3.up,out hit, 512f))
			if (hit.transform != this.transform)
				if (hit.transform.tag == "Hoist")
					if (Vector3.Distance(this.transform.position, hit.transform.position) > 1)
					{
			// The raycast point's height goes to Hoist.HoistCall; when hoists match both above and
			// below, both are called.
			hit.transform.GetComponent<Hoist>().HoistCall(this.raycast.position.y);
						this.callButton.SetActive(false);
			print("Elevator Down");
		}

		RaycastHit hit2;
		if (Physics.Raycast(this.raycast.position, -Vector3.up,out hit2, 512f))
			if(hit2.transform != this.transform)
				if (hit2.transform.tag == "Hoist")
					if(Vector3.Distance(this.transform.position, hit2.transform.position) > 1)
					{
			hit2.transform.GetComponent<Hoist>().HoistCall(this.raycast.position.y);
						this.callButton.SetActive(false);
						print("Elevator Up");
		}
	}
}
