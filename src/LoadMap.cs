/*
 * Rebuilds saved structures when the scene starts. With no MapBuilds save it places four Floor
 * prefabs in a 2x2 grid two units apart. Otherwise it loads the Save through LoadData, spawns each
 * recorded object from its name, position and Euler rotation, and then shows the delete-saves
 * button.
 */
using UnityEngine;


public class LoadMap : BinarySerializer
{
	Save sv = new Save();
    public GameObject deleteSavesButton;
	
	void Start()
	{
        Debug.Log("wq debug LoadMap::Start method exectued...,ProtectedPrefs.HasKey(MapBuilds)=" + ProtectedPrefs.HasKey("MapBuilds"));
		if (!ProtectedPrefs.HasKey ("MapBuilds"))
		{
			InstantiateBuilds("Floor", Vector3.zero, new Vector3(0,0,0));
			InstantiateBuilds("Floor", new Vector3(2,0,0), new Vector3(0,0,0));
			InstantiateBuilds("Floor", new Vector3(0,0,2), new Vector3(0,0,0));
			InstantiateBuilds("Floor", new Vector3(2,0,2), new Vector3(0,0,0));
		}
		
		else
		{
            sv = LoadData<Save>("MapBuilds");
			foreach (Info inf in sv.savedObjects)
			{ InstantiateBuilds(inf.name, new Vector3(inf.pos[0],inf.pos[1],inf.pos[2]), new Vector3(inf.rot[0],inf.rot[1],inf.rot[2])); }
            deleteSavesButton.SetActive(true);
        }	
	}

    void InstantiateBuilds(string objectName, Vector3 objectPosition, Vector3 objectRotation)
	{
		// Prefabs are looked up under Resources at Prefabs/Menu with a menu prefix, so each saved
		// name must match a prefab there.
		Instantiate (Resources.Load("Prefabs/Menu/menu" + objectName), objectPosition, Quaternion.Euler(objectRotation));
	}
}
