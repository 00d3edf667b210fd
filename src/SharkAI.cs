/*
 * Drives one shark with a per-frame state machine: Update runs the current state's case, moves
 * toward newWaypointlocation, then lets shared flags and health pick the state for the next frame.
 * The static health, spearCount, isObstacle, isAttack and isAttackPlayer are shared with scripts
 * such as Rifle and SharkBell, and Start resets them so each new shark begins idle at 120 health.
 * Trigger contacts change these flags, and death spawns a replacement before this object destroys
 * itself.
 */
using System.Collections;
using UnityEngine;

public class SharkAI : MonoBehaviour
{
    public enum SharkState
    {
        Idle,
        Attack,
        AttackPlayer,
        Die
    }

    public static int health = 120;
    public GameObject sharkPrefab;
    [Range(1, 20)] public float sharkSpeed = 5;
    Transform tPlayer;
    float waypointTimer;
    Vector3 newWaypointlocation;
    Animation animationComponent;
    Inventory inventoryManager;
    public static int spearCount;
    public static bool isObstacle;
    public static bool isAttack;
    public static bool isAttackPlayer;
    public SharkState sharkState;
    public GameObject woodParticle;
    /// <summary>
    /// Stops the Die case repeating its rewards after the death clip ends.
    /// </summary>
    bool died;

    private void Awake()
    {
        Debug.Log("wq debug SharkAI::Awake method executed...");

        transform.GetChild(1).gameObject.SetActive(true);
        animationComponent = GetComponent<Animation>();
        tPlayer = GameObject.FindGameObjectWithTag("Player").transform;
        inventoryManager = GameObject.Find("GameController").GetComponent(typeof(Inventory)) as Inventory;
    }

    private void Start()
    {
        Debug.Log("wq debug SharkAI::Start method executed...");

        sharkState = SharkState.Idle;
        health = 120;
        spearCount = 0;
        isAttack = false;
        isAttackPlayer = false;
        isObstacle = false;
        woodParticle.SetActive(false);
    }

    private void Update()
    {
        switch (sharkState)
        {
            case SharkState.Idle:
                if (woodParticle.activeSelf)
                {
                    woodParticle.SetActive(false);
                }
                waypointTimer -= Time.deltaTime;
                // A new waypoint comes every 15 seconds or on arrival within 2 units, up to 119
                // units from the player, as insideUnitSphere is scaled by 50 to 119, then
                // flattened to y -0.25.
                if (waypointTimer <= 0 || Vector3.Distance(transform.position, newWaypointlocation) < 2f)
                {
                    waypointTimer = 15;
                    newWaypointlocation = tPlayer.position + Random.insideUnitSphere * Random.Range(50, 120);
                    newWaypointlocation.y = -0.25f;
                }
                if (!animationComponent.IsPlaying("Idle"))
                {
                    // Speed follows sharkSpeed: 20 gives 1, the close-range 2.3 about 0.12.
                    animationComponent[animationComponent.clip.name].speed = sharkSpeed / 20;
                    animationComponent.Play("Idle");
                }
                break;

            case SharkState.Attack:
                if (!animationComponent.IsPlaying("Attack"))
                {
                    // Each time the Attack clip restarts, the shark holds still at y 0.37 and
                    // another RaftDmg message is queued.
                    newWaypointlocation = new Vector3(transform.position.x, 0.37f, transform.position.z);
                    animationComponent[animationComponent.clip.name].speed = 1;
                    animationComponent.Play("Attack");
                    MessageArray.message.Add(Localization.GetText("RaftDmg"));
                    if (!woodParticle.activeSelf)
                    {
                        woodParticle.SetActive(true);
                    }
                }
                break;

            case SharkState.AttackPlayer:
                float d = Vector3.Distance(tPlayer.position, transform.position);
                // Close in, the shark rises to y 0.05 beside the player unless an obstacle ends
                // the chase; farther out it swims at y -0.4, both aiming 2.2 units along z from
                // the player.
                if (d < 2.5f)
                {
                    if (isObstacle)
                    {
                        isAttackPlayer = false;
                        sharkState = SharkState.Idle;
                    }
                    else
                    {
                        newWaypointlocation = new Vector3(tPlayer.position.x, 0.05f, tPlayer.position.z + 2.2f);
                    }
                }
                else
                {
                    newWaypointlocation = new Vector3(tPlayer.position.x, -0.4f, tPlayer.position.z + 2.2f);
                }
                Quaternion toRotation = Quaternion.LookRotation(new Vector3(tPlayer.position.x, newWaypointlocation.y, tPlayer.position.z) - transform.position);
                transform.rotation = Quaternion.RotateTowards(transform.rotation, toRotation, sharkSpeed);
                if (!animationComponent.IsPlaying("Attack"))
                {
                    animationComponent[animationComponent.clip.name].speed = 1;
                    animationComponent.Play("Attack");
                }
                break;

            case SharkState.Die:
                // The death runs once, even when its clip ends before the new shark comes.
                if (!died && !animationComponent.IsPlaying("SharkDie"))
                {
                    died = true;
                    animationComponent[animationComponent.clip.name].speed = 1;
                    animationComponent.Play("SharkDie");
                    // An existing SharkMeat count grows by one; otherwise item 30 goes to the
                    // items panel, or to the inventory when the panel call returns false.
                    if (ProtectedPrefs.GetInt("SharkMeat") > 0)
                    {
                        ProtectedPrefs.SetInt("SharkMeat", ProtectedPrefs.GetInt("SharkMeat") + 1);
                    }
                    else
                    {
                        ProtectedPrefs.SetInt("SharkMeat", 1);
                        if (!inventoryManager.AddNewToItemsPanel(30, 1))
                        {
                            inventoryManager.AddNewItemInInventory(30, 1);
                        }
                    }
                    inventoryManager.dHandlerUpdate();
                    newWaypointlocation = new Vector3(transform.position.x, -1f, transform.position.z);
                    spearCount = 0;
                    isAttack = false;
                    isAttackPlayer = false;
                    StartCoroutine(SpawnNewShark());
                }
                break;
        }

        // With an obstacle set, the shark dives toward y -3 below its waypoint at 1.5 times speed.
        if (!isObstacle)
        {
            transform.position = Vector3.MoveTowards(transform.position, newWaypointlocation, sharkSpeed * Time.deltaTime);
        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(newWaypointlocation.x, -3, newWaypointlocation.z), (sharkSpeed * 1.5f) * Time.deltaTime);
        }

