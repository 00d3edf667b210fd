/*
 * Tracks an object's hit points and, once they drop to zero, clears the shark attack flags,
 * removes the object from the SaveManager on the GameController-tagged object, and destroys it.
 */
using UnityEngine;

public class FoundationHP : MonoBehaviour {

    [SerializeField]
    private int hp = 100;

    public int HP
    {
        get
        {
            return hp;
        }

        set
        {
            hp = value;
        }
    }

    SaveManager sm;

    // Use this for initialization
    void Awake ()
    {
        sm = GameObject.FindGameObjectWithTag("GameController").GetComponent<SaveManager>();
	}
	
	// Update is called once per frame
	void Update () {
		if(hp <= 0)
        {
            SharkHeadTrigger.canAttack = false;
            SharkAI.isAttack = false;
            sm.RemoveElement(transform.gameObject.name, transform.position);
            Destroy(gameObject);
        }
	}

    private void OnDestroy()
    {
        SharkHeadTrigger.canAttack = false;
        SharkAI.isAttack = false;
        RaycastHit hit;
        if(Physics.Raycast(transform.position, transform.up, out hit, 1f, -10))
        {
            if (hit.transform != transform)
            {
                // Renames the object found just above to its name before the first '(' plus its
                // position, so 'Wall(Clone)' at (1,2,3) becomes 'Wall|1|2|3', and lets physics
                // move it if it has a Rigidbody.
                hit.transform.gameObject.name = hit.transform.gameObject.name.Split('(')[0] + "|" + hit.transform.position.x + "|" + hit.transform.position.y + "|" + hit.transform.position.z;
                Rigidbody hitRigidbody = hit.transform.gameObject.GetComponent<Rigidbody>();

                if (hitRigidbody != null)
                {
                    hitRigidbody.isKinematic = false;
                }
            }
        }
    }
}
