using UnityEngine;

/// <summary>
/// The day clock. Timeline runs in hours from 0 to 24 at daySpeed hours per second; it is night
/// below 6 and above 18. playtime counts the game hours lived and is saved under "Playtime".
/// </summary>
public class SkyManager : MonoBehaviour
{
    public float Timeline = 8f;
    public float daySpeed = 0.01f;
    [HideInInspector]
    public float playtime;

    void Start()
    {
        Debug.Log("xy debug SkyManager::Start method executed..., ProtectedPrefs.GetFloat(Playtime)=" + ProtectedPrefs.GetFloat("Playtime"));
        playtime = ProtectedPrefs.GetFloat("Playtime");
    }

    void Update()
    {
        Timeline += daySpeed * Time.deltaTime;
        if (Timeline >= 24f)
        {
            Timeline -= 24f;
        }
        playtime += daySpeed * Time.deltaTime;
    }

    void OnApplicationQuit()
    {
        ProtectedPrefs.SetFloat("Playtime", playtime);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            ProtectedPrefs.SetFloat("Playtime", playtime);
        }
    }
}
