using UnityEngine;

/// <summary>
/// Brings new animals to the island: GenerateAnimals(1) a bear and GenerateAnimals(2) a boar, at a
/// random place within spawnRadius of the island.
/// </summary>
public class AnimalGenerator : MonoBehaviour
{
    public GameObject[] animalPrefabs;
    public float spawnRadius = 10f;

    public void GenerateAnimals(int animalType)
    {
        Debug.Log("xy debug AnimalGenerator::GenerateAnimals method executed..., animalType=" + animalType);
        Vector3 offset = Random.insideUnitSphere * spawnRadius;
        Vector3 position = new Vector3(transform.position.x + offset.x, transform.position.y, transform.position.z + offset.z);
        Instantiate(animalPrefabs[animalType - 1], position, Quaternion.identity);
    }
}
