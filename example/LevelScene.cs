using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The objects a level scene holds, made in code because scenes are not written: camera, level
/// manager with spawner, score, HUD with shop and upgrade panel, the build objects with three
/// turret prefabs and six tiles, an Ice power-up, an event system and the skin manager. Art is
/// blank placeholders.
/// </summary>
public static class LevelScene
{
    public static readonly string[] TurretNames = { "BasicTurret", "BasicGoldTurret", "BasicGemTurret" };

    public static void Build()
    {
        var cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 0, -10);
        new GameObject("EventSystem").AddComponent<EventSystem>();

        var skins = new GameObject("SkinManager").AddComponent<SkinManager>();
        skins.skins = new[] { Blank("Ruby"), Blank("Ice") };
        skins.defaultSkins = new[] { Blank(TurretNames[0]), Blank(TurretNames[1]), Blank(TurretNames[2]) };

        var score = new GameObject("ScoreManager");
        score.AddComponent<ScoreManager>();
        var scoreUI = score.AddComponent<ScoreUI>();
        EngineHost.SetField(scoreUI, "scoreText", Child<TextMeshProUGUI>(score, "Score"));
        EngineHost.SetField(scoreUI, "goldText", Child<TextMeshProUGUI>(score, "Gold"));

        // Two spawn points on the left; both paths wind past the turret tiles to the right edge.
        var level = new GameObject("LevelManager") { tag = "LevelManager" };
        var levelManager = level.AddComponent<LevelManager>();
        var spawner = level.AddComponent<MobSpawner>();
        spawner.mobHealth = 50;
        spawner.mobSpeed = 1.5f;
        spawner.bossSpeed = 1f;
        spawner.mob = Mob("Monster");
        spawner.boss = Mob("Boss");
        spawner.Spawns = new[] { SpawnPoint(-8, 3, -3, 3), SpawnPoint(-8, -3, -3, -3) };

        var gui = new GameObject("InGameGUI") { tag = "InGameGUI" };
        var guiScript = gui.AddComponent<InGameGUIScript>();
        foreach (string name in new[] { "guiBtns", "guiInfo", "pausedGameUI", "shopBtn", "pauseBtn", "speedUpBtn", "gameOverScreen", "rewardScreen", "nextLevelBtn" })
            typeof(InGameGUIScript).GetField(name).SetValue(guiScript, Child<Image>(gui, name).gameObject);
        guiScript.pausedGameUI.SetActive(false);
        guiScript.gameOverScreen.SetActive(false);
        guiScript.rewardScreen.SetActive(false);
        guiScript.gameSpeedDisplay = Child<TextMeshProUGUI>(gui, "Speed");
        EngineHost.SetField(levelManager, "timerText", Child<TextMeshProUGUI>(gui, "Timer"));
        EngineHost.SetField(guiScript, "endScoreDisplay", Child<TextMeshProUGUI>(guiScript.gameOverScreen, "EndScore"));

        var bullet = EngineHost.MakeAsset(new GameObject("Bullet"));
        bullet.AddComponent<BulletBehaviour>();
        bullet.AddComponent<CircleCollider2D>().radius = 0.2f;
        var prefabs = new[] { Turret<BasicTurretScript>(TurretNames[0], bullet), Turret<BasicGoldTurretScript>(TurretNames[1], bullet), Turret<TurretScript>(TurretNames[2], bullet) };
        skins.turrets = prefabs;

