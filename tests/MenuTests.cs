using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests
{
    static void Title()
    {
        var loader = new GameObject("SceneLoader").AddComponent<SceneLoaderAsync>();
        // PressAnyKey reaches its loader only through the sceneLoader field, set here by name, so
        // a key press on the title has a loader to start.
        EngineHost.SetField(new GameObject("Title").AddComponent<PressAnyKey>(), "sceneLoader", loader);
    }

    static void Menu()
    {
        // The routing test calls StorePainValue on this manager and then expects firstTime to read
        // False on later visits to this scene.
        var pain = new GameObject("PainManager");
        pain.AddComponent<PainManager>();
        pain.AddComponent<DDOL>();
        new GameObject("Menu").AddComponent<MenuUI>();
        new GameObject("Continue").AddComponent<ContinueScript>();
        // The panel's Fade is expected to have a targetAlpha of 1 once the menu has loaded from
        // the title.
        var panel = new GameObject("Panel");
        panel.AddComponent<Image>();
        panel.AddComponent<Fade>();
    }

    /// <summary>
    /// Title comes first so it is the scene that loads; the rest are registered so that loading
    /// them by name finds them.
    /// </summary>
    static void StartAtTitle() => Game.Start(("Title", Title), ("NewMenuScene 1", Menu), ("LoadingScene", Game.Empty),
        ("PainMeasureNew", Game.Empty), ("TutorialLevel", Game.Empty), ("Level 1", Game.Empty), ("PainAreaScene", Game.Empty));

    [Fact]
    public void TheTitleLeadsToTheMenuWhichLoadsScenesAndQuits()
    {
        StartAtTitle();
        // Space is held for one frame, then released; the loader's progress is sampled over the
        // next five frames, and its peak must reach 100 while the menu becomes the active scene.
        EngineHost.KeyDown(KeyCode.Space);
        EngineHost.Run(1);
        EngineHost.KeyUp(KeyCode.Space);
        var loader = Game.Find<SceneLoaderAsync>();
        var progress = new List<float>();
        for (int i = 0; i < 5; i++, EngineHost.Run(1)) progress.Add(loader.loadingProgress);
        Assert.Equal("NewMenuScene 1", Game.Active);
        Assert.Equal(100, progress.Max());
        Assert.Equal(1, Game.Find<Fade>().targetAlpha);

        // LoadScene goes straight to the named scene, which must be active within five frames.
        Game.Find<MenuUI>().LoadScene("PainAreaScene");
        EngineHost.Run(5);
        Assert.Equal("PainAreaScene", Game.Active);

        Game.Load("NewMenuScene 1");
        loader.LoadSceneWithLoadingScreen("PainAreaScene");
        var seen = new List<string>();
        for (int i = 0; i < 10; i++, EngineHost.Run(1)) seen.Add(Game.Active);
        // Distinct keeps the order of first appearance, so the scenes must show up as menu, then
        // loading screen, then target, with nothing else between them.
        Assert.Equal(new[] { "NewMenuScene 1", "LoadingScene", "PainAreaScene" }, seen.Distinct());

        Game.Load("NewMenuScene 1");
        Assert.False(EngineHost.QuitRequested);
        // Exit only raises the host's quit flag and leaves the scene loaded, so Continue can still
        // run afterward and lead to Level 1.
        Game.Find<MenuUI>().Exit();
        Assert.True(EngineHost.QuitRequested);
        Game.Find<ContinueScript>().Continue();
        EngineHost.Run(5);
        Assert.Equal("Level 1", Game.Active);
    }

    [Fact]
    public void TheFirstLevelIsTheMeasurementThenTheTutorialThenLevelOne()
    {
        StartAtTitle();
        var routes = new List<string>();
        // Three visits from the menu: the first goes to the measurement with firstTime True; once
        // a pain value is stored, the later visits go to the tutorial and then to Level 1.
        for (int i = 0; i < 3; i++)
        {
            Game.Load("NewMenuScene 1");
            EngineHost.Run(1);
            Game.Find<MenuUI>().LoadFirstLevel();
            EngineHost.Run(5);
            routes.Add(Game.Active + " " + Game.Find<PainManager>().firstTime);
            if (i == 0) Game.Find<PainManager>().StorePainValue(4);
        }
        Assert.Equal(new[] { "PainMeasureNew True", "TutorialLevel False", "Level 1 False" }, routes);
    }

    [Fact]
    public void TheSceneFadesInFromTheOverlay()
    {
        Game.Start(("Scene", () =>
        {
            new GameObject("SceneLoader").AddComponent<SceneLoaderAsync>();
            var overlay = new GameObject("Overlay");
            overlay.AddComponent<Image>().color = new Color(0, 0, 0, 1);
            overlay.AddComponent<FadeScene>();
        }));
        var image = GameObject.Find("Overlay").GetComponent<Image>();
        // After 60 frames the opaque overlay must be partway faded, and after 100 more its alpha
        // must be exactly 0.
        EngineHost.Run(60);
        Assert.InRange(image.color.a, 0.01f, 0.99f);
        EngineHost.Run(100);
        Assert.Equal(0, image.color.a);
    }

    static void Level()
    {
        LevelScene.Build();
        new GameObject("GameOver").AddComponent<GameOver>();
        // The in-game menu starts hidden; the Escape press in the HUD test expects it to be shown.
        var ingame = new GameObject("IngameMenu").AddComponent<IngameMenu>();
        ingame.menu = new GameObject("Menu");
        ingame.menu.SetActive(false);
    }

    [Fact]
    public void TheHudPausesSpeedsUpAndMovesBetweenLevels()
    {
        Game.Start(("NewMenuScene 1", Game.Empty), ("Level 1", Level), ("Level 2", Level));
        // The chosen skin is set before Level 1 loads, so the shop's second turret button must
        // show the Ruby sprite.
        PlayerPrefs.SetString("CurrentBasicGoldTurret", "Ruby");
        Game.Load("Level 1");
        var gui = Game.Find<InGameGUIScript>();
        Assert.Equal("Ruby", gui.shopPanel.GetComponent<TurretShopButton>().turrets[1].GetComponent<Image>().sprite.name);

        gui.PauseGame();
        EngineHost.Run(1);
        Assert.True(gui.pausedGameUI.activeSelf);
        Assert.False(gui.pauseBtn.activeSelf || gui.shopBtn.activeSelf);
        Assert.Equal(0, Time.timeScale);
        gui.ResumeGame();
        EngineHost.Run(1);
        Assert.False(gui.pausedGameUI.activeSelf);
        Assert.True(gui.pauseBtn.activeSelf && gui.shopBtn.activeSelf);
        Assert.Equal(1, Time.timeScale);

        var speeds = new List<string>();
        // The first three SpeedUp calls are expected to bring the speed back to its start; the
        // next three must read 2x, 3x, then 1x.
        for (int i = 0; i < 3; i++, EngineHost.Run(1)) gui.SpeedUp();
        for (int i = 0; i < 3; i++) { gui.SpeedUp(); EngineHost.Run(1); speeds.Add(gui.gameSpeedDisplay.text); }
        Assert.Equal(new[] { "2x", "3x", "1x" }, speeds);

        EngineHost.KeyDown(KeyCode.Escape);
        EngineHost.Run(1);
        Assert.True(GameObject.Find("Menu").activeSelf);

        gui.StartNextLevel();
        EngineHost.Run(1);
        Assert.Equal("Level 2", Game.Active);
        LevelManager level = Game.Find<LevelManager>();
        Game.Find<InGameGUIScript>().PlayAgain();
        EngineHost.Run(1);
        Assert.Equal("Level 2", Game.Active);
        // Unity's equality makes a destroyed object compare equal to null, so this checks that
        // PlayAgain reloaded the scene and replaced its LevelManager.
        Assert.True(level == null);
        level = Game.Find<LevelManager>();
        Game.Find<GameOver>().RestartLevel();
        EngineHost.Run(1);
        Assert.True(level == null && Game.Active == "Level 2");
        // From Level 2, StartNextLevel is expected to lead to the menu scene.
        Game.Find<InGameGUIScript>().StartNextLevel();
        EngineHost.Run(1);
        Assert.Equal("NewMenuScene 1", Game.Active);
        Game.Load("Level 1");
        Game.Find<InGameGUIScript>().QuitToMenu();
        EngineHost.Run(1);
        Assert.Equal("NewMenuScene 1", Game.Active);
    }

    static GameObject Music()
    {
        // Both scenes build a player and a kept object, yet only the first of each must remain
        // after the load.
        var player = new GameObject("MusicPlayer") { tag = "MusicPlayer" };
        player.AddComponent<AudioSource>();
        player.AddComponent<MusicPlayer>();
        new GameObject("Kept").AddComponent<DDOL>();
        return player;
    }

    [Fact]
    public void MusicAndKeptObjectsSurviveLoadsOnceAndTheSwitchMutes()
    {
        Game.Start(("Menu", () => Music()), ("Level", () =>
        {
            Music();
            var button = new GameObject("MusicSwitch");
            button.AddComponent<Image>();
            var music = button.AddComponent<MusicSwitch>();
            music.speakerOn = LevelScene.Blank("On");
            music.speakerOff = LevelScene.Blank("Off");
        }));
        var first = Game.Find<MusicPlayer>();
        var kept = Game.Find<DDOL>();
        // Mute is set on the surviving player before the load, so the Level's switch must show
        // Off; each toggle then flips both the sprite and the mute.
        first.GetComponent<AudioSource>().mute = true;
        Game.Load("Level");
        EngineHost.Run(1);
        Assert.Equal(new[] { first }, Object.FindObjectsOfType<MusicPlayer>());
        Assert.Equal(new[] { kept }, Object.FindObjectsOfType<DDOL>());

        var image = GameObject.Find("MusicSwitch").GetComponent<Image>();
        Assert.Equal("Off", image.sprite.name);
        Game.Find<MusicSwitch>().MusicSoundToggle();
        Assert.Equal(("On", false), (image.sprite.name, first.GetComponent<AudioSource>().mute));
        Game.Find<MusicSwitch>().MusicSoundToggle();
        Assert.Equal(("Off", true), (image.sprite.name, first.GetComponent<AudioSource>().mute));
    }
}
