/*
 * Snaps the Boat-tagged object onto the placeBoat anchor and hides a nested pier child, doing
 * nothing when no boat exists.
 */
using UnityEngine;

public class Pier : MonoBehaviour
{
    public Transform placeBoat;
    public void BoatFind(){
        GameObject go = GameObject.FindGameObjectWithTag("Boat");
        Transform boatTransform = go != null ? go.transform : null;
        if(boatTransform != null){
            boatTransform.position = placeBoat.position;
            boatTransform.rotation = placeBoat.rotation;
            transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
        }
    }
}
