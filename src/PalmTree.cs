using UnityEngine;

/// <summary>
/// A palm. Each axe hit takes one of its hits; at zero it falls and becomes a "TreeItem" pickup.
/// Picking it up removes it, and a young palm from Prefabs/PalmTreeNew starts on the same spot and
/// grows to full size.
/// </summary>
public class PalmTree : MonoBehaviour
{
    public int hits = 4;
    public float youngScale = 0.3f;
    public float growSpeed = 0.01f;

    private Vector3 spot;

    void Start()
    {
        spot = transform.position;
    }

    void Update()
    {
        if (tag == "Tree" && transform.localScale.y < 1f)
        {
            float scale = Mathf.Min(1f, transform.localScale.y + growSpeed * Time.deltaTime);
            transform.localScale = new Vector3(scale, scale, scale);
        }
    }

    public void TreeChop()
    {
        Debug.Log("xy debug PalmTree::TreeChop method executed..., hits=" + hits);
        if (tag != "Tree")
        {
            return;
        }
        hits--;
        if (hits <= 0)
        {
            // The felled trunk lies on its side and can be picked up like debris.
            tag = "TreeItem";
            transform.rotation = Quaternion.Euler(0f, transform.eulerAngles.y, 90f);
        }
    }

    public void SpawnNewTree()
    {
        Debug.Log("xy debug PalmTree::SpawnNewTree method executed...");
        GameObject palm = Instantiate(Resources.Load("Prefabs/PalmTreeNew"), spot, Quaternion.identity) as GameObject;
        palm.transform.SetParent(transform.parent);
        palm.transform.localScale = new Vector3(youngScale, youngScale, youngScale);
        Destroy(gameObject);
    }
}
