/*
 * Shows how many of one resource the player holds against a required amount, as "current / count"
 * in the attached Text. Each enum value reads one ProtectedPrefs key. Awake must cache the Text
 * before other code calls NeedUpdate to refresh it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourceUpdate : MonoBehaviour {

	private Text info;

	private int current;
	public int count;

	public ResourceType resourceType;
	public enum ResourceType{LEAVES, ROPE, SCRAP, WOOD, LEG, PALM, ANTENN, SKIN}

	void Awake(){
		info = GetComponent<Text> ();
	}
	
	public void NeedUpdate() {
		switch (resourceType) {
		case ResourceType.LEAVES:
			current = ProtectedPrefs.GetInt("Leaves");
			break;
		case ResourceType.ROPE:
			current = ProtectedPrefs.GetInt("Ropes");
			break;
		case ResourceType.SCRAP:
			current = ProtectedPrefs.GetInt("Metal");
			break;
		case ResourceType.WOOD:
			current = ProtectedPrefs.GetInt("Wood");
			break;
		case ResourceType.LEG:
			current = ProtectedPrefs.GetInt("BigWood");
			break;
		case ResourceType.PALM:
			current = ProtectedPrefs.GetInt("PalmBob");
			break;
		case ResourceType.ANTENN:
			current = ProtectedPrefs.GetInt("Antenna");
			break;
		case ResourceType.SKIN:
			current = ProtectedPrefs.GetInt("AnimalSkin");
			break;
		}
		// With 3 stored and count 5 the label reads "3 / 5".
		info.text = string.Format ("{0} / {1}", current, count);
	}

}
