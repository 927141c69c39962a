/*
 * Shows a dialogue in the left or right box: StartDialogue opens the box, queues the sentences,
 * types the first and sets game speed to 0. Each DisplayNextSentence call types the next sentence.
 * With none left, the box closes and speed returns to 1 only if the tutorial allows continuing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogueManager : MonoBehaviour
{
    public Text DialogueTextLeft;
    public Animator animatorLeft;
    public Text DialogueTextRight;
    public Animator animatorRight;

    private Text NameText;
    private Text DialogueText;
    private Animator animator;
    private LevelManager levelManager;
    private TutorialManager tutorial;

    public Queue<string> Sentences;

    void Awake()
    {
        tutorial = FindObjectOfType<TutorialManager>();
        levelManager = FindObjectOfType<LevelManager>();
        Sentences = new Queue<string>();
    }

    public void StartDialogue(Dialogue dialogue, bool useLeftDialogueBox)
    {
        if (useLeftDialogueBox) { DialogueText = DialogueTextLeft; animator = animatorLeft; } 
        else { DialogueText = DialogueTextRight; animator = animatorRight; }

        animator.SetBool("IsOpen", true);
        Sentences.Clear();

        foreach (string sentence in dialogue.Sentences)
        {
            Sentences.Enqueue(sentence);
        }
        DisplayNextSentence();

        levelManager.SetGameTimeSpeed(0);
    }
    public void DisplayNextSentence()
    {
        // With no sentences left and CanContinue false, the box stays open and the game stays at
        // speed 0.
        if (Sentences.Count == 0)
        {
            if (tutorial.CanContinue()) EndDialogue();
            return;
        }

        string sentence = Sentences.Dequeue();
        // Stops any sentence still being typed, so two coroutines never write into the same text.
        StopAllCoroutines();
        StartCoroutine(TypeSentence(sentence));
    }

    IEnumerator TypeSentence(string sentence)
    {
        DialogueText.text = "";
        foreach (char letter in sentence.ToCharArray())
        {
            // Waits one frame before each space, so the text appears one word per frame.
            if (letter == " ".ToCharArray()[0])
                yield return null;

            DialogueText.text += letter;
        }
    }

    void EndDialogue()
    {
        levelManager.SetGameTimeSpeed(1);
        animator.SetBool("IsOpen", false);
    }
}
