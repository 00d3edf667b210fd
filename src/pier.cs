using UnityEngine;

/// <summary>
/// Moves the tagged boat onto placeBoat's position and rotation, then hides the first child of this
/// pier's second child.
/// </summary>
public class Pier : MonoBehaviour
{
    public Transform placeBoat;
    public void BoatFind(){
        GameObject go = GameObject.FindGameObjectWithTag("Boat");
        Transform transform = go != null ? go.transform : null;
        if(transform != null){
            transform.position = placeBoat.position;
            transform.rotation = placeBoat.rotation;
            // Requires at least two children, the second having one of its own, or GetChild
            // throws.
            base.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
        }
    }
}
