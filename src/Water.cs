using UnityEngine;

/// <summary>
/// The sea. The player is in the water while the player's collider is inside this trigger; going in
/// switches the hands to swimming and coming out switches them back to idle.
/// </summary>
public class Water : MonoBehaviour
{
    public bool isWater;
    private AnimationManager animationManager;

    void Awake()
    {
        animationManager = GameObject.FindGameObjectWithTag("Player").GetComponent<AnimationManager>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            Debug.Log("xy debug Water::OnTriggerEnter method executed...");
            isWater = true;
            animationManager.animationState = animationManager.Swimming;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            Debug.Log("xy debug Water::OnTriggerExit method executed...");
            isWater = false;
            animationManager.animationState = animationManager.Idle;
        }
    }
}
