/*
 * Lets the player board a boat, steer it with left and right buttons and ride forward, and keeps
 * the boat's position and heading across sessions in ProtectedPrefs. BoatGo toggles boarding: it
 * seats the player at pos, swaps the walking controls for the steering buttons and schedules
 * MovingBoat. MovingBoat sets inBoat, and Update and LateUpdate wait for that flag before turning
 * and moving the boat. Triggers on layer 9 halt forward motion until the boat leaves them. The
 * player leaving the trigger volume, or pressing Escape, runs CloseUI to hand control back.
 */
using UnityEngine;

public class Boat : MonoBehaviour
{
    private Inventory inventoryManager;
    private Transform tPlayer;
    /// <summary>
    /// True only once MovingBoat has run; it gates steering in Update and forward motion in
    /// LateUpdate.
    /// </summary>
    private bool inBoat;
    public Transform pos;
    private Rigidbody _rigidbody;
    private Transform uiGO;
    /// <summary>
    /// Working copy of the heading that Update turns and writes back to the transform each frame
    /// while riding.
    /// </summary>
    private Quaternion boatRotation;
    public GameObject left;
    public GameObject right;
    /// <summary>
    /// Set while inside a layer 9 trigger; it stops forward motion and skips the boat animation
    /// call.
    /// </summary>
    private bool collDetacted;
    private bool lPressed;
    private bool rPressed;
    private FirstPersonController fpc;


    private void Awake()
    {
        Debug.Log("wq deubg Boat::Awake method executed....");

        uiGO = GameObject.FindGameObjectWithTag("UI").transform;
        _rigidbody = GetComponent<Rigidbody>();
        inventoryManager = (Inventory)GameObject.Find("GameController").GetComponent(typeof(Inventory));
        tPlayer = GameObject.FindGameObjectWithTag("Player").transform;

        // The flag is set on the first run, when no data is saved, so later runs read the
        // coordinates written by OnDestroy, OnApplicationQuit or OnApplicationPause; only yaw is
        // restored, so the boat always starts upright.
        if (ProtectedPrefs.GetInt("BoatPosition") > 0)
        {
            transform.position = new Vector3(ProtectedPrefs.GetFloat("BoatX"), ProtectedPrefs.GetFloat("BoatY"), ProtectedPrefs.GetFloat("BoatZ"));
            transform.rotation = Quaternion.Euler(0.0f, ProtectedPrefs.GetFloat("BoatRY"), 0.0f);
        }
        else
        {
            ProtectedPrefs.SetInt("BoatPosition", 1);
        }

        boatRotation = transform.rotation;
        fpc = tPlayer.GetComponent<FirstPersonController>();
        inBoat = false;
    }

    private void Start()
    {
        Debug.Log("wq deubg Boat::Start method executed....");

        collDetacted = false;
        lPressed = false;
        rPressed = false;
        left.SetActive(false);
        right.SetActive(false);
    }

    private void OnDestroy()
    {
        Debug.Log("wq deubg Boat::OnDestroy method executed....");

        ProtectedPrefs.SetFloat("BoatX", transform.position.x);
        ProtectedPrefs.SetFloat("BoatY", transform.position.y);
        ProtectedPrefs.SetFloat("BoatZ", transform.position.z);
        ProtectedPrefs.SetFloat("BoatRY", transform.eulerAngles.y);
    }

    void OnApplicationQuit()
    {
        Debug.Log("wq deubg Boat::OnApplicationQuit method executed....");

        ProtectedPrefs.SetFloat("BoatX", transform.position.x);
        ProtectedPrefs.SetFloat("BoatY", transform.position.y);
        ProtectedPrefs.SetFloat("BoatZ", transform.position.z);
        ProtectedPrefs.SetFloat("BoatRY", transform.eulerAngles.y);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        Debug.Log("wq deubg Boat::OnApplicationPause method executed...., pauseStatus=" + pauseStatus);

        // Saves only when going into pause, not when resuming.
        if (pauseStatus)
        {
            ProtectedPrefs.SetFloat("BoatX", transform.position.x);
            ProtectedPrefs.SetFloat("BoatY", transform.position.y);
            ProtectedPrefs.SetFloat("BoatZ", transform.position.z);
            ProtectedPrefs.SetFloat("BoatRY", transform.eulerAngles.y);
        }
    }

