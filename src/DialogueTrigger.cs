/*
 * TriggerDialogue passes this component's Dialogue and side flag to the first DialogueManager
 * found.
 */
using UnityEngine;

public class DialogueTrigger : MonoBehaviour
{
    public bool UseLeftDialogueBox = false;
    public Dialogue Dialogue;
    
    public void TriggerDialogue()
    {
        FindObjectOfType<DialogueManager>().StartDialogue(Dialogue, UseLeftDialogueBox);
    }

}
