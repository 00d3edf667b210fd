/*
 * Controls a generator that powers every Light-tagged object. Awake wires a click on the Switch
 * object's first child to SwitcherGenerator, and Start restores the on or off state from stored
 * prefs. Each toggle changes the lights, the audio, the lever and rotation animations and the
 * stored flag together, so they stay in step.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Generator : MonoBehaviour
{
	Animation animationComponent;
	AudioSource aSource;
	bool iLight;

	// Use this for initialization
	void Awake ()
	{
		Debug.Log("wq debug Generator::Awake method executed...");

		animationComponent = GetComponent<Animation>();
		aSource = GetComponent<AudioSource>();

		Transform _switch = GameObject.FindGameObjectWithTag ("Switch").transform;

		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.PointerClick;
		entry.callback.AddListener((eventData) => {SwitcherGenerator();});
		_switch.GetChild(0).GetComponent<EventTrigger>().triggers.Add(entry);
	}

	void Start ()
	{
		Debug.Log("wq debug Generator::Awake method executed..., ProtectedPrefs.GetInt(iLight)=" + ProtectedPrefs.GetInt("iLight") );

		// When running, only the rotation clip plays; when off, the lever clip plays forward at
		// 0.7.
		if (ProtectedPrefs.GetInt ("iLight") > 0) {
			iLight = true;
			aSource.Play ();
			animationComponent ["Rotate"].speed = 0.3f;
			animationComponent.Play ("Rotate");
		} else {
			iLight = false;
			animationComponent ["Switcher"].speed = 0.7f;
			animationComponent.Play ("Switcher");
		}
		SwitchLight (iLight);
	}

	public void SwitchLight(bool _state)
	{
		Debug.Log("wq debug Generator::SwitchLight method executed..., _state="+_state );

		// In each Light-tagged object, only the first child is switched, and null entries are
		// skipped.
		GameObject[] objs = GameObject.FindGameObjectsWithTag ("Light");
		for (int i = 0; i < objs.Length; i++) {
			if (objs [i] != null) {
				objs [i].transform.GetChild (0).gameObject.SetActive (_state);
			}
		}
		iLight = _state;
	}

	public void SwitcherGenerator()
	{
		Debug.Log("wq debug Generator::SwitcherGenerator method executed..., this.iLight="+iLight );

		if (iLight) {
			SwitchLight (false);
			aSource.Stop();
			animationComponent ["Switcher"].speed = 0.7f;
			animationComponent.Play ("Switcher");
			// Stored as 1 or 0, so Start restores the same state on the next load.
			ProtectedPrefs.SetInt ("iLight", 0);
		} else {
			SwitchLight (true);
			// A negative speed plays the switch clip backwards, from its end, to show the lever
			// turning on.
			animationComponent ["Switcher"].speed = -0.7f;
			animationComponent ["Switcher"].time = animationComponent ["Switcher"].length;
			animationComponent.Play ("Switcher");
			aSource.Play ();
			animationComponent ["Rotate"].speed = 0.3f;
			// Blend keeps the lever clip playing; Play would stop it.
			animationComponent.Blend ("Rotate");
			ProtectedPrefs.SetInt ("iLight", 1);
		}
	}
}
