/*
 * Removes a built object when this object collides with something on layer 9. The struck object's
 * name must hold at least four '|'-separated parts, a name and x, y, z, and a shorter name throws.
 * The position read from the name picks which per-position save keys to delete, chosen by the
 * object's tag. The element is also removed from SaveManager before the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class DestroyObjects : MonoBehaviour {

    SaveManager sm;

    void Awake() {
        Debug.Log("elrorel debug DestroyObjects::Awake method executed...");

        sm = GameObject.FindGameObjectWithTag("GameController").GetComponent<SaveManager>();
    }

    void OnCollisionEnter(Collision other) {
        Debug.Log("elrorel debug DestroyObjects::OnCollisionEnter method executed..., other.transform.gameObject.layer=" + other.transform.gameObject.layer + ", other.transform.tag=" + other.transform.tag);

        if(other.transform.gameObject.layer == 9) {
            // The keys below use the same string form of a position as the saving scripts, so they
            // match only when the parsed position prints exactly like the original.
            Vector3 pos = new Vector3(GetFloat(other.transform.gameObject.name.Split('|')[1], 0f), GetFloat(other.transform.gameObject.name.Split('|')[2], 0f), GetFloat(other.transform.gameObject.name.Split('|')[3], 0f));
            if (other.transform.tag == "Cooking") {
                ProtectedPrefs.DeleteKey("CookState"+pos);
                ProtectedPrefs.DeleteKey("CurrentItem"+pos);
                other.gameObject.GetComponent<Cooking>().CleanSlot();
            }
            else if (other.transform.tag == "PalmStand") {
                ProtectedPrefs.DeleteKey("Tree"+pos);
            }
            else if (other.transform.tag == "WaterFilter") {
                ProtectedPrefs.DeleteKey("WaterFilt"+pos);
                other.gameObject.GetComponent<WaterFilter>().CleanSlot();
            }
            else if (other.transform.tag == "Gun") {
                ProtectedPrefs.DeleteKey("Cannan"+pos);
            }

            // The name part plus "(" is what SaveManager is given to identify the element.
            sm.RemoveElement(other.transform.gameObject.name.Split('|')[0] + "(", pos);
            Destroy(other.transform.gameObject);
        }
    }

    /// <summary>
    /// When parsing fails, TryParse sets its out value to 0, so a malformed part yields 0 whatever
    /// default is passed.
    /// </summary>
    private float GetFloat(string stringValue, float defaultValue)
    {
        float resultValue = defaultValue;
        float.TryParse(stringValue, out resultValue);
        return resultValue;
    }

}