    public void BoatGo()
    {
        Debug.Log("wq deubg Boat::BoatGo method executed...., this.inBoat=" + inBoat);

        if (!inBoat)
        {
            // Parenting to the seat makes the player follow the boat as it moves and turns, and
            // the first-person controller is turned off so it no longer drives the player while
            // seated.
            tPlayer.parent = pos;
            tPlayer.position = pos.position;
            fpc.enabled = false;
            tPlayer.GetChild(1).gameObject.SetActive(false);
            tPlayer.rotation = Quaternion.Euler(pos.eulerAngles);
            tPlayer.GetChild(0).GetChild(0).rotation = tPlayer.rotation;

            // UI button active/passive
            uiGO.GetChild(1).gameObject.SetActive(false);
            uiGO.GetChild(2).gameObject.SetActive(false);

            // Left and right button active
            left.SetActive(true);
            right.SetActive(true);

            // inBoat stays false during this 0.1 s delay; MovingBoat sets it, and CloseUI cancels
            // the call if the ride ends first.
            Invoke("MovingBoat", .1f);
        }
        else
        {
            CloseUI();
        }
    }

    private void CloseUI()
    {
        tPlayer.parent = null;
        fpc.enabled = true;

        // UI button active/passive
        uiGO.GetChild(1).gameObject.SetActive(true);
        uiGO.GetChild(2).gameObject.SetActive(true);
        tPlayer.GetChild(1).gameObject.SetActive(true);
        inventoryManager.ResetButtons();
        // Cancels any pending MovingBoat from boarding or a trigger exit, so it cannot set inBoat
        // again after the player has left.
        CancelInvoke("MovingBoat");
        inBoat = false;

        // Left and right button passive
        left.SetActive(false);
        right.SetActive(false);
    }

    public void MovingBoat()
    {
        Debug.Log("wq deubg Boat::MovingBoat method executed....");

        if (!inBoat)
        {
            inBoat = true;
        }
        if (!collDetacted)
        {
            // BoatAnimation is skipped while blocked; OnTriggerExit calls MovingBoat again one
            // second after the obstacle is left, so the animation resumes.
            inventoryManager.BoatAnimation();
        }
    }

    public void RightBoatDown()
    {
        rPressed = true;
    }

    public void RightBoatUp()
    {
        rPressed = false;
    }

    public void LeftBoatDown()
    {
        lPressed = true;
    }

    public void LeftBoatUp()
    {
        lPressed = false;
    }

    private void Update()
    {
        // GetKey is true on every frame the key is held, so CloseUI runs repeatedly, even when the
        // player is not riding.
        if (Input.GetKey(KeyCode.Escape))
        {
            CloseUI();
        }

        if (inBoat)
        {
            // Resyncs with the transform so that rotation applied from elsewhere, such as by
            // physics, is not overwritten by a stale copy.
            if (boatRotation != transform.rotation)
            {
                boatRotation = transform.rotation;
            }
            if (lPressed)
            {
                // Each turn is a fixed 0.7 degrees per frame, so the turn rate scales with frame
                // rate: at 60 fps that is 42 degrees per second. Left wins if both buttons are
                // held.
                boatRotation *= Quaternion.Euler(0.0f, -0.7f, 0.0f);
            }
            else if (rPressed)
            {
                boatRotation *= Quaternion.Euler(0.0f, 0.7f, 0.0f);
            }
            transform.rotation = boatRotation;
        }
    }

    private void LateUpdate()
    {
        if (inBoat)
        {
            if (!collDetacted)
            {
                // Moves the boat 3 units per second along its facing; at 0.02 s per frame that is
                // 0.06 units.
                _rigidbody.position += transform.forward * Time.deltaTime * 3;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Layer 9 objects act as obstacles: the boat stops and the inventory buttons are reset.
        if (other.transform.gameObject.layer == 9)
        {
            collDetacted = true;
            inventoryManager.ResetButtons();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        Debug.Log("wq deubg Boat::OnTriggerExit method executed...., other.name=" + other.gameObject.name);

        if (other.transform.gameObject.layer == 9)
        {
            collDetacted = false;
            Invoke("MovingBoat", 1.0f);
        }

        // The player leaving this trigger volume ends the ride.
        if (other.transform.tag == "Player")
        {
            CloseUI();
        }
    }
}
