/*
 * Steps through an array of tutorial dialogues. currentDialogueID indexes the array, and each
 * advance starts the next dialogue through DialogueManager. While unfinished, every frame queues
 * short timers when the dialogue closes, moves a pointer arrow for the current step and sentence
 * count, and reacts to changes in the OpenShop and PlaceTurret flags that other code sets. A
 * finishing timer advances one step. After the last step, a countdown freezes time and shows the
 * continue panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    [SerializeField] GameObject arrow = null;

    DialogueManager dialogueManager;
    [SerializeField] BuildManager buildManager;

    /// <summary>
    /// Starts at -1 so that the first NextDialogue opens index 0.
    /// </summary>
    [HideInInspector] public int currentDialogueID = -1;
    public Dialogue[] tutorialDialogues;
    [SerializeField] GameObject continuePanel;
    private float cooldown = 5f;
    public bool OpenShop { get; set; }
    public bool PlaceTurret { get; set; }
    [HideInInspector] public bool[] objectiveReached;

    private float cooldownCounter = 0;
    /// <summary>
    /// Hold last frame's OpenShop and PlaceTurret values; CheckEvents compares against them to
    /// detect a change.
    /// </summary>
    private bool openedShop = false;
    private bool placedTurret = false;
    private bool finishedTutorial = false;
    private bool clickedTurret = false;
    GameObject firstTurret;
    /// <summary>
    /// Latch that allows only one close timer until a timer finishes and clears it.
    /// </summary>
    bool addedTimer = false;
    Timer testTimer;

    /// <summary>
    /// Shared spot and angle used by every step that points at the dialogue box.
    /// </summary>
    Vector3 dialoguePos = new Vector3(14.3f, -5.81f, 0f);
    float dialogueRotation = 57.6f;


    private void Awake()
    {
        // Kept hidden until the tutorial has ended.
        continuePanel.SetActive(false);
    }

    void Start()
    {
        currentDialogueID = -1;
        dialogueManager = FindObjectOfType<DialogueManager>();

        OpenShop = false;
        PlaceTurret = false;
    }

    /// <summary>
    /// Pending delays; every timer that finishes advances exactly one dialogue.
    /// </summary>
    List<Timer> timers = new List<Timer>();

    void Update()
    {
        if (finishedTutorial)
        {
            // With endTimer at 5, the panel appears 5 seconds of scaled time after the last
            // dialogue. Once timeScale is 0, deltaTime is 0 and the counter stops.
            endTimerCounter += Time.deltaTime;
            if (endTimerCounter >= endTimer)
            {
                Time.timeScale = 0f;
                continuePanel.SetActive(true);
            }
        }
        else
        {
            // Both boxes closed and no queued sentences means the dialogue has been read, so the
            // next one follows after 0.5 seconds.
            if (!dialogueManager.animatorLeft.GetBool("IsOpen") && !dialogueManager.animatorRight.GetBool("IsOpen") && !addedTimer && timers.Count == 0 && dialogueManager.Sentences.Count == 0)
            {
                timers.Add(new Timer(.5f));
                addedTimer = true;
            }
            // The first time a building is selected, the tutorial advances once; clickedTurret
            // stops any repeat.
            if (!buildManager.NoBuildingSelected && !clickedTurret)
            {
                NextDialogue();
                clickedTurret = true;
            }

            // At step 5, once its sentences are used up and the selection is cleared, the next
            // sentence is requested on each frame these conditions hold.
            if (currentDialogueID == 5 && dialogueManager.Sentences.Count == 0 && buildManager.NoBuildingSelected)
            {
                dialogueManager.DisplayNextSentence();
            }

            UpdateTimers();

            PositionArrow();

            CheckEvents();

            // Copied after CheckEvents, so a change is seen for exactly one frame; copying first
            // would hide every change.
            placedTurret = PlaceTurret;
            openedShop = OpenShop;

        }
    }

    void PositionArrow()
    {
        // Placement depends on both the step and how many sentences remain. Any other combination
        // parks the arrow at (100, 100).
        switch (currentDialogueID)
        {
            case 1:
                if (dialogueManager.Sentences.Count == 0)
                {
                    arrow.transform.position = new Vector3(-13.6f, -5.6f, 0);
                    arrow.transform.rotation = Quaternion.Euler(0, 0, -121);
                }

                break;
            case 2:
                if (dialogueManager.Sentences.Count == 0)
                {
                    arrow.transform.position = new Vector3(12f, 6.6f, 0);
                    arrow.transform.rotation = Quaternion.Euler(0, 0, -239);
                }
                else if (dialogueManager.Sentences.Count == 1)
                {
                    PointAtDialogueBox();
                }
                else
                    arrow.transform.position = new Vector3(100, 100, 0);
                break;
            case 3:
                if (dialogueManager.Sentences.Count == 0)
                {
                    arrow.transform.position = new Vector3(-7.28f, -4.44f, 0);
                    arrow.transform.rotation = Quaternion.Euler(0, 0, -90);
                }
                else if (dialogueManager.Sentences.Count == 1)
                {
                    PointAtDialogueBox();
                }
                else
                    arrow.transform.position = new Vector3(100, 100, 0);
                break;
            case 5:
                if (dialogueManager.Sentences.Count == 1)
                {
                    PointAtDialogueBox();
                }
                else
                    arrow.transform.position = new Vector3(100, 100, 0);
                break;
            case 6:
                if (dialogueManager.Sentences.Count == 1)
                {
                    // Requires an object tagged "Turret" to exist; otherwise firstTurret is null
                    // and the next line throws.
                    firstTurret = GameObject.FindGameObjectWithTag("Turret");
                    arrow.transform.position = firstTurret.transform.position + new Vector3(-3, 0, 0);
                    arrow.transform.rotation = Quaternion.Euler(0, 0, 0);
                }
                else if (dialogueManager.Sentences.Count == 0)
                {
                    arrow.transform.position = new Vector3(5.19f, -3.9f, 0);
                    arrow.transform.rotation = Quaternion.Euler(0, 0, -90);
                }
                else
                    arrow.transform.position = new Vector3(100, 100, 0);
                break;

            case 7:
                if (dialogueManager.Sentences.Count == 1)
                {
                    arrow.transform.position = new Vector3(-15, 3.5f, 0);
                    arrow.transform.rotation = Quaternion.Euler(0, 0, -180);
                }
                else
                    arrow.transform.position = new Vector3(100, 100, 0);
                break;
            default:
                arrow.transform.position = new Vector3(100, 100, 0);
                break;
        }
    }

    void PointAtDialogueBox()
    {
        arrow.transform.position = dialoguePos;
        arrow.transform.rotation = Quaternion.Euler(0, 0, dialogueRotation);
    }

    /// <summary>
    /// Step 1 needs the shop opened, step 3 needs a turret placed, and step 5 (after its sentences)
    /// needs no building selected. Every other step may continue.
    /// </summary>
    public bool CanContinue()
    {
        bool canContinue = true;

        if (currentDialogueID == 1)
        {
            if (!OpenShop)
                canContinue = false;
        }
        else if (currentDialogueID == 3)
        {
            if (!PlaceTurret)
                canContinue = false;
        }
        else if (currentDialogueID == 5 && dialogueManager.Sentences.Count == 0)
        {
            if (!buildManager.NoBuildingSelected)
                canContinue = false;
        }

        return canContinue;
    }

    void CheckEvents()
    {
        // A toggle of OpenShop in either direction queues a 1 second timer, which then advances
        // the dialogue.
        if (OpenShop != openedShop)
            timers.Add(new Timer(1.0f));
        if (PlaceTurret != placedTurret)
        {
            dialogueManager.DisplayNextSentence();
        }
    }

    float endTimer = 5f;
    float endTimerCounter = 0;

    void UpdateTimers()
    {
        // Iterates backwards so that removing a finished timer does not skip the next one.
        for (int i = timers.Count - 1; i >= 0; i--)
        {
            timers[i].Update();
            if (timers[i].Finished)
            {
                timers.Remove(timers[i]);
                // Clears the latch so that a new close timer can be queued.
                addedTimer = false;
                NextDialogue();
            }
        }
    }

    public void NextDialogue()
    {
        currentDialogueID++;
        // With 8 dialogues, the ninth call makes the ID 8, which is not below the length, so the
        // tutorial is marked finished and nothing more is started.
        if (currentDialogueID >= tutorialDialogues.Length)
        {
            finishedTutorial = true;
        }
        else
        {
            Dialogue nextDialogue = tutorialDialogues[currentDialogueID];
            dialogueManager.StartDialogue(nextDialogue, nextDialogue.UseLeftDialogueBox);
        }
    }
}
