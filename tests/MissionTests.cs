using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MissionTests
{
    static void MissionScreen()
    {
        var skins = new GameObject("SkinManager").AddComponent<SkinManager>();
        // There are two collectible skin sprites, plus one default sprite per turret name, in the
        // same order as TurretNames.
        skins.skins = new[] { LevelScene.Blank("Ruby"), LevelScene.Blank("Ice") };
        skins.defaultSkins = LevelScene.TurretNames.Select(LevelScene.Blank).ToArray();
        // The tag lets the gift test find the controller; the reward screen is its only child, so
        // tests reach it with Single.
        var controller = new GameObject("MissionController") { tag = "Mission Controller" };
        var rewards = controller.AddComponent<RewardSystem>();
        var screen = new GameObject("RewardScreen");
        screen.transform.SetParent(controller.transform);
        // The reward screen starts hidden, and the mission test expects it to appear only once the
        // level is over.
        screen.SetActive(false);
        EngineHost.SetField(controller.AddComponent<MissionController>(), "rewardScreen", screen);
        foreach (string part in new[] { "giftTop", "giftBottom", "skinReward" })
        {
            var child = new GameObject(part);
            child.AddComponent<Image>();
            child.transform.SetParent(screen.transform);
            // Each part gets an Image, sits under the reward screen, and is stored in the
            // RewardSystem public field of the same name through reflection.
            typeof(RewardSystem).GetField(part).SetValue(rewards, child);
        }
    }

    /// <summary>
    /// The mission screen comes first so it loads; all eight levels share one builder, so whichever
    /// level a mission picks can load.
    /// </summary>
    static (string, Action)[] Scenes() => new[] { ("MissionScreen", (Action)MissionScreen), ("NewMenuScene 1", () => new GameObject("Menu").AddComponent<MenuUI>()) }
        .Concat(Enumerable.Range(1, 8).Select(n => ("Level " + n, (Action)LevelScene.Build))).ToArray();

    [Fact]
    public void AMissionPlaysARandomLevelAndShowsTheRewardAtItsEnd()
    {
        Game.Start(Scenes());
        var controller = Game.Find<MissionController>();
        GameObject screen = controller.transform.Cast<Transform>().Single().gameObject;
        controller.StartMission();
        EngineHost.Run(1);
        // StartMission must load one of Level 1 to Level 8, and the controller must survive that
        // load.
        Assert.Matches("^Level [1-8]$", Game.Active);
        Assert.True(controller != null);
        EngineHost.Run(10);
        Assert.False(screen.activeSelf);
        // Pressing M is expected to end the level within three frames and reveal the reward
        // screen.
        EngineHost.KeyDown(KeyCode.M);
        EngineHost.Run(3);
        Assert.True(Game.Find<LevelManager>().GameIsOver);
        Assert.True(screen.activeSelf);
    }

    [Fact]
    public void TheGiftOpensOnUnscaledTimeAndItsSkinIsSaved()
    {
        Game.Start(Scenes());
        var rewards = Game.Find<RewardSystem>();
        GameObject.FindGameObjectWithTag("Mission Controller").transform.Cast<Transform>().Single().gameObject.SetActive(true);
        // With time scale 0, the gift can only move if it animates on unscaled time.
        Time.timeScale = 0;
        rewards.RollReward();
        string skin = rewards.skinReward.GetComponent<Image>().sprite.name;
        Assert.Contains(skin, new[] { "Ruby", "Ice" });
        EngineHost.Run(1);
        // After one frame the top half is at y 0.4 and the bottom half at -1; after 200 more
        // frames the top must lie between 59.2 and 60.4, and the bottom must be -top/0.4, e.g. a
        // top at 60 gives a bottom at -150.
        Assert.Equal((0.4f, -1f), (rewards.giftTop.transform.position.y, rewards.giftBottom.transform.position.y));
        EngineHost.Run(200);
        float top = rewards.giftTop.transform.position.y;
        Assert.InRange(top, 0.4f * 148, 0.4f * 151);
        Assert.Equal(-top / 0.4f, rewards.giftBottom.transform.position.y, 1);

        // Saving must put the rolled skin under exactly one turret's key, destroy the mission
        // controller and return to the menu.
        rewards.SaveReward();
        EngineHost.Run(1);
        Assert.Single(LevelScene.TurretNames, name => PlayerPrefs.GetString(name + "Skins") == skin);
        Assert.True(Object.FindObjectOfType<MissionController>() == null);
        Assert.Equal("NewMenuScene 1", Game.Active);

        // Quitting from the menu writes the skin, so the next start still has it.
        Game.Find<MenuUI>().Exit();
        // Restart keeps the data folder but rebuilds everything else, so the skin can only come
        // back from what was written before quitting.
        Game.Restart(Scenes());
        Assert.Single(LevelScene.TurretNames, name => PlayerPrefs.GetString(name + "Skins") == skin);
    }

    static void SkinsScene()
    {
        var skins = new GameObject("SkinManager").AddComponent<SkinManager>();
        skins.skins = new[] { LevelScene.Blank("Ruby"), LevelScene.Blank("Ice") };
        skins.defaultSkins = LevelScene.TurretNames.Select(LevelScene.Blank).ToArray();
        // The turret objects are made assets so they act as prefabs rather than scene objects.
        skins.turrets = LevelScene.TurretNames.Select(name => EngineHost.MakeAsset(new GameObject(name))).ToArray();
        var selection = new GameObject("Selection").AddComponent<SkinTurretSelection>();
        selection.turrets = LevelScene.TurretNames.Select(name => new GameObject(name)).ToArray();
        foreach (GameObject button in selection.turrets) button.AddComponent<Image>();
        // Content is where the selection screen lists skin entries; the test reads its children
        // after a turret is chosen.
        new GameObject("Content");
        selection.skinPrefab = new GameObject("Skin");
        selection.skinPrefab.AddComponent<Image>();
        foreach (string part in new[] { "Preview", "Name" })
            new GameObject(part).transform.SetParent(selection.skinPrefab.transform);
        // The prefab's first child, Preview, gets the Image and its last, Name, gets the Text;
        // each listed entry is a copy of this asset.
        selection.skinPrefab.transform.Cast<Transform>().First().gameObject.AddComponent<Image>();
        selection.skinPrefab.transform.Cast<Transform>().Last().gameObject.AddComponent<Text>();
        EngineHost.MakeAsset(selection.skinPrefab);
    }

    [Fact]
    public void ThePlayerChoosesATurretsSkinFromTheSavedOnes()
    {
        // Boot loads first so the skin prefs can be set before the Skins scene starts and reads
        // them.
        Game.Start(("Boot", Game.Empty), ("Skins", SkinsScene));
        PlayerPrefs.SetString("CurrentBasicGoldTurret", "Ruby");
        PlayerPrefs.SetString("BasicGoldTurretSkins", "Ruby,Ice");
        Game.Load("Skins");
        EngineHost.Run(1);
        var selection = Game.Find<SkinTurretSelection>();
        Image[] buttons = selection.turrets.Select(t => t.GetComponent<Image>()).ToArray();
        // A turret with no saved choice is expected to get its own name as the current skin; every
        // button starts grey at half alpha, showing its current skin.
        Assert.Equal("BasicTurret", PlayerPrefs.GetString("CurrentBasicTurret"));
        Assert.All(buttons, b => Assert.Equal(new Color(.5f, .5f, .5f, .5f), b.color));
        Assert.Equal(new[] { "BasicTurret", "Ruby", "BasicGemTurret" }, buttons.Select(b => b.sprite.name));

        selection.SelectTurret(selection.turrets[0]);
        EngineHost.Run(1);
        selection.SelectTurret(selection.turrets[1]);
        EngineHost.Run(1);
        // Only the last selected turret is shown in full white.
        Assert.Equal(new Color(.5f, .5f, .5f, .5f), buttons[0].color);
        Assert.Equal(new Color(1, 1, 1, 1), buttons[1].color);
        Transform[] entries = GameObject.Find("Content").transform.Cast<Transform>().ToArray();
        // The list begins with Default and then the saved skins in order; an entry's second Image
        // is the Preview, since the entry's own Image comes first.
        Assert.Equal(new[] { "Default", "Ruby", "Ice" }, entries.Select(e => e.gameObject.GetComponentInChildren<Text>().text));
        Assert.Equal(new[] { "BasicGoldTurret", "Ruby", "Ice" }, entries.Select(e => e.gameObject.GetComponentsInChildren<Image>()[1].sprite.name));

        // Picking an entry must save it as the current skin and update that turret's button at
        // once.
        selection.SelectSkin(entries[2].gameObject);
        Assert.Equal("Ice", PlayerPrefs.GetString("CurrentBasicGoldTurret"));
        Assert.Equal("Ice", buttons[1].sprite.name);
    }

    [Fact]
    public void SkinsAreFoundByExactNameAndGivenToARandomTurret()
    {
        Game.Start(("Skins", SkinsScene));
        var skins = Game.Find<SkinManager>();
        Assert.Equal("Ruby", skins.findSprite("Ruby", skins.skins).name);
        // A prefix of a skin name finds nothing; only the exact name matches.
        Assert.Null(skins.findSprite("Rub", skins.skins));
        skins.GiveRandomSkin();
        skins.GiveRandomSkin();
        string[] given = LevelScene.TurretNames.Where(name => PlayerPrefs.HasKey(name + "Skins"))
            .SelectMany(name => PlayerPrefs.GetString(name + "Skins").Split(',')).ToArray();
        // Two calls must leave two skins in total, spread over the turret keys, each one of the
        // two collectibles.
        Assert.Equal(2, given.Length);
        Assert.All(given, skin => Assert.Contains(skin, new[] { "Ruby", "Ice" }));
    }
}
