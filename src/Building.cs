/*
 * Lets the player aim, preview and place building pieces on a grid. Update keeps a preview object
 * alive while the static isBuilding flag is set, and ShowPreview snaps it to the surface the
 * camera ray hits. Build spends one unit of the chosen piece's stored count. CanBuilding then
 * spawns the piece, records it with SaveManager and advances some quest values.
 * ChangeCurrentBuilding and ChangeRotation change what is previewed, and the next ShowPreview
 * applies the change.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;

[Serializable]
public class buildingObjects {
    public string name;
    public GameObject prefab;
    public GameObject preview;
    public ObjectSorts sort;
}

/// <summary>
/// Needs a SaveManager on the object tagged GameController, a MainCamera-tagged camera and at least
/// one entry in buildingElements.
/// </summary>
public class Building : MonoBehaviour {

    AnimationManager animationManager;
    public List<buildingObjects> buildingElements = new List<buildingObjects>();
    private buildingObjects currentObject;

    /// <summary>
    /// currentPosition is both the snapped preview position and the spot where Build places the
    /// piece, so a placement happens where the preview last stood.
    /// </summary>
    private Vector3 currentPosition, currentRotation;
    private Transform currentPreview;
    private Transform cam;

    private Face direction;

    private float gridSize = 2f;

    public GameObject buildEffect;

    public static bool isBuilding;
    public RaycastHit hit;

    private Vector3 offset;

    private int currentIndex;

    public GameObject rotateButton;

    public LayerMask layer;

    private SaveManager sm;

    

	/// <summary>
	/// Runs the tag lookups here so every other method can use cam and sm. A missing tagged object
	/// throws at this point.
	/// </summary>
	void Awake () {
        Debug.Log("elrorel debug Building::Awake method executed...");

        animationManager = GetComponent<AnimationManager>();
        cam = GameObject.FindGameObjectWithTag("MainCamera").transform;

        sm = GameObject.FindGameObjectWithTag("GameController").GetComponent<SaveManager>();
	}
	
	/// <summary>
	/// Creates a preview for element 0 even when building is off. The next Update then destroys it
	/// because isBuilding is false. It also hides and locks the cursor.
	/// </summary>
	void Start () {
        Debug.Log("elrorel debug Building::Start method executed...");

        rotateButton.SetActive(false);

        currentIndex = 0;
        currentObject = buildingElements[0];
        ChangeCurrentBuilding(0);

        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
	}
	
	void Update () {
        if (isBuilding) {
            // A preview that was destroyed while building was off is rebuilt from element 0, not
            // from the last chosen element.
            if (currentPreview == null) {
                ChangeCurrentBuilding(0);
            }
            else {
                StartPreview();
            }
        }
        else {
            if (currentPreview != null) {
                Destroy(currentPreview.gameObject);
            }
            if (rotateButton.activeSelf) {
                rotateButton.SetActive(false);
            }
        }
	}

    /// <summary>
    /// Replaces any existing preview with the new element's preview, created at the last snapped
    /// position and rotation. An index outside buildingElements throws.
    /// </summary>
    public void ChangeCurrentBuilding(int _current) {
        currentIndex = _current;
        currentObject = buildingElements[_current];

        if (currentPreview != null) {
            Destroy(currentPreview.gameObject);
        }
        currentPreview = Instantiate(currentObject.preview, currentPosition, Quaternion.Euler(currentRotation)).transform;
    }

    public void StartPreview() {
        rotateButton.SetActive(true);

        // Casts at most 10 units along the camera's forward axis, against the given layer mask
        // only. The piece's own transform is ignored.
        if (Physics.Raycast(cam.position, cam.forward, out hit, 10, layer)) {
            if (hit.transform != this.transform) {
                ShowPreview(hit);
            }
        }
    }

    /// <summary>
    /// Steps the yaw by 90 degrees and wraps 360 back to 0, so the rotation cycles 0, 90, 180, 270.
    /// </summary>
    public void ChangeRotation() {
        currentRotation += new Vector3(0, 90, 0);
        if (currentRotation.y > 270) {
            currentRotation.y = 0;
        }
    }

    /// <summary>
    /// Chooses a grid size and offset for the piece's sort, then snaps the hit point to that offset
    /// grid.
    /// </summary>
    public void ShowPreview(RaycastHit _hit) {
        rotateButton.SetActive(true);

        switch (currentObject.sort) {
                case ObjectSorts.column:
                    offset = new Vector3(1, 0, 1);
                    gridSize = 2f;
                    break;
                case ObjectSorts.wall:
                    gridSize = 2f;
                        // Swaps the wall offset to the other axis when the wall is turned by 90 or
                        // 270 degrees.
                        if (currentRotation.y == 0 || currentRotation.y == 180) {
                            offset = new Vector3(1, 0, 0);
                        }
                        else {
                            offset = new Vector3(0, 0, 1);
                        }
                    break;
                case ObjectSorts.ladder:
                    offset = new Vector3(2, 2.3f, 2);
                    gridSize = 2;
                    break;
                case ObjectSorts.decoration:
                    offset = new Vector3(0, 0, 0);
                    gridSize = 0.1f;
                break;
            default:
                offset = new Vector3(2,2,2);
                gridSize = 2;
                break;
        }

        // For a foundation, a hit on a side face pushes the point 1 unit outward, so the new
        // foundation sits next to the hit one. Hits on a top or bottom face keep the hit point.
        if (currentObject.sort == ObjectSorts.foundation) {
            direction = GetHitFace(_hit);
            if (direction == Face.Up || direction == Face.Down) {
                currentPosition = _hit.point;
            }
            else {
                if (direction == Face.North) {
                    currentPosition = _hit.point + new Vector3(0, 0, 1);
                }
                if (direction == Face.South) {
                    currentPosition = _hit.point + new Vector3(0, 0, -1);
                }
                if (direction == Face.East) {
                    currentPosition = _hit.point + new Vector3(1, 0, 0);
                }
                if (direction == Face.West) {
                    currentPosition = _hit.point + new Vector3(-1, 0, 0);
                }
            }
        }
        else {
            currentPosition = _hit.point;
        }
        
        // Snaps to the nearest multiple of gridSize, measured from the offset. Example for a
        // column: hit x 4.3, minus 1 gives 3.3, divided by 2 gives 1.65, rounded gives 2, times 2
        // gives 4, plus 1 gives 5. Columns therefore land on odd coordinates.
        currentPosition -= offset;
        currentPosition /= gridSize;
        currentPosition = new Vector3(Mathf.Round(currentPosition.x), Mathf.Round(currentPosition.y), Mathf.Round(currentPosition.z));
        currentPosition *= gridSize;
        currentPosition += offset;

        currentPreview.position = currentPosition;
        currentPreview.localEulerAngles = currentRotation;

    }

    /// <summary>
    /// Needs a PreviewObject component on the preview. The piece's stored count, kept in
    /// ProtectedPrefs under its element name, must be at least 1. Example: with a count of 1, the
    /// piece is placed, the count drops to 0 and isBuilding turns off, so Update removes the
    /// preview.
    /// </summary>
    public void Build() {
        Debug.Log("elrorel debug Building::Build method executed...");

        if (currentPreview.GetComponent<PreviewObject>().isBuildable) {

            if (ProtectedPrefs.GetInt(buildingElements[currentIndex].name) >= 1) {
                StartCoroutine(CanBuilding());
                ProtectedPrefs.SetInt(buildingElements[currentIndex].name, ProtectedPrefs.GetInt(buildingElements[currentIndex].name) -1);
            }
            if (ProtectedPrefs.GetInt(buildingElements[currentIndex].name) <= 0) {
                isBuilding = false;
            }
            else {
                isBuilding = true;
            }
        }
    }

    /// <summary>
    /// The prefab, the save record and the effect appear at once. Only the hammer sound waits 0.28
    /// seconds.
    /// </summary>
    private IEnumerator CanBuilding() {
        Debug.Log("elrorel debug Building::CanBuilding method executed...");

        rotateButton.SetActive(false);

        animationManager.animationState = animationManager.HammerBuild;
        Instantiate(currentObject.prefab, currentPosition, Quaternion.Euler(currentRotation));
        sm.CreateNew(currentObject.name, currentPosition, currentRotation);

        // After placing the piece at this index, the light of the GeneratorTrigger object is
        // switched to match the stored iLight value.
        if (currentIndex == 24) {
            if (GameObject.FindGameObjectWithTag("GeneratorTrigger") != null) {
                if (ProtectedPrefs.GetInt("iLight") > 0) {
                    GameObject.FindGameObjectWithTag("GeneratorTrigger").GetComponent<Generator>().SwitchLight(true);
                }
                else {
                    GameObject.FindGameObjectWithTag("GeneratorTrigger").GetComponent<Generator>().SwitchLight(false);
                }
            }
        }

        // Each of these indices moves Quest forward by one only when Quest holds the exact
        // expected value, so an out-of-order build does nothing.
        if (currentIndex == 0) {
            if (ProtectedPrefs.GetInt("Quest") == 14) {
                ProtectedPrefs.SetInt("Quest", 15);
                ProtectedPrefs.SetInt("NeedQuest", 16);
            }
        }
        else if (currentIndex == 12) {
            if (ProtectedPrefs.GetInt("Quest") == 18) {
                ProtectedPrefs.SetInt("Quest", 19);
                ProtectedPrefs.SetInt("NeedQuest", 20);
            }
        }
        else if (currentIndex == 10) {
            if (ProtectedPrefs.GetInt("Quest") == 19) {
                ProtectedPrefs.SetInt("Quest", 20);
                ProtectedPrefs.SetInt("NeedQuest", 21);
            }
        }
        else if (currentIndex == 25) {
            if (ProtectedPrefs.GetInt("Quest") == 20) {
                ProtectedPrefs.SetInt("Quest", 21);
                ProtectedPrefs.SetInt("NeedQuest", 22);
            }
        }

        Instantiate(buildEffect, currentPosition, Quaternion.identity);


        yield return new WaitForSeconds(0.28f);
        AudiosManager.instance.PlayingSound("Hammer");
    }

    /// <summary>
    /// Subtracts up from the surface normal and matches the result against the six axis directions.
    /// For example, a normal of (0,0,-1) gives (0,-1,-1), which is South. A normal on a tilted face
    /// matches none of them and gives Face.None, so the foundation offset is skipped.
    /// </summary>
    public static Face GetHitFace(RaycastHit facehit) {
        Vector3 dir = facehit.normal - Vector3.up;

        if (dir == new Vector3(0, -1, -1)) {
            return Face.South;
        }
        else if (dir == new Vector3(0, -1, 1)) {
            return Face.North;
        }
        else if (dir == new Vector3(0, 0, 0)) {
            return Face.Up;
        }
        else if (dir == new Vector3(0, -2, 0)) {
            return Face.Down;
        }
        else if (dir == new Vector3(-1, -1, 0)) {
            return Face.West;
        }
        else if (dir == new Vector3(1, -1, 0)) {
            return Face.East;
        }
        return Face.None;
    }

    
}
