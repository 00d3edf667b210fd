/*
 * Hazard that hurts the player on contact. While the player still has health, each trigger entry
 * shows a blood overlay for half a second and subtracts 10 health.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Defense : MonoBehaviour {
    public Animation animationComponent;
    Image bloodSplat;

    PlayerStats playerStats;

    void Awake ()
    {
        Debug.Log("elrorel debug Defense::Awake method executed...");

        playerStats = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();

        bloodSplat = GameObject.FindGameObjectWithTag("BloodSplat").transform.GetChild(0).GetComponent<Image>();
    }
    void Start() {
        Debug.Log("elrorel debug Defense::Start method executed...");

        // Sets the clip to play in reverse at 0.05 of normal speed, then starts it.
        animationComponent[animationComponent.clip.name].speed = -0.05f;
        animationComponent.Play();
    }

    void OnTriggerEnter(Collider other) {
        Debug.Log("elrorel debug Defense::OnTriggerEnter method executed..., other.tag=" + other.transform.tag + ", this.playerStats.currentHealth=" + playerStats.currentHealth);

        if (other.transform.tag == "Player" && playerStats.currentHealth > 0) {
            StartCoroutine(Attacked());
        }
    }

    /// <summary>
    /// Overlapping entries each run this coroutine, and each one subtracts its own 10. The overlay
    /// alpha is randomised between 0.6 and 0.8.
    /// </summary>
    IEnumerator Attacked() {
        Debug.Log("elrorel debug Defense::Attacked method executed...");

        bloodSplat.enabled = true;
        Color alpha = bloodSplat.color;
        alpha.a = Random.Range(0.6f, 0.8f);
        bloodSplat.color = alpha;
        playerStats.currentHealth -= 10;

        yield return new WaitForSeconds(0.5f);
        bloodSplat.enabled = false;
    }

}