        // The shop: price texts for 25, 100 and 200 gold, the turret icons and their overlays.
        var shopPanel = Child<Image>(gui, "ShopPanel").gameObject;
        var shop = shopPanel.AddComponent<TurretShopButton>();
        shop.turretShopUI = shopPanel;
        guiScript.shopPanel = shopPanel;
        shop.turrets = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            Child<Text>(shopPanel, "Price" + i);
            shop.turrets[i] = Child<Image>(shopPanel, TurretNames[i]).gameObject;
            Child<Image>(shopPanel, "Overlay" + i).gameObject.tag = "Overlay";
        }

        var upgrade = Child<UpgradePanel>(gui, "UpgradePanel");
        Child<Text>(upgrade.gameObject, "Cost");
        upgrade.list = prefabs;
        guiScript.upgradeBtn = upgrade.gameObject;
        upgrade.gameObject.SetActive(false);

        // Six tiles on layer 8, above and below the paths' middle stretch.
        var tiles = new GameObject("TurretBlocks");
        tiles.AddComponent<TurretTiles>();
        for (int i = 0; i < 6; i++)
        {
            var tile = new GameObject("Tile" + i) { layer = 8 };
            tile.transform.position = new Vector3(-2 + 2 * (i % 3), i < 3 ? 1 : -1, 0);
            tile.AddComponent<SpriteRenderer>();
            tile.AddComponent<CircleCollider2D>();
            tile.transform.SetParent(tiles.transform);
        }

        var template = new GameObject("Template");
        template.AddComponent<SpriteRenderer>();
        template.AddComponent<MouseFollow>();

        var build = new GameObject("BuildManager");
        build.AddComponent<BuildManager>();
        var baseTower = build.AddComponent<BaseTower>();
        EngineHost.SetField(baseTower, "allTowerTypes", new[] { TowerType("Basic"), TowerType("Gold"), TowerType("Gem") });
        var towerTemplate = build.AddComponent<TowerTemplate>();
        EngineHost.SetField(towerTemplate, "buildingTemplate", template);
        EngineHost.SetField(towerTemplate, "buildingPrefab", prefabs);
        EngineHost.SetField(towerTemplate, "buildingMask", (LayerMask)(1 << 8));
        EngineHost.SetField(towerTemplate, "goodPlacementColor", new Color(0, 1, 0, 0.5f));
        EngineHost.SetField(towerTemplate, "badPlacementColor", new Color(1, 0, 0, 0.5f));
        EngineHost.SetField(towerTemplate, "turretTileStandard", new Color(1, 1, 1, 1));
        EngineHost.SetField(towerTemplate, "turretTileHighlighted", new Color(1, 1, 0, 1));

        var ice = new GameObject("IcePowerUp");
        ice.transform.position = new Vector3(7.5f, 4, 0);
        EngineHost.SetField(ice.AddComponent<PowerUpManager>(), "PowerType", PowerUp.Ice);
        ice.AddComponent<CircleCollider2D>();
    }

    /// <summary>A blank placeholder sprite with the given name.</summary>
    public static Sprite Blank(string name)
    {
        Sprite sprite = Sprite.Create(new Texture2D(1, 1, TextureFormat.ARGB32, false), new Rect(0, 0, 1, 1), new Vector2(0, 0), 100);
        sprite.name = name;
        return sprite;
    }

    static T Child<T>(GameObject parent, string name) where T : Component
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child.AddComponent<T>();
    }

    internal static Transform SpawnPoint(float x, float y, float turnX, float turnY)
    {
        var spawn = new GameObject("Spawn");
        spawn.transform.position = new Vector3(x, y, 0);
        var corners = new[] { new Vector3(turnX, turnY, 0), new Vector3(turnX, 0, 0), new Vector3(9, 0, 0) };
        spawn.AddComponent<Waypoints>().waypoints = System.Array.ConvertAll(corners, p =>
        {
            var point = new GameObject("Waypoint");
            point.transform.position = p;
            return point.transform;
        });
        return spawn.transform;
    }

    internal static GameObject Mob(string name)
    {
        var bar = new GameObject("HealthBar");
        var barChild = new GameObject("Bar");
        barChild.transform.SetParent(bar.transform);
        bar.AddComponent<HealthBar>().bar = barChild.transform;
        EngineHost.MakeAsset(bar);

        var mob = EngineHost.MakeAsset(new GameObject(name) { tag = "Mob" });
        mob.AddComponent<MobPath>();
        mob.AddComponent<MobHealth>().healthBarObject = bar.GetComponent<HealthBar>();
        mob.AddComponent<PowerUpController>().SlowedSpeed = 0.5f;
        mob.AddComponent<CircleCollider2D>().radius = 0.6f;
        return mob;
    }

    static GameObject Turret<T>(string name, GameObject bullet) where T : TurretScript
    {
        var turret = EngineHost.MakeAsset(new GameObject(name) { tag = "Turret", layer = 8 });
        turret.AddComponent<T>().bullet = bullet;
        turret.AddComponent<LineRenderer>();
        turret.AddComponent<CircleCollider2D>();
        turret.AddComponent<SpriteRenderer>();
        return turret;
    }

    static TowerType TowerType(string name)
    {
        var type = ScriptableObject.CreateInstance<TowerType>();
        type.buildingName = name;
        type.towerCost = new TowerType.TowerCost[0];
        return type;
    }
}
