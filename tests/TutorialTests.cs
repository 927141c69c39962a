/*
 * Plays through the tutorial level with a scene built in code, checking each dialogue step and the
 * gates that hold it open. TutorialScene adds a level plus the dialogue, arrow, continue panel,
 * trigger and help objects. It fills private or named fields by reflection and sets eight
 * dialogues, where the index is the tutorial's dialogue ID. Start registers that scene and an
 * empty "Level 1", so that continuing can be checked by the active scene's name. Tests advance the
 * dialogue with Next and step frames with RunUntil.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests
{
    /// <summary>
    /// This field is static so that the scene builder, which runs inside Game.Start, can hand the
    /// panel to the test methods.
    /// </summary>
    static GameObject continuePanel;

    static Dialogue Say(bool left, params string[] sentences) => new Dialogue { UseLeftDialogueBox = left, Sentences = sentences };

    static void TutorialScene()
    {
        LevelScene.Build();
        new GameObject("SceneLoader").AddComponent<SceneLoaderAsync>();
        // Dialogues that a shop or building event cuts short share the box of the one that follows.
        var dialogues = new GameObject("DialogueManager").AddComponent<DialogueManager>();
        foreach (string side in new[] { "Left", "Right" })
        {
            var box = new GameObject(side + "Box");
            // The manager exposes one Text and one Animator field per side, named with the suffix
            // Left or Right, so both boxes are wired in a single loop.
            typeof(DialogueManager).GetField("DialogueText" + side).SetValue(dialogues, box.AddComponent<Text>());
            typeof(DialogueManager).GetField("animator" + side).SetValue(dialogues, box.AddComponent<Animator>());
        }
        var arrow = new GameObject("Arrow");
        arrow.AddComponent<SpriteRenderer>();
        arrow.AddComponent<Arrow>();
        continuePanel = new GameObject("ContinuePanel");
        continuePanel.AddComponent<ContinueScript>();
        var tutorial = new GameObject("TutorialManager").AddComponent<TutorialManager>();
        EngineHost.SetField(tutorial, "arrow", arrow);
        EngineHost.SetField(tutorial, "continuePanel", continuePanel);
        EngineHost.SetField(tutorial, "buildManager", GameObject.Find("BuildManager").GetComponent<BuildManager>());
        tutorial.tutorialDialogues = new[]
        {
            Say(true, "Welkom bij de verdediging", "Monsters lopen over het pad"),
            Say(false, "Open de winkel"),
            Say(false, "Dit is de winkel", "Kies een kanon"),
            Say(false, "Zet het kanon op een tegel"),
            Say(true, "Goed gedaan"),
            Say(false, "Klik met rechts", "om te stoppen met bouwen"),
            Say(true, "Klik op je kanon", "om het te upgraden"),
            Say(false, "Succes!"),
        };
        var trigger = new GameObject("Trigger").AddComponent<DialogueTrigger>();
        trigger.Dialogue = Say(true, "Hallo daar");
        var help = new GameObject("Help");
        help.AddComponent<Animator>();
        help.AddComponent<Tutorial>();
    }

    static TutorialManager Manager => Game.Find<TutorialManager>();
    static DialogueManager Dialogues => Game.Find<DialogueManager>();
    /// <summary>
    /// A dialogue counts as showing when either side's animator has IsOpen set.
    /// </summary>
    static bool Open => Dialogues.animatorLeft.GetBool("IsOpen") || Dialogues.animatorRight.GetBool("IsOpen");
    static Transform Arrow => GameObject.Find("Arrow").transform;

    static void RunUntil(Func<bool> condition)
    {
        // The loop is capped at 2000 frames and the condition is then asserted, so a step that
        // never arrives fails instead of hanging.
        for (int frame = 0; frame < 2000 && !condition(); frame++) EngineHost.Run(1);
        Assert.True(condition());
    }

    static void Next()
    {
        Dialogues.DisplayNextSentence();
        // One frame is run after each sentence so that the manager can react before the next
        // check.
        EngineHost.Run(1);
    }

    static void Start() => Game.Start(("TutorialLevel", TutorialScene), ("Level 1", () => { }));

    [Fact]
    public void TheTutorialWalksFromItsFirstDialogueToTheContinuePanel()
    {
        Start();
        Assert.False(continuePanel.activeSelf);
        Assert.Equal(150, Game.Find<ScoreManager>().Gold);
        RunUntil(() => Open);
        // The game is paused while a dialogue is open: Time.timeScale is 0 and the dialogue ID is
        // 0.
        Assert.Equal((0, 0f), (Manager.currentDialogueID, Time.timeScale));
        Assert.Equal("Welkom", Dialogues.DialogueTextLeft.text);
        EngineHost.Run(1);
        // The text is typed one word per frame: "Welkom" first, then "Welkom bij".
        Assert.Equal("Welkom bij", Dialogues.DialogueTextLeft.text);
        Assert.Equal(new Vector3(100, 100, 0), Arrow.position);
        float alpha = Arrow.GetComponent<SpriteRenderer>().color.a;
        EngineHost.Run(10);
        Assert.NotEqual(alpha, Arrow.GetComponent<SpriteRenderer>().color.a);
        // The arrow's alpha changes over 10 frames and stays between 0.5 and 1.
        Assert.InRange(Arrow.GetComponent<SpriteRenderer>().color.a, 0.5f, 1f);
        Next();
        Next();
        // Dialogue 0 has two sentences, so the second Next closes it and restores timeScale to 1.
        Assert.Equal((false, 1f), (Open, Time.timeScale));

        RunUntil(() => Open);
        Next();
        Assert.Equal(new Vector3(-13.6f, -5.6f, 0), Arrow.position);
        Assert.Equal(239, Arrow.rotation.eulerAngles.z, 2);
        Game.OpenShop();
        EngineHost.Run(1);
        // Opening the shop moves the tutorial from dialogue 1 to 2, and selecting a building then
        // moves it to 3.
        Assert.Equal(2, Manager.currentDialogueID);
        Next();
        Game.Find<BuildManager>().SelectBuilding(0);
        EngineHost.Run(1);
        Assert.Equal(3, Manager.currentDialogueID);
        Next();
        GameObject turret = Game.Place(0, 1);
        // Placing the turret closes dialogue 3.
        RunUntil(() => !Open);

        RunUntil(() => Open && Manager.currentDialogueID == 4);
        Next();
        RunUntil(() => Open && Manager.currentDialogueID == 5);
        Next();
        EngineHost.Click(1);
        EngineHost.Run(2);
        RunUntil(() => Open && Manager.currentDialogueID == 6);
        // For dialogue 6 the arrow is placed 3 units left of the turret.
        Assert.Equal(turret.transform.position.x - 3, Arrow.position.x, 3);
        Next();
        Next();
        RunUntil(() => Open && Manager.currentDialogueID == 7);
        Next();
        Assert.False(Open);

        int frames = 0;
        for (; frames < 1000 && !continuePanel.activeSelf; frames++) EngineHost.Run(1);
        // The continue panel appears between 270 and 280 frames after the last dialogue closes,
        // with the game paused again.
        Assert.InRange(frames, 270, 280);
        Assert.Equal(0, Time.timeScale);
        Game.Find<ContinueScript>().Continue();
        EngineHost.Run(5);
        Assert.Equal("Level 1", Game.Active);
    }

    [Fact]
    public void TheShopTurretAndDeselectGatesHoldUntilMet()
    {
        Start();
        var manager = Manager;
        manager.currentDialogueID = 0;
        manager.NextDialogue();
        // The three Next calls exhaust dialogue 1, but it stays open and paused at ID 1 because
        // the shop has not been opened yet.
        for (int i = 0; i < 3; i++) Next();
        EngineHost.Run(50);
        Assert.Equal((1, true, 0f), (manager.currentDialogueID, Open, Time.timeScale));
        Game.OpenShop();
        Game.Find<BuildManager>().SelectBuilding(0);
        EngineHost.Run(1);

        Assert.Equal(3, manager.currentDialogueID);
        for (int i = 0; i < 3; i++) Next();
        EngineHost.Run(50);
        Assert.True(Open);
        // Dialogue 3 stays open after its sentences until a turret is placed, and the placement
        // itself closes it.
        Assert.NotNull(Game.Place(0, 1));
        Assert.False(Open);

        manager.currentDialogueID = 4;
        manager.NextDialogue();
        for (int i = 0; i < 3; i++) Next();
        EngineHost.Run(50);
        Assert.Equal((5, true), (manager.currentDialogueID, Open));
        // A right click is the action that closes dialogue 5.
        EngineHost.Click(1);
        EngineHost.Run(1);
        Assert.False(Open);

        Game.Find<DialogueTrigger>().TriggerDialogue();
        // The trigger's dialogue is expected in the right-hand box only, with the first word
        // "Hallo" typed at once.
        Assert.Equal((false, true), (Dialogues.animatorLeft.GetBool("IsOpen"), Dialogues.animatorRight.GetBool("IsOpen")));
        Assert.Equal("Hallo", Dialogues.DialogueTextRight.text);
        Game.Find<Tutorial>().DisplayTutorial();
        Assert.True(Game.Find<Tutorial>().gameObject.GetComponent<Animator>().GetBool("displayTutorial"));
    }
}
