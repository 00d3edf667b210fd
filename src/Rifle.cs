/*
 * Fires a hitscan rifle shot that spends two rounds from the saved Bullets count, applies an
 * effect to whatever the crosshair ray hits, then blocks firing for a cooldown. RifleFire fires
 * and sets isActive; Update counts the cooldown and then hands the player animation back. Shark
 * hits write to SharkAI's static health and spearCount.
 */
using UnityEngine;
public class Rifle : MonoBehaviour
{
    Inventory inventoryManager;
    AnimationManager animationManager;
    public GameObject flash;
    [SerializeField] GameObject sparks;
    [SerializeField] float attackRange;
    [SerializeField] GameObject blood;
    bool isActive;
    private float timer;
    private float length;

    private void Start()
    {
        Debug.Log("wq debug Rifle::Start method executed...");

        // Cooldown in seconds before RifleFire accepts another shot and the animation returns to
        // PistolTake.
        length = 3;

        inventoryManager = GameObject.Find("GameController").GetComponent(typeof(Inventory)) as Inventory;
        animationManager = GameObject.FindGameObjectWithTag("Player").GetComponent<AnimationManager>();
    }

    void Update()
    {
        if (isActive)
        {
            // The muzzle flash lit by RifleFire goes out on the next frame.
            flash.SetActive(false);
            timer += Time.deltaTime;
            if (timer > length)
            {
                timer = 0;
                isActive = false;
                animationManager.animationState = animationManager.PistolTake;
            }
        }
    }

    public void RifleFire()
    {
        Debug.Log("wq debug Rifle::RifleFire method executed..., this.isActive=" + isActive + ", ProtectedPrefs.GetInt(Bullets)=" + ProtectedPrefs.GetInt("Bullets"));

        // With 1 round saved, or during the cooldown, the call does nothing.
        if (!isActive && ProtectedPrefs.GetInt("Bullets") >= 2)
        {
            AudiosManager.instance.PlayingSound("RifleShoot");
            flash.SetActive(true);
            // Spending the last two rounds deletes the key and removes inventory item 61 rather
            // than storing zero; otherwise 5 rounds, for example, become 3.
            if (ProtectedPrefs.GetInt("Bullets") == 2)
            {
                ProtectedPrefs.DeleteKey("Bullets");
                inventoryManager.RemoveItem(61);
            }
            else
            {
                ProtectedPrefs.SetInt("Bullets", (ProtectedPrefs.GetInt("Bullets") - 2));
            }
            inventoryManager.dHandlerUpdate();

            // The ray starts at the viewport centre (0.5, 0.5), following the crosshair, and
            // reaches attackRange.
            if (Physics.Raycast(Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0)), out var hitInfo, attackRange))
            {
				if (hitInfo.collider.tag == "Shark" && SharkAI.health > 0)
                {
					SharkAI.health -= 50;
					// Adding 5 meets SharkAI's threshold, so one hit breaks off the shark's raft
					// attack and sends it idle.
					SharkAI.spearCount += 5;
                    if (blood != null)
                    {
						Instantiate(blood, hitInfo.point, blood.transform.rotation);
					}
                }
                else if (hitInfo.collider.tag == "Enemy")
                {
                    hitInfo.transform.gameObject.GetComponent<AnimalAI>().SetDamage(50);

                    if (blood != null)
                    {
                        Instantiate(blood, hitInfo.point, blood.transform.rotation);
                    }
                }
                else if (hitInfo.collider.tag == "WaterBomb")
                {
                    hitInfo.transform.gameObject.GetComponent<WaterBomb>().FxShow();
                }
                else if (!hitInfo.collider.isTrigger && sparks != null)
                {
                    Instantiate(sparks, hitInfo.point, sparks.transform.rotation);
                }
            }
            // The cooldown starts whether or not the ray hit anything.
            isActive = true;
            animationManager.animationState = animationManager.Shoot;
        }
    }
}
