/*
 * Scene tests for the pain diary. Each test builds its scenes in code, passes them to Game.Start
 * by name, drives frames and input through EngineHost, and then checks components, PlayerPrefs and
 * Game.Active. Together the tests follow a measurement from start to finish: taking a value on the
 * chart or with the mouse, picking the painful body part, then showing the stored entries as diary
 * blocks in a later run. Pain() is the setup most scenes share, and its presets let image checks
 * name a preset by index.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class DiaryTests
{
    /// <summary>
    /// Six distinct blank sprites, Preset0 to Preset5, shared by all tests so an expected image can
    /// be written as Presets[i].
    /// </summary>
    static readonly Sprite[] Presets = Enumerable.Range(0, 6).Select(i => LevelScene.Blank("Preset" + i)).ToArray();

    /// <summary>
    /// Adds a SceneLoaderAsync object and a PainManager whose painImagePresets field holds the six
    /// presets.
    /// </summary>
    static PainManager Pain()
    {
        new GameObject("SceneLoader").AddComponent<SceneLoaderAsync>();
        var pain = new GameObject("PainManager").AddComponent<PainManager>();
        EngineHost.SetField(pain, "painImagePresets", Presets);
        return pain;
    }

    static T Child<T>(GameObject parent, string name) where T : Component
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child.AddComponent<T>();
    }

    /// <summary>
    /// The chart's height scale of 4 and the dot's start y of -2 fit the first test's expected dot
    /// height: -2 + 0.4 × 4 = -0.4 once the last samples come from the 0.4 axis.
    /// </summary>
    static void ChartScene()
    {
        Pain();
        var chart = new GameObject("Chart").AddComponent<Chart>();
        chart.transform.localScale = new Vector3(2, 4, 1);
        chart.dot = new GameObject("Dot");
        chart.dot.AddComponent<SpriteRenderer>();
        chart.dot.transform.position = new Vector3(-0.99f, -2, -2);
        chart.painResultDisplay = Child<TextMeshProUGUI>(chart.gameObject, "Result");
        chart.countDownDisplay = Child<TextMeshProUGUI>(chart.gameObject, "CountDown");
        chart.startButton = Child<Button>(chart.gameObject, "Start").gameObject;
        chart.backToMenuBtn = Child<Button>(chart.gameObject, "Back");
        chart.saveAndBackToMenuBtn = Child<Button>(chart.gameObject, "Save");
        chart.saveAndBackToMenuBtn.gameObject.SetActive(false);
        new GameObject("Menu").AddComponent<MenuUI>();
    }

    [Fact]
    public void ThePainIsMeasuredOnTheChartAndSaved()
    {
        Game.Start(("PainMeasureNew", ChartScene), ("PainAreaScene", Game.Empty));
        var chart = Game.Find<Chart>();
        chart.StartMeasurering();
        EngineHost.Run(1);
        Assert.False(chart.backToMenuBtn.gameObject.activeSelf);
        Assert.Equal("Meting start in 3", chart.countDownDisplay.text);

        // Half the samples from a touch at a fifth of the screen, half from the axis at 0.4.
        EngineHost.Touch(new Vector2(0, 0.2f * Screen.height));
        EngineHost.Axis("Vertical", 0.4f);
        // Counts dot clones; the test expects one per sample, 100 in all.
        Func<int> samples = () => Object.FindObjectsOfType<SpriteRenderer>().Count(s => s.name == "Dot(Clone)");
        // Stops at 400 frames, so a measurement that never ends fails the checks below instead of
        // hanging; it ends early once the save button shows.
        for (int frame = 0; frame < 400 && !chart.saveAndBackToMenuBtn.gameObject.activeSelf; frame++)
        {
            EngineHost.Run(1);
            if (samples() == 50) EngineHost.Touch(null);
        }
        Assert.Equal(100, samples());
        Assert.Equal(new Color(0.4f, 0.6f, 0), chart.dot.GetComponent<SpriteRenderer>().color);
        Assert.Equal(-0.4f, chart.dot.transform.position.y, 3);
        // Level 3 matches the mean of the samples, (50 × 0.2 + 50 × 0.4) / 100 = 0.3, times ten.
        Assert.Equal("Pijn niveau: 3", chart.painResultDisplay.text);

        // Saving goes through the menu; five frames later the level is Pain0 and the area scene is
        // active.
        Game.Find<MenuUI>().SaveData();
        EngineHost.Run(5);
        Assert.Equal(3f, PlayerPrefs.GetFloat("Pain0"));
        Assert.Equal("PainAreaScene", Game.Active);
    }

    [Fact]
    public void ThePainIsMeasuredWithTheMouseHeight()
    {
        Game.Start(("PainMeasureNew", () =>
        {
            Pain();
            EngineHost.SetField(new GameObject("Meting").AddComponent<PijnMeting>(), "pointer", new GameObject("Pointer"));
        }), ("PainAreaScene", Game.Empty));
        var pointer = GameObject.Find("Pointer").transform;
        // The expected x values fit x = 7.5 × f − 3.5: f = 0.5 at half height gives 0.25, and f =
        // 0.935 at the top gives 3.5125. The stored value is f × 10 = 9.35, so the top of the
        // screen counts as 0.935, not 1.
        EngineHost.MouseAt(100, Screen.height / 2f);
        EngineHost.Run(1);
        Assert.Equal(0.25f, pointer.position.x, 3);
        EngineHost.MouseAt(100, Screen.height);
        EngineHost.KeyDown(KeyCode.Space);
        EngineHost.Run(5);
        Assert.Equal(7.5f * 0.935f - 3.5f, pointer.position.x, 3);
        Assert.Equal(9.35f, PlayerPrefs.GetFloat("Pain0"), 3);
        Assert.Equal("PainAreaScene", Game.Active);
    }

    /// <summary>
    /// The camera is tagged MainCamera so that Camera.main finds it. The arm, with its circle
    /// collider at (2, 1), is the only clickable part. The tilemap starts fully transparent, and
    /// both fades run at rate 5.
    /// </summary>
    static void AreaScene()
    {
        var cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        Pain();
        new GameObject("Question").AddComponent<Text>();
        var arm = new GameObject("Arm");
        arm.transform.position = new Vector3(2, 1, 0);
        arm.AddComponent<CircleCollider2D>();
        var pointer = new GameObject("Pointer");
        pointer.AddComponent<SpriteRenderer>();
        pointer.AddComponent<PointerFollower>();
        pointer.AddComponent<MeasureArea>().menuBackground = new GameObject("Background");
        var tilemap = new GameObject("Tilemap");
        tilemap.AddComponent<Tilemap>().color = new Color(1, 1, 1, 0);
        tilemap.AddComponent<Fade>().FadeRate = 5;
        var body = new GameObject("Body");
        body.AddComponent<SpriteRenderer>();
        body.AddComponent<Fade>().FadeRate = 5;
        body.GetComponent<Fade>().targetAlpha = 1;
    }

    [Fact]
    public void ClickingABodyPartStoresItWithAScreenshotAndMovesOn()
    {
        Game.Start(("PainAreaScene", AreaScene), ("MissionScreen", Game.Empty));
        Game.Find<PainManager>().StorePainValue(5);
        // A click at (-3, -3), away from the arm, must change nothing: the camera keeps size 5 and
        // no area is stored.
        Game.Click(new Vector3(-3, -3, 0));
        EngineHost.Run(5);
        Assert.Equal(5, Camera.main.orthographicSize);
        Assert.False(PlayerPrefs.HasKey("Area0"));

        Game.Click(new Vector3(2, 1, 0));
        Assert.False(GameObject.Find("Question") != null);
        Assert.Equal("Pijn locatie:\nArm", PlayerPrefs.GetString("Area0"));
        string file = Path.Combine(Application.persistentDataPath, "painImages", "bodyPain0.png");
        Assert.Equal(file, PlayerPrefs.GetString("AreaImage0").Replace('/', Path.DirectorySeparatorChar));
        var texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
        texture.LoadImage(File.ReadAllBytes(file));
        Assert.Equal((1280, 720), (texture.width, texture.height));

        bool zoomed = false;
        // Waits up to 500 frames for the scene to change. On the first frame the camera size is
        // exactly 0.11, the tilemap must be fading to alpha 1 and the body to 0; zoomed makes this
        // check run once.
        for (int frame = 0; frame < 500 && Game.Active == "PainAreaScene"; frame++)
        {
            EngineHost.Run(1);
            if (zoomed || Game.Active != "PainAreaScene" || Camera.main.orthographicSize != 0.11f) continue;
            zoomed = true;
            Assert.Equal((1f, 0f), (GameObject.Find("Tilemap").GetComponent<Fade>().targetAlpha, GameObject.Find("Body").GetComponent<Fade>().targetAlpha));
        }
        Assert.True(zoomed);
        Assert.Equal("MissionScreen", Game.Active);
    }

    static GameObject Block()
    {
        var block = EngineHost.MakeAsset(new GameObject("MetingGegevens"));
        block.AddComponent<Image>();
        block.AddComponent<MetingGegevensUI>();
        foreach (string name in new[] { "PainImage", "Panel", "PainLocation" }) Child<Image>(block, name);
        foreach (string name in new[] { "Date", "Time", "PainArea" }) Child<Text>(block, name);
        return EngineHost.MakeAsset(block);
    }

    [Fact]
    public void TheDiaryKeepsMeasurementsForALaterRunAndShowsThem()
    {
        Game.Start(("PainMeasureNew", () => Pain()));
        var pain = Game.Find<PainManager>();
        foreach (float value in new[] { 0.5f, 9.35f })
        {
            pain.StorePainValue(value);
            pain.StorePainArea("Pijn locatie:\nArm", new Texture2D(4, 3, TextureFormat.ARGB32, false));
        }
        // A value whose body part was never picked still loads.
        pain.StorePainValue(4);

        Game.Restart(("Metingen", () =>
        {
            Pain();
            EngineHost.SetField(new GameObject("Metingen").AddComponent<MetingenManager>(), "metingBlock", Block());
        }));
        pain = Game.Find<PainManager>();
        Assert.Equal(new[] { 0.5f, 9.35f, 4f }, pain.painValues);
        Assert.Equal(new[] { Presets[0], Presets[5], Presets[2] }, pain.painImages);
        Assert.Equal(4, pain.painLocation[1].width);
        GameObject[] blocks = Object.FindObjectsOfType<MetingGegevensUI>().Select(b => b.gameObject).ToArray();
        Assert.Equal(3, blocks.Length);
        // Finds a named part of the second block. GetComponentsInChildren skips inactive children,
        // so the block's direct children are added through the Transform enumerator to reach the
        // hidden parts as well.
        Func<string, GameObject> part = name => blocks[1].GetComponentsInChildren<Transform>().Concat(blocks[1].transform.Cast<Transform>()).First(t => t.name == name).gameObject;
        Assert.Equal(Presets[5], part("PainImage").GetComponent<Image>().sprite);
        Assert.Equal(4, part("PainLocation").GetComponent<Image>().sprite.texture.width);
        Assert.Equal("Date:\n" + DateTime.Now.ToShortDateString(), part("Date").GetComponent<Text>().text);
        Assert.EndsWith(DateTime.Now.Year.ToString(), part("Date").GetComponent<Text>().text);
        Assert.StartsWith("Time:\n", part("Time").GetComponent<Text>().text);
        Assert.Equal("Pijn locatie:\nArm", part("PainArea").GetComponent<Text>().text);

        string[] details = { "PainLocation", "PainArea", "Panel" }, rest = { "PainImage", "Date", "Time" };
        // Detail parts start hidden. Pointing at the block swaps them with the summary parts, and
        // leaving it swaps them back.
        Assert.All(details, name => Assert.False(part(name).activeSelf));
        EngineHost.Pointer(blocks[1]);
        Assert.All(details, name => Assert.True(part(name).activeSelf));
        Assert.All(rest, name => Assert.False(part(name).activeSelf));
        EngineHost.Pointer(null);
        Assert.All(details, name => Assert.False(part(name).activeSelf));
        Assert.All(rest, name => Assert.True(part(name).activeSelf));

        pain.DeleteAllData();
        // GetInt also gives 0 for a missing key, so this holds whether DeleteAllData removes
        // Measurements or sets it to 0.
        Assert.Equal(0, PlayerPrefs.GetInt("Measurements"));
    }

    [Fact]
    public void EachValueRangeGetsItsPresetImage()
    {
        Game.Start(("PainMeasureNew", () => Pain()));
        var pain = Game.Find<PainManager>();
        // Twelve values at the range edges give eleven images. Below 1 maps to preset 0, 1 up to
        // under 3 to preset 1, 3 to 2, 5 to 3 and 7 to 4; 9 to 10 maps to 5, and 10.01 gets no
        // image.
        foreach (float value in new[] { 0.99f, 1, 2.99f, 3, 4.99f, 5, 6.99f, 7, 8.99f, 9, 10, 10.01f }) pain.StorePainValue(value);
        Assert.Equal(new[] { 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5 }.Select(i => Presets[i]), pain.painImages);
    }
}
