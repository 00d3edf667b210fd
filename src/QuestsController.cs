/*
 * Turns on the emission of the parent mesh's material and plays this object's sound while a
 * Player-tagged collider is inside the trigger, and turns both off when it leaves.
 */
using UnityEngine;

public class QuestsController : MonoBehaviour {

    private Material questMaterial;
    private AudioSource audioQuest;

    // Use this for initialization
    void Awake () {

        questMaterial = transform.parent.GetComponent<MeshRenderer>().material;
        audioQuest = GetComponent<AudioSource>();
        // Starts unlit so the glow shows only while the player is inside.
        questMaterial.DisableKeyword("_EMISSION");
	}

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            questMaterial.EnableKeyword("_EMISSION");
            audioQuest.Play();
        }

    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            questMaterial.DisableKeyword("_EMISSION");
            audioQuest.Stop();
        }
    }


}
