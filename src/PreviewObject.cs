using UnityEngine;

/// <summary>
/// The building preview. It can be built while it overlaps no placed piece on layer 9.
/// </summary>
public class PreviewObject : MonoBehaviour
{
    public bool isBuildable;

    void Update()
    {
        Bounds bounds = GetComponent<Collider>().bounds;
        // The box is shrunk a little so that a piece touching a neighbour's side still fits.
        isBuildable = Physics.OverlapBox(bounds.center, bounds.extents * 0.95f, transform.rotation, 1 << 9).Length == 0;
    }
}
