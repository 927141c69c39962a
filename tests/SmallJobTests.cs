/*
 * Exercises smaller scripts one at a time: the resource manager and its display, the TextMeshPro
 * digit and phone validators, the menu and wave spawners, a path walker, bullets, the older
 * turret, and simple holders and a health bar. Scene builders set public fields directly and
 * private ones by name through EngineHost.SetField. The spawner builder keeps its spawn points in
 * the static spawns field so the test can compare mob positions with them. The positions, frame
 * gaps and states asserted here depend on the exact frame counts passed to EngineHost.Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class SmallJobTests
{
    static ResourceManager Resources()
    {
        var holder = new GameObject("Resources");
        var resources = holder.AddComponent<ResourceManager>();
        // A count of 4 with the refresh flag set is expected to make the manager rebuild its list
        // on start and then clear the flag.
        EngineHost.SetField(resources, "amountOfResources", 4);
        EngineHost.SetField(resources, "RefreshResouces", true);
        var ui = holder.AddComponent<ResourceUI>();
        // The display writes into the three Text fields named iron, gold and gems, which the test
        // later finds by object name.
        foreach (string name in new[] { "iron", "gold", "gems" }) EngineHost.SetField(ui, name, new GameObject(name).AddComponent<Text>());
        return resources;
    }

    [Fact]
    public void ResourcesRebuildFromTheInspectorStayInRangeAndShow()
    {
        Game.Start(("Level 1", () => { LevelScene.Build(); Resources(); }));
        var resources = Game.Find<ResourceManager>();
        // The list is private, so it is read by reflection; after the rebuild it must hold four
        // entries, each ranging from 0 to 9999.
        var list = (List<Resource>)typeof(ResourceManager).GetField("resources", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(resources);
        Assert.Equal(new[] { "Undefined resource", "Iron", "Gold", "Gems" }, list.Select(r => r.resourceName));
        Assert.All(list, r => Assert.Equal((0f, 9999f), (r.minAmount, r.maxAmount)));
        Assert.False(resources.RefreshResouces);

        resources.AddResource(ResourceType.Iron, 30);
        resources.RemoveResource(ResourceType.Iron, 50);
        // Adding 20000 gems must be capped at the 9999 maximum, as the final gems text shows.
        resources.AddResource(ResourceType.Gems, 20000);
        var ui = Game.Find<ResourceUI>();
        ui.AddIron();
        ui.AddIron();
        ui.AddIron();
        ui.RemoveIron();
        ui.AddIron();
        Game.OpenShop();
        // The U press, with the shop open, is what refreshes the texts to iron 25, gold 50 and
        // gems 9999.
        EngineHost.KeyDown(KeyCode.U);
        EngineHost.Run(1);
        Assert.Equal(new[] { "25", "50", "9999" }, new[] { "iron", "gold", "gems" }.Select(n => GameObject.Find(n).GetComponent<Text>().text));
    }

    [Fact]
    public void TheValidatorsTakeDigitsAndFormatAPhoneNumber()
    {
        var digit = new TMPro.TMP_DigitValidator();
        string text = "12";
        int pos = 2;
        // A digit is accepted, returned and appended, with the caret moving from 2 to 3; a letter
        // returns char 0 and leaves the caret at 3.
        Assert.Equal(('3', 3), (digit.Validate(ref text, ref pos, '3'), pos));
        Assert.Equal(((char)0, 3), (digit.Validate(ref text, ref pos, 'a'), pos));

        var phone = new TMPro.TMP_PhoneNumberValidator();
        text = "";
        pos = 0;
        // A leading dash is rejected on an empty field.
        Assert.Equal((char)0, phone.Validate(ref text, ref pos, '-'));
        var steps = new List<string>();
        for (int i = 0; i < 10; i++)
        {
            Assert.Equal('5', phone.Validate(ref text, ref pos, '5'));
            steps.Add(text + "|" + pos);
        }
        // Each accepted digit returns itself while the validator inserts the brackets, space and
        // dash; the caret jumps past them, so the third digit gives "(555) " with the caret at 6
        // and the sixth gives "(555) 555-" with the caret at 10.
        Assert.Equal(new[] { "(5|2", "(55|3", "(555) |6", "(555) 5|7", "(555) 55|8", "(555) 555-|10", "(555) 555-5|11", "(555) 555-55|12", "(555) 555-555|13", "(555) 555-5555|14" }, steps);
    }

    /// <summary>
    /// Shared between the Menu builder and the spawner test so that mob positions can be checked
    /// against the same points.
    /// </summary>
    static Transform[] spawns;

    static void Menu()
    {
        var cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        // The menu spawner uses only the first two points, while the waves use all three.
        spawns = new[] { LevelScene.SpawnPoint(-8, 3, -3, 3), LevelScene.SpawnPoint(-8, -3, -3, -3), LevelScene.SpawnPoint(-8, 0, 0, 0) };
        var menu = new GameObject("MenuSpawner").AddComponent<MenuSpawner>();
        (menu.mob, menu.boss, menu.Spawns) = (LevelScene.Mob("Monster"), LevelScene.Mob("Boss"), spawns.Take(2).ToArray());
        (menu.spawnMaxCooldown, menu.bossSpawnChance, menu.mobSpeed, menu.bossSpeed, menu.bossHealth) = (0.5f, 2, 2, 1, 200);
        var waves = new GameObject("Waves").AddComponent<Spawn>();
        (waves.mob, waves.spawnOne, waves.spawnTwo, waves.spawnThree, waves.MobsToSpawn) = (EngineHost.MakeAsset(new GameObject("Wave") { tag = "Mob" }), spawns[0], spawns[1], spawns[2], 2);
        var level = new GameObject("MobSpawner").AddComponent<MobSpawner>();
        (level.mob, level.Spawns, level.enabled) = (menu.mob, menu.Spawns, false);
    }

    [Fact]
    public void MenuMobsAndWavesSpawnOnTheirPoints()
    {
        Game.Start(("Menu", Menu));
        var seen = new HashSet<GameObject>();
        var waveFrames = new List<int>();
        for (int frame = 1; frame <= 1100; frame++)
        {
            // Until frame 900 waves must appear only at the second point; once multipleSpawn is
            // on, any of the three points is allowed.
            if (frame == 900) Game.Find<Spawn>().multipleSpawn = true;
            EngineHost.Run(1);
            foreach (GameObject mob in GameObject.FindGameObjectsWithTag("Mob").Where(seen.Add))
            {
                Vector3 at = mob.transform.position;
                if (mob.name.StartsWith("Wave"))
                {
                    waveFrames.Add(frame);
                    Assert.Contains(at, frame < 900 ? new[] { spawns[1].position } : spawns.Select(s => s.position));
                    continue;
                }
                Assert.Contains(at, spawns.Take(2).Select(s => s.position));
                bool boss = mob.name.StartsWith("Boss");
                // Bosses must carry the configured speed 1 and health 200, and the other mobs
                // speed 2 and health 100.
                Assert.Equal(boss ? (1f, 200f) : (2f, 100f), (mob.GetComponent<MobPath>().speed, mob.GetComponent<MobHealth>().maxHealth));
            }
        }
        Assert.Contains(seen, m => m.name.StartsWith("Boss"));
        Assert.Contains(seen, m => m.name.StartsWith("Monster"));
        int[] gaps = waveFrames.Zip(waveFrames.Skip(1), (a, b) => b - a).ToArray();
        // Gaps are counted between the frames on which new wave mobs first appear; the first eight
        // must match this sequence exactly.
        Assert.Equal(new[] { 101, 222, 71, 71, 71, 71, 71, 192 }, gaps.Take(8));

        // The disabled spawner still places a mob at the given point at once.
        Game.Find<MobSpawner>().SpawnMobAt(new Vector3(4, 4, 0));
        Assert.Single(GameObject.FindGameObjectsWithTag("Mob"), m => m.transform.position.x == 4 && m.transform.position.y == 4);
        Game.Find<MenuSpawner>().SpawnMobAt(new Vector3(5, 5, 0));
        EngineHost.Run(5);
        // Menu mobs leave at their path's end with no score or spawner to tell, and placed mobs walk a path.
        Assert.DoesNotContain(EngineHost.Log, line => line.StartsWith("Error"));
    }

    static void Walkers()
    {
        var cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        var end = new GameObject("EndPoint") { tag = "EndPoint" };
        // The walker starts 3.5 units to the left of the end point on the same row.
        end.transform.position = new Vector3(3.5f, -3, 0);
        end.AddComponent<SphereCollider>();
        var walker = new GameObject("Walker");
        walker.transform.position = new Vector3(0, -3, 0);
        walker.AddComponent<AutoPath>().agent = walker.AddComponent<NavMeshAgent>();
        walker.AddComponent<SphereCollider>().radius = 0.1f;
        walker.AddComponent<Destroy>();

        var bullet = EngineHost.MakeAsset(new GameObject("Bullet1"));
        bullet.AddComponent<BulletPhysics>();
        var monster = new GameObject("Monster0");
        monster.transform.position = new Vector3(5, 2, 0);
        monster.AddComponent<Monster0Attack2Bullet>().Bullet1 = bullet;

        var turret = new GameObject("OldTurret").AddComponent<Turret>();
        var sprite = new GameObject("Sprite");
        EngineHost.SetField(turret, "spriteTransform", sprite.transform);
        turret.bullet = EngineHost.MakeAsset(new GameObject("Bullet"));
        turret.bullet.AddComponent<BulletBehaviour>();
        // The target is tagged Mob so the older turret can aim at it; the test expects the sprite
        // turned to 270 degrees and a bullet with angle -90 and speed 0.001.
        new GameObject("Target") { tag = "Mob" }.transform.position = new Vector3(3, 0, 0);
    }

    [Fact]
    public void WalkersBulletsAndTheOlderTurretMove()
    {
        Game.Start(("Walkers", Walkers));
        GameObject walker = GameObject.Find("Walker");
        EngineHost.Run(24);
        // After 24 frames the walker must be halfway, at x 1.75; within 30 more it must be
        // destroyed.
        Assert.Equal(1.75f, walker.transform.position.x, 3);
        EngineHost.Run(30);
        Assert.True(walker == null);

        // T makes the monster fire: the bullet copy appears at the monster's position (5, 2) and
        // is expected to be at (2, 2) three frames later.
        EngineHost.KeyDown(KeyCode.T);
        EngineHost.Run(1);
        GameObject shot = GameObject.Find("Bullet1(Clone)");
        Assert.Equal(new Vector3(5, 2, 0), shot.transform.position);
        EngineHost.Run(3);
        Assert.Equal(new Vector3(2, 2, 0), shot.transform.position);

        Assert.Equal(270, GameObject.Find("Sprite").transform.rotation.eulerAngles.z, 2);
        BulletBehaviour fired = Object.FindObjectsOfType<BulletBehaviour>().Single();
        Assert.Equal((-90f, 0.001f), (fired.angle, fired.speed));
    }

    [Fact]
    public void HoldersHandOutWhatWasSetAndTheHealthBarScales()
    {
        Game.Start(("Scene", () => { }));
        var hero = ScriptableObject.CreateInstance<Hero>();
        var heroes = new GameObject("Heroes").AddComponent<HeroManager>();
        heroes.SetHero(hero);
        // Each holder must hand back the very object it was given.
        Assert.Same(hero, heroes.HeroSelected);
        var path = new GameObject("Path");
        var spawns = new GameObject("Spawns").AddComponent<Spawns>();
        spawns.Path = path;
        Assert.Same(path, spawns.GetPath());
        var points = new[] { path.transform };
        var waypoints = path.AddComponent<Waypoints>();
        waypoints.waypoints = points;
        Assert.Same(points, waypoints.GetWaypoints());

        var bar = new GameObject("HealthBar").AddComponent<HealthBar>();
        bar.bar = new GameObject("Bar").transform;
        // A size of 0.4 scales only x; a size of 0 must destroy the bar by the next frame.
        bar.SetSize(0.4f);
        Assert.Equal(new Vector3(0.4f, 1, 0), bar.bar.localScale);
        bar.SetSize(0);
        EngineHost.Run(1);
        Assert.True(bar == null);
    }
}
