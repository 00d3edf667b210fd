/*
 * Teleports a Player-tagged collider to a spawn picked on enable: the PortalRaft object for island
 * portals, else the Island's first child, shown while this portal lives and hidden on destroy.
 */
using UnityEngine;

public class Portal : MonoBehaviour
{
    public bool islandPortal;
    Transform spawn;
    GameObject go;
    void Awake()
    {
        // Cached here because OnDestroy needs the island to hide its first child again.
        go = GameObject.FindGameObjectWithTag("Island").gameObject;
    }
    void OnEnable()
    {
        if (islandPortal)
        {
            spawn = GameObject.FindGameObjectWithTag("PortalRaft").transform;
        }
        else
        {
            spawn = GameObject.FindGameObjectWithTag("Island").transform.GetChild(0);
            spawn.gameObject.SetActive(true);
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if(other.transform.tag == "Player"){
            if(spawn != null){
                // Spawn Player at portalPosition
                other.transform.position = spawn.position;
            }
        }
    }

    void OnDestroy()
    {
        if (islandPortal)
            return;

        if(go != null)
        {
            go.transform.GetChild(0).gameObject.SetActive(false);
        }
    }
}
