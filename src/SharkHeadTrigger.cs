using System.Collections;
using UnityEngine;

/// <summary>
/// The trigger on the shark's head, which starts its attacks. Touching a raft piece starts a raft
/// attack and, while canAttack, bites the piece's HP down. While the player is in the water the
/// shark goes for the player, and a bite costs health.
/// </summary>
public class SharkHeadTrigger : MonoBehaviour
{
    public static bool canAttack;

    public int raftDamage = 10;
    public float biteInterval = 1f;
    public float playerDamage = 15f;

    private Water waterScript;
    private PlayerStats playerStats;
    private bool playerInWater;

    void Awake()
    {
        waterScript = GameObject.FindGameObjectWithTag("Water").GetComponent<Water>();
        playerStats = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
    }

    void Start()
    {
        canAttack = false;
    }

    void Update()
    {
        // Only a change of the player's state is passed on, so that SharkAI can still break off.
        if (waterScript.isWater != playerInWater)
        {
            playerInWater = waterScript.isWater;
            SharkAI.isAttackPlayer = playerInWater;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("xy debug SharkHeadTrigger::OnTriggerEnter method executed..., tag=" + other.tag + ", layer=" + other.gameObject.layer);
        FoundationHP piece = other.GetComponent<FoundationHP>();
        if (other.gameObject.layer == 9 && piece != null && !canAttack && !SharkAI.isAttackPlayer && SharkAI.health > 0)
        {
            SharkAI.isAttack = true;
            canAttack = true;
            StartCoroutine(Bite(piece));
        }
        else if (other.tag == "Player" && SharkAI.isAttackPlayer && waterScript.isWater)
        {
            playerStats.currentHealth -= playerDamage;
        }
    }

    IEnumerator Bite(FoundationHP piece)
    {
        while (canAttack && piece != null)
        {
            yield return new WaitForSeconds(biteInterval);
            if (canAttack && piece != null)
            {
                piece.HP -= raftDamage;
            }
        }
    }
}
