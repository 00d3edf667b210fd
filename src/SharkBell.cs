/*
 * Swings a bell with its sound while SharkAI.isAttack is set, restarting both when the clip ends,
 * and resets the bell once the attack stops.
 */
using UnityEngine;

public class SharkBell : MonoBehaviour
{
    AudioSource audioShark;
    Animation animation;

    void Awake()
    {
        animation = transform.GetChild(0).GetComponent<Animation>();
        audioShark = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (SharkAI.isAttack)
        {
            if (!animation.IsPlaying("Bell"))
            {
                animation[animation.clip.name].speed = 0.5f;
                animation.Play("Bell");
                audioShark.Play();
            }
        }
        else
        {
            if (animation.IsPlaying("Bell"))
            {
                // Rewind, Play and Sample before Stop pose the bell at its first frame instead of
                // leaving it mid-swing.
                animation.Rewind();
                animation.Play();
                animation.Sample();
                animation.Stop();
                audioShark.Stop();
            }
        }
    }
}
