/*
 * Keeps the placed building pieces, each a prefab name with position and rotation, in a list saved
 * under MapBuilds, and rebuilds the scene from it on Start. The first run, told by a missing
 * StartRaft key, seeds a 2×2 floor at 0 and 2 on x and z. CreateNew and RemoveElement each load
 * the whole list, change it and save it back, and DeleteBlockButton removes the piece the camera
 * points at through RemoveElement.
 */
using UnityEngine;
using System.Collections.Generic;

public class SaveManager : BinarySerializer
{
    Transform cam;
    RaycastHit hit;
    RaycastHit hit2;
    Building buildingScript;
    AnimationManager animationManager;

    Save sv = new Save();

    private void Awake()
    {
        Debug.Log("wq debug SaveManager::Awake method executed...");

        cam = GameObject.FindGameObjectWithTag("MainCamera").transform;
        buildingScript = GameObject.FindGameObjectWithTag("Player").GetComponent<Building>();
        animationManager = GameObject.FindGameObjectWithTag("Player").GetComponent<AnimationManager>();
    }

    void Start()
    {
        Debug.Log("wq debug SaveManager::Start method executed..., ProtectedPrefs.HasKey(StartRaft)=" + ProtectedPrefs.HasKey("StartRaft"));

        // If MapBuilds already holds data, the four start floors are removed first so seeding does
        // not list them twice.
        if (ProtectedPrefs.HasKey("StartRaft") == false)
        {
            if (!ProtectedPrefs.HasKey("MapBuilds"))
            {
                SaveData("MapBuilds", sv);
            }
            else
            {
                RemoveElement("Floor", Vector3.zero);
                RemoveElement("Floor", new Vector3(2, 0, 0));
                RemoveElement("Floor", new Vector3(0, 0, 2));
                RemoveElement("Floor", new Vector3(2, 0, 2));
            }
            ProtectedPrefs.SetInt("StartRaft", 1);
            CreateNew("Floor", Vector3.zero, new Vector3(0, 0, 0));
            CreateNew("Floor", new Vector3(2, 0, 0), new Vector3(0, 0, 0));
            CreateNew("Floor", new Vector3(0, 0, 2), new Vector3(0, 0, 0));
            CreateNew("Floor", new Vector3(2, 0, 2), new Vector3(0, 0, 0));
        }

        // Loading after the seeding makes the new floors appear along with every other saved
        // piece.
        sv = LoadData<Save>("MapBuilds");
        foreach (var info in sv.savedObjects)
        {
            InstantiateBuilds(info.name, new Vector3(info.pos[0], info.pos[1], info.pos[2]), new Vector3(info.rot[0], info.rot[1], info.rot[2]));
        }
    }

    void InstantiateBuilds(string objectName, Vector3 objectPosition, Vector3 objectRotation)
    {
        // Each name must match a prefab at Prefabs/ inside a Resources folder.
        Instantiate(Resources.Load("Prefabs/" + objectName), objectPosition, Quaternion.Euler(objectRotation));
    }

    public void DeleteBlockButton()
    {
        Debug.Log("wq debug SaveManager::DeleteBlockButton method executed...");

        animationManager.animationState = animationManager.HammerBuild;
        // Only layer 9 within 3 units along the view counts; the hammer animation above plays even
        // on a miss.
        if (Physics.Raycast(cam.position, cam.forward, out hit, 3f, 1 << 9))
        {
            if (hit.transform != this.transform)
            {
                if (hit.transform.GetComponent<DestroyCraft>())
                {
                    hit.transform.GetComponent<DestroyCraft>().enabled = true;
                }
                // The record is found by current position, which has to equal the saved one.
                RemoveElement(hit.transform.gameObject.name, hit.transform.position);
                buildingScript.ChangeCurrentBuilding(0);
            }
        }
    }

    public void CreateNew(string _name, Vector3 _pos, Vector3 _rot)
    {
        float[] _position = { _pos.x, _pos.y, _pos.z };
        float[] _rotation = { _rot.x, _rot.y, _rot.z };

        Save sv = LoadData<Save>("MapBuilds");
        List<Info> infoList = sv.savedObjects;
        Info newInfo = new Info();
        newInfo.name = _name;
        newInfo.pos = _position;
        newInfo.rot = _rotation;
        infoList.Add(newInfo);
        SaveData("MapBuilds", sv);
    }

    public void RemoveElement(string _nameBlock, Vector3 _pos)
    {
        string nameBuild;
        // Drops any instance suffix, so 'Floor(Clone)' becomes 'Floor', the name CreateNew stored.
        nameBuild = _nameBlock.Split('(')[0];

        Save sv = LoadData<Save>("MapBuilds");

        // Walking backwards lets RemoveAt drop every entry with this name and position without
        // skipping one; each removal is saved at once.
        for (int i = sv.savedObjects.Count - 1; i >= 0; i--)
        {
            Vector3 vPos = new Vector3(sv.savedObjects[i].pos[0], sv.savedObjects[i].pos[1], sv.savedObjects[i].pos[2]);
            if (sv.savedObjects[i].name == nameBuild)
            {
                if (vPos == _pos)
                {
                    sv.savedObjects.RemoveAt(i);
                    SaveData("MapBuilds", sv);
                }
            }
        }
    }
}
