/*
 * Drives a dialogue panel for a Dialogue asset. StartDialogue stores the Dialogue, sets static
 * fields on an Android Java class to name this object and OnVideoCallBackOpenNotice, then calls
 * MyAdvertisementManager.showVideoAds. OnVideoCallBackOpenNotice opens the panel, queues localized
 * sentences starting from the saved Quest index, and shows the first one. Each later
 * DisplayNextSentence call types one more sentence until the queue empties or the count reaches
 * the saved NeedQuest value. currSentence is shared state: TypeSentence increments it, and
 * EndDialogue resets it to zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

[System.Serializable]
public class Dialogue
{
    public string name;
    public string[] sentences;
}

public class DialogueManager : MonoBehaviour
{
    public Text nameText;
    public Text dialogueText;
    public Animator animator;
    Queue<string> sentences;
    bool isActiveQuests;
    int currSentence;
    public Dialogue mydialogue;

    private void Start()
    {
        Debug.Log("elrorel debug DialogueManager::Start method executed..., ProtectedPrefs.GetInt(Quest)="+ProtectedPrefs.GetInt("Quest"));
        Text continueText = this.dialogueText.transform.parent.Find("ContinueButton/Text").GetComponent<Text>();
        // Only the "OK" part of the existing continue-button label is replaced, so any other text
        // in that label stays as it is.
        continueText.text = continueText.text.Replace("OK","好的");
        sentences = new Queue<string>();
        isActiveQuests = false;
        currSentence = 0;
        // With no saved Quest progress (0 or less), NeedQuest is set to 5, which
        // DisplayNextSentence uses as its stop count.
        if (ProtectedPrefs.GetInt("Quest") <= 0)
        {
            currSentence = 0;
            ProtectedPrefs.SetInt("NeedQuest", 5);
        }
    }

    public void StartDialogue(Dialogue dialogue)
    {
        mydialogue = dialogue;
        Debug.Log("lordetec--打开注意事项:" + this.gameObject.name);
        AndroidJavaClass jc = new AndroidJavaClass("org.roid.m4399.media.VideoLoader");
        jc.SetStatic<string>("rewardObject", this.gameObject.name);
        jc.SetStatic<string>("rewardFunction", "OnVideoCallBackOpenNotice");
        jc.SetStatic<string>("rewardId", "1");
        MyAdvertisementManager.showVideoAds();
        Debug.Log("elrorel debug DialogueManager::Start method executed..., this.isActiveQuests=" + this.isActiveQuests + ", dailogue.name="+dialogue.name);
    }

   public void DisplayNextSentence()
    {
        Debug.Log("elrorel debug DialogueManager::DisplayNextSentence method executed..., this.sentences.Count=" + this.sentences.Count + ", this.currSentence="+this.currSentence+", ProtectedPrefs.GetInt(NeedQuest)="+ ProtectedPrefs.GetInt("NeedQuest"));
        // Ends when no sentences remain or when currSentence equals NeedQuest. For example, with
        // Quest 0 and NeedQuest 5, five sentences are typed and the sixth call ends the dialogue.
        if (sentences.Count == 0 || currSentence == ProtectedPrefs.GetInt("NeedQuest"))
        {
            EndDialogue();
            return;
        }
        AudiosManager.instance.PlayingSound("Write");
        string sentence = sentences.Dequeue();
        // Cancels any sentence still being typed, so two coroutines never append to dialogueText
        // at once.
        StopAllCoroutines();
        StartCoroutine(TypeSentence(sentence));
    }

    IEnumerator TypeSentence (string sentence)
    {
        Debug.Log("elrorel debug DialogueManager::TypeSentence method executed..., sentence=" + sentence);
        // Runs before the first yield, so the count is already raised when StartCoroutine returns
        // to DisplayNextSentence.
        currSentence++;
        dialogueText.text = string.Empty;
        foreach (char letter in sentence.ToCharArray()) 
        {
            dialogueText.text += letter;
            // Yields one frame per character, so a 30-character sentence takes 30 frames to
            // appear.
            yield return null;
        }
    }

    public void EndDialogue()
    {
        Debug.Log("elrorel debug DialogueManager::EndDialogue method executed...");
        animator.SetBool("IsOpen", false);
        isActiveQuests = false;
        currSentence = 0;
    }

    void OnVideoCallBackOpenNotice(string id)
    {
        if (!isActiveQuests)
        {
            animator.SetBool("IsOpen", true);
            nameText.text = Localization.GetText(mydialogue.name);
            sentences.Clear();

            // Resumes from the saved Quest index. A saved value of 4 restarts from sentence 0.
            currSentence = ProtectedPrefs.GetInt("Quest");
            if (currSentence == 4)
                currSentence = 0;
            
            // Queues entries from currSentence up to index 23, so mydialogue.sentences needs at
            // least 24 entries.
            for (int i = currSentence; i < 24; i++)
                sentences.Enqueue(Localization.GetText(mydialogue.sentences[i]));
            
            DisplayNextSentence();
            // Set after the first sentence is shown, so the next callback closes the dialogue
            // instead of reopening it.
            isActiveQuests = true;
        }else {
            EndDialogue();
        }
    }
}
