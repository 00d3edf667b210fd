/*
 * Holds a case reward's prefs key, item id and amount; resource rewards get a random amount from 5
 * to 11 in Awake, which is shown in countText.
 */
using UnityEngine;
using UnityEngine.UI;

public class CaseItem : MonoBehaviour
{
    public string prefsTag;
    public int id;
    public int count;
    public Text countText;
    public bool isResource = true;

    void Awake()
    {
        if (isResource)
        {
            count = UnityEngine.Random.Range(5, 12);
        }

        countText.text = count.ToString();
    }
}
