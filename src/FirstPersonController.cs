using UnityEngine;

/// <summary>
/// The player's controller: walks by the movement axes and looks around through MouseLook. Boat and
/// AnimalCraft disable it while they hold the player. isIsland is set while the player stands on the
/// island. The position is saved under "PlayerPosX/Y/Z", which MainMenu.FixPos clears for a new game.
/// </summary>
public class FirstPersonController : MonoBehaviour
{
    public static bool isIsland;

    public float walkSpeed = 2f;
    public Transform cameraTransform;
    public MouseLook mouseLook = new MouseLook();

    void Awake()
    {
        // Restored in Awake, so that PlayerStats.Awake sees the saved height.
        if (ProtectedPrefs.HasKey("PlayerPosX"))
        {
            transform.position = new Vector3(ProtectedPrefs.GetFloat("PlayerPosX"), ProtectedPrefs.GetFloat("PlayerPosY"), ProtectedPrefs.GetFloat("PlayerPosZ"));
        }
    }

    void OnDestroy()
    {
        SavePosition();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            SavePosition();
        }
    }

    void SavePosition()
    {
        ProtectedPrefs.SetFloat("PlayerPosX", transform.position.x);
        ProtectedPrefs.SetFloat("PlayerPosY", transform.position.y);
        ProtectedPrefs.SetFloat("PlayerPosZ", transform.position.z);
    }

    void Update()
    {
        mouseLook.LookRotation(transform, cameraTransform);
        Vector3 move = transform.forward * Input.GetAxis("Vertical") + transform.right * Input.GetAxis("Horizontal");
        transform.position += move * walkSpeed * Time.deltaTime;
    }
}
