using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts scenes on the engine stand-in and plays the level as a player would.</summary>
static class Game
{
    public static readonly Action Empty = () => { };
    static string folder;

    /// <summary>Resets the stand-in onto a new data folder and adds the scenes, the first of which loads.</summary>
    public static void Start(params (string name, Action build)[] scenes)
    {
        folder = Path.Combine(Path.GetTempPath(), "paindiary-tests", Guid.NewGuid().ToString());
        Restart(scenes);
    }

    /// <summary>A later run of the game: the same data folder, everything else anew.</summary>
    public static void Restart(params (string name, Action build)[] scenes)
    {
        EngineHost.Reset(folder);
        EngineHost.Seed(1);
        foreach (var scene in scenes) EngineHost.AddScene(scene.name, scene.build);
        SceneManager.LoadScene(scenes[0].name);
        EngineHost.Run(1);
    }

    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        EngineHost.Run(1);
    }

    public static string Active => SceneManager.GetActiveScene().name;

    public static void Level() => Start(("Level 1", LevelScene.Build));

    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    public static Transform Tile(int index) => Find<TurretTiles>().turretTiles[index];

    public static void PointAt(Vector3 world)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(world);
        EngineHost.MouseAt(screen.x, screen.y);
    }

    /// <summary>The shop button, then the building's icon.</summary>
    public static void OpenShop()
    {
        Find<InGameGUIScript>().shopPanel.GetComponent<TurretShopButton>().ToggleDisplayShop();
        Find<BuildManager>().SwitchBuildMode();
    }

    /// <summary>Points at the tile and clicks with the building selected; returns what stands there.</summary>
    public static GameObject Place(int building, int tile)
    {
        if (!Find<BuildManager>().buildMode) OpenShop();
        Find<BuildManager>().SelectBuilding(building);
        PointAt(Tile(tile).position);
        EngineHost.Run(2);
        Click(Tile(tile).position);
        EngineHost.Run(1);
        return TurretAt(Tile(tile).position);
    }

    public static void Click(Vector3 world)
    {
        PointAt(world);
        EngineHost.Click(0);
        EngineHost.Run(1);
    }

    public static GameObject TurretAt(Vector3 position) =>
        Array.Find(GameObject.FindGameObjectsWithTag("Turret"), t => Vector2.Distance(t.transform.position, position) < 0.01f);
}
