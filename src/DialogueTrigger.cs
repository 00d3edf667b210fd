/*
 * Hands its serialized Dialogue to the scene's DialogueManager, found once in Awake, whenever
 * TriggerDialogue is called.
 */
using UnityEngine;

public class DialogueTrigger : MonoBehaviour
{
    public Dialogue dialogue;
    DialogueManager dm;

    private void Awake()
    {
        dm = FindObjectOfType<DialogueManager>();
    }

    public void TriggerDialogue()
    {
        dm.StartDialogue(dialogue);
    }
}
