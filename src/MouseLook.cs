using UnityEngine;

/// <summary>
/// Turns the player by the horizontal look axis and the camera by the vertical one, both scaled by
/// the shared Sensitivity that the settings slider sets.
/// </summary>
[System.Serializable]
public class MouseLook
{
    public static float Sensitivity = 0.27f;
    public float maximumX = 90f;

    public void LookRotation(Transform character, Transform camera)
    {
        character.localRotation *= Quaternion.Euler(0f, Input.GetAxis("Mouse X") * Sensitivity, 0f);
        float pitch = camera.localEulerAngles.x;
        if (pitch > 180f)
        {
            pitch -= 360f;
        }
        pitch = Mathf.Clamp(pitch - Input.GetAxis("Mouse Y") * Sensitivity, -maximumX, maximumX);
        camera.localEulerAngles = new Vector3(pitch, 0f, 0f);
    }
}
