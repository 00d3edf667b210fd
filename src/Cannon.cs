/*
 * Turret that once a second picks the nearest enemy within range, turns toward it and fires
 * physics projectiles while it has ammunition. The ammunition count is saved in ProtectedPrefs
 * under "Cannan" plus the string form of the cannon's position, so every cannon's save key depends
 * on where it stands. The count is saved on quit, on application pause, when the game menu pauses
 * and after a reload. ReloadGun fills the count from the shared stored Core value, and SetReloadUI
 * shows the count as a fill bar.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Cannon : MonoBehaviour {

    [Header("Use Bullets (default)")]
    public GameObject corePrefab;
    public Transform GunPosition;
    public Transform spawnCore;
    AudioSource gunSound;

    [Header("Unity Setup Fields")]
    public string enemyTag = "Enemy";
    public float turnSpeed = 10f;

    [Header("General")]
    public float range = 15f;

    /// <summary>
    /// shooting stays true for the whole firing coroutine, so Update starts only one at a time.
    /// </summary>
    bool shooting;

    int coresCount;
    Transform target;

    GameMenu gm;

    Inventory inventoryManager;

    /// <summary>
    /// isSaved makes the menu pause save the count only once per pause. Update clears it when play
    /// resumes.
    /// </summary>
    private bool isSaved;

    public Image progressUi;

    void Awake() {
        Debug.Log("elrorel debug Cannon::Awake method executed...");

        inventoryManager = (Inventory)GameObject.Find("GameController").GetComponent(typeof(Inventory));

        gm = GameObject.FindGameObjectWithTag("UI").GetComponent<GameMenu>();

        gunSound = GetComponent<AudioSource>();
    }

    void Start () {
        Debug.Log("elrorel debug Cannon::Start method executed...");

        shooting = false;
        isSaved = false;

        InvokeRepeating("UpdateTarget", 0f, 1f);

        if (ProtectedPrefs.GetInt("Cannan" + transform.position) > 0) {
            coresCount = ProtectedPrefs.GetInt("Cannan" + transform.position);
            SetReloadUI();
        }
        else {
            coresCount = 0;
            SetReloadUI();
        }
	}

    void OnApplicationQuit() {
        ProtectedPrefs.SetInt("Cannan" + transform.position, coresCount);
    }
    void OnApplicationPause(bool pauseStatus) {
        ProtectedPrefs.SetInt("Cannan" + transform.position, coresCount);
    }

    /// <summary>
    /// Finds the nearest enemy among all tagged ones first and only then checks the range. If the
    /// nearest one is out of range, the target is cleared.
    /// </summary>
    void UpdateTarget() {
        Debug.Log("elrorel debug Cannon::UpdateTarget method executed...");

        GameObject[] enemies = GameObject.FindGameObjectsWithTag(enemyTag);
        float shortestDistance = Mathf.Infinity;
        GameObject nearestEnemy = null;

        foreach (GameObject enemy in enemies) {
            float distanceToEnemy = Vector3.Distance(transform.position, enemy.transform.position);
            if (distanceToEnemy < shortestDistance) {
                shortestDistance = distanceToEnemy;
                nearestEnemy = enemy;
            }
        }

        if (nearestEnemy != null && shortestDistance <= range) {
            target = nearestEnemy.transform;
        }
        else {
            target = null;
        }
    }

    void Update () {

        if (!gm.pause && isSaved)
        {
            isSaved = false;
        }

        if (gm.pause && !isSaved)
        {
            ProtectedPrefs.SetInt("Cannan" + transform.position, coresCount);
            isSaved = true;
        }

        if (target != null && coresCount > 0) {
            LockOnTarget();

            if (shooting == false)
            {
                StartCoroutine(FireCannonAtPoint());
            }
        }
    }

    /// <summary>
    /// Fills the cannon up to 10 from Core. Example: with 4 loaded and Core at 3, 3 ≤ 6, so the
    /// count becomes 7, Core is deleted and item 51 leaves the inventory. With Core at 9, Core
    /// drops to 3 and the count becomes 10. At 10 or more, nothing happens.
    /// </summary>
    public void ReloadGun() {
        Debug.Log("elrorel debug Cannon::ReloadGun method executed...,this.coresCount=" + coresCount + ", ProtectedPrefs.GetInt(Core)=" + ProtectedPrefs.GetInt("Core"));

        if (coresCount < 10) {
            if (ProtectedPrefs.GetInt("Core") <= (10 - coresCount)) {

                coresCount += ProtectedPrefs.GetInt("Core");
                ProtectedPrefs.DeleteKey("Core");
                inventoryManager.RemoveItem(51);
                ProtectedPrefs.SetInt("Cannan" + transform.position, coresCount);
                SetReloadUI();
                inventoryManager.dHandlerUpdate();
            }
            else {
                ProtectedPrefs.SetInt("Core", ProtectedPrefs.GetInt("Core") - (10 - coresCount));
                coresCount += 10 - coresCount;
                ProtectedPrefs.SetInt("Cannan" + transform.position, coresCount);
                SetReloadUI();
                inventoryManager.dHandlerUpdate();
            }
        }
    }

    /// <summary>
    /// Moves part of the way toward the target each frame, scaled by deltaTime times turnSpeed.
    /// Only the yaw is kept, so the gun stays level.
    /// </summary>
    void LockOnTarget() {
        Vector3 dir = target.position - transform.position;
        Quaternion lookRotation = Quaternion.LookRotation(dir);
        Vector3 rotation = Quaternion.Lerp(GunPosition.rotation, lookRotation, Time.deltaTime * turnSpeed).eulerAngles;
        GunPosition.rotation = Quaternion.Euler(0, rotation.y, 0);
    }

    void OnDrawGizmosSelected() {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, range);
    }

    /// <summary>
    /// Waits 3 seconds, then fires only if a target still exists, then waits 5 seconds more. This
    /// gives at most one shot about every 8 seconds. If the target is lost, the flag clears after 3
    /// seconds with no shot.
    /// </summary>
    IEnumerator FireCannonAtPoint() {
        shooting = true;

        yield return new WaitForSeconds(3f);

        if (target != null) {
            gunSound.Play();

            Vector3 velocity = BallisticVelocity(target.position, 20);

            coresCount -= 1;
            SetReloadUI();
            GameObject core = Instantiate(corePrefab, spawnCore.position, Quaternion.identity);
            core.GetComponent<Rigidbody>().velocity = velocity;

            yield return new WaitForSeconds(5f);
        }

        shooting = false;

        yield break;
    }

    /// <summary>
    /// Tilts the horizontal direction up by the launch angle and corrects the distance for the
    /// height difference. The speed is then sqrt(distance × 0.8 × g / sin 2a). Example: a level
    /// target 10 m away at 20 degrees with g = 9.81 gives sqrt(78.48 / 0.643), about 11.05.
    /// </summary>
    Vector3 BallisticVelocity(Vector3 destination, float angle) {
        Vector3 dir = destination - transform.position;
        float height = dir.y;
        dir.y = 0;
        float dist = dir.magnitude;
        float a = angle * Mathf.Deg2Rad;
        dir.y = dist * Mathf.Tan(a);
        dist += height / Mathf.Tan(a);
        float velocity = Mathf.Sqrt(dist * 0.8f * Physics.gravity.magnitude / Mathf.Sin(2 * a));
        return velocity * dir.normalized;
    }

    void SetReloadUI() {
        Debug.Log("elrorel debug Cannon::SetReloadUI method executed..., this.coresCount=" + coresCount);
        // Maps counts 0 to 10 to fixed fill amounts. Any count outside that range shows an empty
        // bar.
        switch (coresCount)
        {
            case 0:
                progressUi.fillAmount = 0;
                break;
            case 1:
                progressUi.fillAmount = 0.12f;
                break;
            case 2:
                progressUi.fillAmount = 0.19f;
                break;
            case 3:
                progressUi.fillAmount = 0.25f;
                break;
             case 4:
                progressUi.fillAmount = 0.33f;
                break;
            case 5:
                progressUi.fillAmount = 0.4f;
                break;
            case 6:
                progressUi.fillAmount = 0.47f;
                break;
            case 7:
                progressUi.fillAmount = 0.54f;
                break;
            case 8:
                progressUi.fillAmount = 0.6f;
                break;
            case 9:
                progressUi.fillAmount = 0.67f;
                break;
             case 10:
                progressUi.fillAmount = 0.77f;
                break;
            default:
                progressUi.fillAmount = 0;
                break;
        }
    }
}
