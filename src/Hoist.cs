/*
 * Moves a hoist platform between stops found by raycasts. The check methods set the target height
 * from a trigger above or a trigger, foundation or roof below, and they set the buttons. Update
 * moves the rigidbody toward that height with sound and, on arrival, stops the animation and
 * reruns all three checks. The down check runs before the up check, so when both hit, the up
 * target is the one kept.
 */
using UnityEngine;

public class Hoist : MonoBehaviour
{
	Animation animation;
	public Rigidbody platform;
	public GameObject upButton;
	public GameObject downButton;
	public Transform raycast;
	Vector3 pointPosition;
	bool isMove;
	public AudioSource hoistSound;

	// Use this for initialization
	void Awake ()
	{
		Debug.Log ("wq debug Hoist::Awake method executed...");

		animation = GetComponent<Animation>();
	}

	void Start ()
	{
		Debug.Log("wq debug Hoist::Start method executed...");

		animation [animation.clip.name].speed = 0.2f;
		animation.Stop();
		CheckPlatformDown();
		CheckPlatformUp();
		GroundCHeck();
		isMove = false;
	}

	void Update ()
	{
		if (isMove) {
			if (!hoistSound.isPlaying)
				hoistSound.Play ();
			// Only y changes. MoveTowards lands exactly on the target once within one step, so the
			// exact equality check does trigger arrival.
			platform.position = Vector3.MoveTowards(platform.position, new Vector3(platform.position.x, pointPosition.y, platform.position.z), 1.2f * Time.deltaTime);
			if (platform.position.y == pointPosition.y)
			{
				hoistSound.Stop();
				isMove = false;
				animation.Stop();
				CheckPlatformDown();
				CheckPlatformUp();
				GroundCHeck();
			}
		}
	}

	public void arrowUp()
	{
		if (!animation.IsPlaying ("HoistMove")) {
			// The speed is set on the component's default clip; the down arrow uses a negative
			// speed to run it backwards.
			animation [animation.clip.name].speed = 0.1f;
			animation.Play ("HoistMove");
			CheckPlatformUp ();
			isMove = true;
		}
	}

	public void arrowDown()
	{
		if (!animation.IsPlaying ("HoistMove")) {
			animation [animation.clip.name].speed = -0.1f;
			animation.Play ("HoistMove");
			CheckPlatformDown ();
			isMove = true;
		}
	}

	void CheckPlatformUp()
	{
		RaycastHit hit;
		// Casts up to 3 units along the hoist's up axis with its layer mask. The up button shows
		// only when a HoistTrigger is hit, and that trigger's height becomes the target.
		if (Physics.Raycast (raycast.position, transform.up, out hit, 3, 66048)) {
			if (hit.transform.tag == "HoistTrigger") {
				upButton.SetActive (true);
				pointPosition.y = hit.transform.position.y;
			} else if (hit.transform.tag != "HoistTrigger")
				upButton.SetActive (false);
		} else
			upButton.SetActive (false);
	}

	void CheckPlatformDown()
	{
		RaycastHit hit;
		if (Physics.Raycast (raycast.position, -transform.up, out hit, 3, 512)) {
			if (hit.transform.tag == "HoistTrigger" || hit.transform.tag == "Foundation" || hit.transform.tag == "Roof") {
				pointPosition.y = hit.transform.position.y;
			}
		}
	}

	void GroundCHeck()
	{
		RaycastHit hit;
		if (Physics.Raycast (raycast.position, -transform.up, out hit))
		{
			if (hit.transform.tag == "Foundation" || hit.transform.tag == "Roof") {
				// The down button shows only when the platform is more than 1 unit from the
				// foundation or roof hit below; other hits leave it unchanged.
				if (Vector3.Distance (platform.position, hit.point) > 1)
					downButton.SetActive (true);
				else
					downButton.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Sends the platform straight to posY and shows both buttons without any raycast.
	/// </summary>
	public void HoistCall(float posY)
	{
		pointPosition.y = posY;

		upButton.SetActive (true);
		downButton.SetActive (true);

		isMove = true;
	}
}