        if (isAttackPlayer)
        {
            isAttack = false;
            sharkState = SharkState.AttackPlayer;
        }
        else if (!isAttack)
        {
            // Outside any attack, a living shark falls back to Idle whenever the Idle clip is not
            // playing.
            if (!animationComponent.IsPlaying("Idle") && health > 0)
            {
                sharkState = SharkState.Idle;
            }
            Quaternion lookRotation = Quaternion.LookRotation((newWaypointlocation - transform.position).normalized, Vector3.up);
            transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, sharkSpeed * Time.deltaTime);
        }

        if (health <= 0)
        {
            health = 0;
            sharkState = SharkState.Die;
        }
        // Five spear points, as one Rifle hit adds, break off a raft attack and clear
        // SharkHeadTrigger.canAttack.
        if (spearCount >= 5)
        {
            isAttack = false;
            SharkHeadTrigger.canAttack = false;
            sharkState = SharkState.Idle;
            spearCount = 0;
        }
        // Sets speed for the next frame: 2.3 within 50 units of the player, 20 farther out.
        if (Vector3.Distance(tPlayer.position, transform.position) < 50)
        {
            sharkSpeed = 2.3f;
        }
        else
        {
            sharkSpeed = 20f;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // A layer 9 contact during a raft attack starts Attack; otherwise it sets isObstacle,
        // which Update answers with a dive. Nothing changes while an obstacle is already set.
        if (other.gameObject.layer == 9 && !isObstacle && other.gameObject.tag != "Defense")
        {
            if (isAttack)
            {
                isObstacle = false;
                sharkState = SharkState.Attack;
            }
            else
            {
                isObstacle = true;
            }
        }
        // Each Defense contact costs 4 health and drives the shark off diving, so from 120 it
        // takes 30 contacts to kill.
        if (other.gameObject.tag == "Defense")
        {
            health -= 4;
            isAttack = false;
            isAttackPlayer = false;
            isObstacle = true;
            sharkState = SharkState.Idle;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == 9)
        {
            isObstacle = false;
        }
    }

    IEnumerator SpawnNewShark()
    {
        yield return new WaitForSeconds(3);
        transform.GetChild(1).gameObject.SetActive(false);
        yield return new WaitForSeconds(5);
        // The replacement spawns at y -2 with x and z each a whole number from 5 to 29, and its
        // Start resets the shared statics.
        Instantiate(sharkPrefab, new Vector3(Random.Range(5, 30), -2, Random.Range(5, 30)), Quaternion.identity);
        Destroy(gameObject);
    }
}
