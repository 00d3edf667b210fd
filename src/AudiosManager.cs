using UnityEngine;

/// <summary>
/// Plays the game's short sounds by clip name, such as "Eat", "Drink", "Write", "Hammer" and
/// "RifleShoot".
/// </summary>
public class AudiosManager : MonoBehaviour
{
    public static AudiosManager instance;

    public AudioClip[] clips;
    private AudioSource aSource;

    void Awake()
    {
        instance = this;
        aSource = GetComponent<AudioSource>();
    }

    public void PlayingSound(string clipName)
    {
        Debug.Log("xy debug AudiosManager::PlayingSound method executed..., clipName=" + clipName);
        foreach (AudioClip clip in clips)
        {
            if (clip.name == clipName)
            {
                aSource.PlayOneShot(clip);
                return;
            }
        }
    }
}
