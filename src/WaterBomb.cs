using UnityEngine;

/// <summary>
/// A floating bomb. Shot, it shows its explosion and is gone.
/// </summary>
public class WaterBomb : MonoBehaviour
{
    public GameObject explosion;

    public void FxShow()
    {
        Debug.Log("xy debug WaterBomb::FxShow method executed...");
        Instantiate(explosion, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}
