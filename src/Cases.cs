/*
 * Runs a case opening. After a rewarded video finishes, CasesRandom fills rollPanel with 50 random
 * item prefabs and sets a negative rollSpeed, which Update eases toward zero. While the cases
 * panel is shown, Update casts a ray upward from lineChecker. When the speed reaches zero with an
 * item under the ray, that item's amount is added to ProtectedPrefs, a first-time item is also
 * added to the inventory, and the item is shown on the drop panel. CloseCases, invoked two seconds
 * later, restores the buttons and destroys the strip and the shown item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class Cases : MonoBehaviour
{
    /// <summary>
    /// Public and static, so any script can read it; it is negative while rolling and eased to zero
    /// by Update.
    /// </summary>
    public static float rollSpeed;
    public GameObject casesPanel;
    public GameObject buttonsPanel;
    public GameObject dropPanel;

    [Header("CASE ROLL PANEL VALUES:")]
    public GameObject rollPanel;
    public GameObject lineChecker;
    public AudioClip roll;
    public AudioClip drop;

    /// <summary>
    /// Units per second by which rollSpeed approaches zero.
    /// </summary>
    float rollPower;
    int itemIndex;
    RaycastHit2D checkSprite;

    public GameObject[] casesUI;

    private bool soundCheck;
    private AudioSource aSource;
    /// <summary>
    /// Only ever set to empty here, so a hit on any named collider re-arms the roll sound.
    /// </summary>
    private string indexCheck;
    private Inventory inventoryManager;

    void Awake()
    {
        Debug.Log("wq debug Cases::Awake method executed...");

        aSource = GetComponent<AudioSource>();
        inventoryManager = (Inventory)GameObject.Find("GameController").GetComponent(typeof(Inventory));
    }

    // Use this for initialization
    void Start()
    {
        soundCheck = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (casesPanel.activeSelf)
        {
            // Starting from CasesRandom's -500 with rollPower 30, rollSpeed reaches zero after
            // about 500 / 30 ≈ 16.7 seconds.
            rollSpeed = Mathf.MoveTowards(rollSpeed, 0, rollPower * Time.deltaTime);
            checkSprite = Physics2D.Raycast(lineChecker.transform.position, Vector2.up);
            if (checkSprite.collider != null)
            {
                // A reward is granted only when the strip has stopped and no drop is on show.
                if (rollSpeed == 0 && !dropPanel.activeSelf)
                {
                    string tag = checkSprite.transform.GetComponent<CaseItem>().prefsTag;
                    int count = checkSprite.transform.GetComponent<CaseItem>().count;
                    int id = checkSprite.transform.GetComponent<CaseItem>().id;

                    // An existing positive count is increased, e.g. 7 plus 5 gives 12; otherwise
                    // the count is set and the item is added to the inventory as new.
                    if (ProtectedPrefs.GetInt(tag) > 0)
                    {
                        ProtectedPrefs.SetInt(tag, ProtectedPrefs.GetInt(tag) + count);
                    }
                    else
                    {
                        ProtectedPrefs.SetInt(tag, count);
                        inventoryManager.AddNewItemInInventory(id, count);
                    }

                    aSource.PlayOneShot(drop);
                    // Moving the winner under dropPanel takes it out of rollPanel, so CloseCases
                    // destroys it separately as dropPanel's first child.
                    checkSprite.transform.SetParent(dropPanel.transform);
                    checkSprite.transform.localPosition = Vector2.zero;
                    checkSprite.transform.localScale = new Vector2(2.0f, 2.0f);
                    casesPanel.SetActive(false);
                    dropPanel.SetActive(true);
                    Invoke("CloseCases", 2.0f);
                }

                if (indexCheck != checkSprite.collider.name)
                    soundCheck = false;
            }
            else
            {
                if (rollSpeed == 0)
                {
                    // If the strip stops with no item under the ray, rollSpeed restarts just above
                    // -10, e.g. -10 + 30 × 0.02 = -9.4, and eases to zero again.
                    rollSpeed = Mathf.MoveTowards(-10, 3, rollPower * Time.deltaTime);
                }
                else
                {
                    // The roll sound plays once for each stretch with no item under the ray and is
                    // re-armed by the next hit.
                    if (!soundCheck)
                    {
                        aSource.PlayOneShot(roll);
                        indexCheck = string.Empty;
                        soundCheck = true;
                    }
                }
            }
        }
    }

    private void CloseCases()
    {
        Debug.Log("wq debug Cases::CloseCases method executed...");

        dropPanel.SetActive(false);
        buttonsPanel.SetActive(true);

        // Destroy is deferred to the end of the frame, so childCount and the child indices stay
        // valid during the loop.
        for (int i = 0; i < rollPanel.transform.childCount; i++)
        {
            Destroy(rollPanel.transform.GetChild(i).gameObject);
        }
        Destroy(dropPanel.transform.GetChild(0).gameObject);
    }

    public void OpenCase()
    {
        Debug.Log("wq debug Cases::OpenCase method executed...");

        StartCoroutine(ShowAdWhenReady());
    }

    void CasesRandom()
    {
        Debug.Log("wq debug Cases::CasesRandom method executed...");
        rollSpeed = -500;
        rollPower = 30;
        soundCheck = false;
        // Resets the strip to its start position before the new items are added.
        rollPanel.transform.localPosition = new Vector2(4431.0f, 0.0f);

        for (int i = 0; i < 50; i++)
        {
            // val runs from 0 to 999, and integer Random.Range excludes its maximum: 0–500 picks
            // index 0 or 1, 721–830 index 3 or 4, 831–950 index 6 to 8, 951–990 index 10, and
            // 991–999 index 12. Values 501–720 match no branch and keep the previous itemIndex.
            int val = UnityEngine.Random.Range(0, 1000);

            if (val <= 500)
            {
                itemIndex = UnityEngine.Random.Range(0, 2);
            }
            else if (val > 720 && val <= 830)
            {
                itemIndex = UnityEngine.Random.Range(3, 5);
            }
            else if (val > 830 && val <= 950)
            {
                itemIndex = UnityEngine.Random.Range(6, 9);
            }
            else if (val > 950 && val <= 990)
            {
                itemIndex = UnityEngine.Random.Range(10, 11);
            }
            else if (val > 990)
            {
                itemIndex = 12;
            }

            // casesUI needs at least 13 entries for index 12 to exist.
            GameObject m_obj = Instantiate(casesUI[itemIndex], new Vector2(0, 0), Quaternion.identity);
            m_obj.transform.SetParent(rollPanel.transform);
            m_obj.transform.localScale = new Vector2(1.0f, 1.0f);
        }
    }

    private IEnumerator ShowAdWhenReady()
    {
        Debug.Log("wq debug Cases::ShowAdWhenReady method executed...");

        // Polls once per frame until the rewarded placement is ready.
        while (!Advertisement.IsReady("rewardedVideo"))
        {
            yield return null;
        }

        ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };

        // A near-zero time scale slows deltaTime-driven updates almost to a stop while the ad
        // plays; HandleShowResult sets it back to 1 for each result.
        Time.timeScale = 0.0001f;
        Advertisement.Show("rewardedVideo", options);
    }

    void HandleShowResult(ShowResult result)
    {
        Debug.Log("wq debug Cases::HandleShowResult method executed..., result=" + result);

        switch (result)
        {
            // Only a finished ad opens the roll; skipped or failed ads just restore time.
            case ShowResult.Finished:
                Time.timeScale = 1;

                casesPanel.SetActive(true);
                buttonsPanel.SetActive(false);
                CasesRandom();
                break;
            case ShowResult.Skipped:
                Time.timeScale = 1;

                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Time.timeScale = 1;

                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
