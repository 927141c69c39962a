/*
 * Exercises the turret game through scripted frames: placing turrets from the shop, shooting and
 * killing mobs, upgrading up to the next turret type, and timed power-ups. Each test first calls
 * Game.Level to build a level. It then drives play through Game helpers and EngineHost frame
 * steps, clicks and pointer positions. Results are read back from the scene, the ScoreManager and
 * the spawner's mob list. Gold checks use fixed amounts. For example, placing the basic turret
 * leaves 75, and placing the gold turret leaves 0.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class TurretTests
{
    [Fact]
    public void ThePlayerBuildsATurretFromTheShop()
    {
        Game.Level();
        var build = Game.Find<BuildManager>();
        GameObject shop = Game.Find<InGameGUIScript>().shopPanel;
        Game.OpenShop();
        // The shop panel and build mode are only checked after one frame has run.
        EngineHost.Run(1);
        Assert.True(shop.activeSelf && build.buildMode);
        Text[] prices = shop.GetComponentsInChildren<Text>();
        Assert.Equal(new[] { Color.yellow, Color.yellow, Color.black }, prices.Select(t => t.color));

        build.SelectBuilding(0);
        // The pointer is set a little way off tile 1's centre, so the template snapping exactly
        // onto the tile shows that its position is rounded to the tile.
        Game.PointAt(Game.Tile(1).position + new Vector3(0.6f, -0.5f, 0));
        EngineHost.Run(2);
        GameObject template = GameObject.Find("Template");
        Assert.Equal(Game.Tile(1).position, template.transform.position);
        Assert.Equal(new Color(0, 1, 0, 0.5f), template.GetComponent<SpriteRenderer>().color);
        // Tile 4 is expected to be lit in opaque yellow while a building is selected, even though
        // the pointer is over tile 1.
        Assert.Equal(new Color(1, 1, 0, 1), Game.Tile(4).GetComponent<SpriteRenderer>().color);
        Game.PointAt(new Vector3(5, 4, 0));
        EngineHost.Run(1);
        // Away from the tiles the template follows the pointer exactly and turns half-transparent
        // red.
        Assert.Equal(new Vector3(5, 4, 0), template.transform.position);
        Assert.Equal(new Color(1, 0, 0, 0.5f), template.GetComponent<SpriteRenderer>().color);

        // The sprite of the placed turret is taken from this PlayerPrefs key when it is placed, so
        // the key must be set before Place.
        PlayerPrefs.SetString("CurrentBasicTurret", "Ruby");
        GameObject turret = Game.Place(0, 1);
        Assert.Equal("BasicTurret", turret.name);
        Assert.Equal("Ruby", turret.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(75, Game.Find<ScoreManager>().Gold);

        EngineHost.Click(1);
        EngineHost.Run(1);
        Assert.True(build.NoBuildingSelected);
        Assert.False(template.activeSelf);
        Game.OpenShop();
        // The shop is open at this point, so a second OpenShop closes it and also leaves build
        // mode.
        Assert.False(shop.activeSelf || build.buildMode);
    }

    [Fact]
    public void NothingIsPlacedOnATurretOffTheTilesOrWithoutTheGold()
    {
        Game.Level();
        Game.Place(0, 1);
        // The second placement targets the same tile, so the single turret counted below comes
        // from the first call only.
        Game.Place(0, 1);
        Game.Find<BuildManager>().SelectBuilding(0);
        Game.Click(new Vector3(5, 4, 0));
        // While the pointer is over the shop panel, placement on a free tile must fail.
        EngineHost.Pointer(Game.Find<InGameGUIScript>().shopPanel);
        Assert.Null(Game.Place(0, 2));
        EngineHost.Pointer(null);
        // Only 75 gold is left, so building index 2 cannot be afforded. The later upgrade test
        // shows it costing 200.
        Assert.Null(Game.Place(2, 2));
        Assert.Single(GameObject.FindGameObjectsWithTag("Turret"));
        Assert.Equal(75, Game.Find<ScoreManager>().Gold);
    }

    [Fact]
    public void TurretsShootMobsWhichDieForScoreAndGold()
    {
        Game.Level();
        GameObject turret = Game.Place(1, 1);
        var score = Game.Find<ScoreManager>();
        Assert.Equal(0, score.Gold);

        BulletBehaviour[] bullets;
        // Frames are stepped one at a time until the first volley exists, so the pair is checked
        // in the frame it spawns.
        do EngineHost.Run(1); while ((bullets = Object.FindObjectsOfType<BulletBehaviour>()).Length == 0);
        // The gold turret fires a pair, 0.25 either side of the barrel.
        Assert.Equal(2, bullets.Length);
        Assert.Equal(0.5f, Vector3.Distance(bullets[0].transform.position, bullets[1].transform.position), 3);
        // Vector2 distance drops z, so only the offset in the plane is compared.
        Assert.Equal(0.25f, Vector2.Distance(bullets[0].transform.position, turret.transform.position), 3);

        MobHealth hit = null;
        while (hit == null)
        {
            EngineHost.Run(1);
            hit = Object.FindObjectsOfType<MobHealth>().FirstOrDefault(m => m.currentHealth < m.maxHealth);
        }
        // The health bar's x scale is expected to equal the health fraction, for example 0.6 for
        // 60 of 100.
        Assert.Equal(hit.currentHealth / hit.maxHealth, hit.healthBar.bar.localScale.x, 3);

        // The loop is capped at 1000 frames, so a turret that never kills ends in the assertions
        // failing instead of a hang.
        for (int frame = 0; frame < 1000 && score.Score == 0; frame++) EngineHost.Run(1);
        Assert.Equal(25, score.Score);
        // The gold turret took all the gold, so 10 gold here is exactly one kill's reward,
        // alongside 25 score.
        Assert.Equal(10, score.Gold);
        Assert.DoesNotContain(Game.Find<MobSpawner>().mobs, m => m.GetComponent<MobHealth>().currentHealth <= 0);

        var stray = Object.Instantiate(turret.GetComponent<TurretScript>().bullet, new Vector3(20, 0, 0), Quaternion.identity);
        EngineHost.Run(1);
        // A destroyed Unity object still exists as a C# reference, so the overloaded == against
        // null is used rather than Assert.Null.
        Assert.True(stray == null);
    }

    [Fact]
    public void ClickingATurretOpensItsUpgradesUpToTheNextTurret()
    {
        Game.Level();
        GameObject turret = Game.Place(0, 1);
        Game.OpenShop();
        var score = Game.Find<ScoreManager>();
        score.AddGold(1000);
        var panel = Game.Find<InGameGUIScript>().upgradeBtn.GetComponent<UpgradePanel>();
        var line = turret.GetComponent<LineRenderer>();

        Game.Click(turret.transform.position);
        Assert.True(line.enabled && panel.gameObject.activeSelf);
        Assert.Equal(51, line.positionCount);
        // The point is measured from the origin, not from the turret's world position, so the
        // circle's points are taken relative to the turret.
        Assert.Equal(5, Vector3.Distance(line.GetPosition(17), new Vector3()), 3);
        Assert.Equal("Upgraden kost: 10 goud", panel.gameObject.GetComponentInChildren<Text>().text);
        // The pointer must be moved onto the empty spot and a frame run before the click there
        // closes the panel.
        Game.PointAt(new Vector3(5, 4, 0));
        EngineHost.Run(1);
        Game.Click(new Vector3(5, 4, 0));
        Assert.False(line.enabled || panel.gameObject.activeSelf);

        Game.Click(turret.transform.position);
        var script = turret.GetComponent<TurretScript>();
        foreach (int cost in new[] { 10, 10, 20, 20, 30 })
        {
            int gold = score.Gold;
            panel.UpgradeTurret();
            Assert.Equal(gold - cost, score.Gold);
        }
        // Five upgrades at 10+10+20+20+30 = 90 gold double the range from the 5 seen in the circle
        // to 10.
        Assert.Equal((5, 10f), (script.level, script.range));
        Assert.Equal(0.75f, script.cooldown, 3);
        Assert.Equal(0.75f, script.bulletSpeed, 3);
        Assert.Equal("Upgrade naar de volgende kannon: 50 goud", panel.gameObject.GetComponentInChildren<Text>().text);

        int before = score.Gold;
        PlayerPrefs.SetString("CurrentBasicGoldTurret", "Ice");
        panel.UpgradeTurret();
        EngineHost.Run(1);
        // The old turret object is destroyed and a BasicGoldTurret stands on the same tile,
        // skinned from the PlayerPrefs key set just before.
        Assert.True(turret == null);
        Assert.Equal("BasicGoldTurret", Game.TurretAt(Game.Tile(1).position).name);
        Assert.Equal("Ice", Game.TurretAt(Game.Tile(1).position).GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(panel.gameObject.activeSelf);
        Assert.Equal(before - 50, score.Gold);
    }

    [Fact]
    public void UpgradesNeedTheGoldAndEndAtTheGemTurret()
    {
        Game.Level();
        GameObject basic = Game.Place(0, 1);
        var score = Game.Find<ScoreManager>();
        score.SubtractGold(70);
        Game.OpenShop();
        Game.Click(basic.transform.position);
        var panel = Game.Find<InGameGUIScript>().upgradeBtn.GetComponent<UpgradePanel>();
        panel.UpgradeTurret();
        // After 75 for the turret and 70 subtracted, 5 gold is left, so the 10-gold upgrade fails
        // and leaves the level and gold unchanged.
        Assert.Equal((0, 5), (basic.GetComponent<TurretScript>().level, score.Gold));

        score.AddGold(1000);
        GameObject gem = Game.Place(2, 4);
        Game.OpenShop();
        Game.Click(gem.transform.position);
        for (int i = 0; i < 6; i++) panel.UpgradeTurret();
        Assert.Equal(5, gem.GetComponent<TurretScript>().level);
        // 1005 gold minus 200 for the gem turret gives 805. Five upgrades cost 90 in all, and the
        // sixth call at the maximum costs nothing, leaving 715.
        Assert.Equal(805 - 90, score.Gold);
        Assert.Equal("Maximaal geüpgraded", panel.gameObject.GetComponentInChildren<Text>().text);

        // A level-5 turret clicked after another turret's panel shows its own offer.
        Game.Click(basic.transform.position);
        for (int i = 0; i < 5; i++) panel.UpgradeTurret();
        Game.Click(gem.transform.position);
        Assert.Equal("Maximaal geüpgraded", panel.gameObject.GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void PowerUpsSlowOrBurnEveryMobForFiveSeconds()
    {
        Game.Level();
        var spawner = Game.Find<MobSpawner>();
        while (spawner.mobs.Count < 2) EngineHost.Run(1);
        GameObject powerUp = GameObject.Find("IcePowerUp");

        Game.Click(powerUp.transform.position);
        Assert.All(spawner.mobs, m => Assert.Equal(0.5f, m.GetComponent<MobPath>().speed));
        int count = spawner.mobs.Count;
        while (spawner.mobs.Count == count) EngineHost.Run(1);
        Assert.Equal(0.5f, spawner.mobs.Last().GetComponent<MobPath>().speed);
        EngineHost.Run(250);
        // After 250 frames the slow has ended: mobs named Monster go back to 1.5 and all others to
        // 1.
        Assert.All(spawner.mobs, m => Assert.Equal(m.name.Contains("Monster") ? 1.5f : 1f, m.GetComponent<MobPath>().speed));

        // The power type is a private field, so it is switched to Fire by reflection to reuse the
        // same power-up object.
        EngineHost.SetField(powerUp.GetComponent<PowerUpManager>(), "PowerType", PowerUp.Fire);
        Game.Click(powerUp.transform.position);
        MobHealth burning = spawner.mobs[0].GetComponent<MobHealth>();
        EngineHost.Run(50);
        // One second of burning takes 11 health, and the same amount of health is still missing
        // after the 50 frames that follow the 250-frame mark.
        Assert.Equal(burning.maxHealth - 11, burning.currentHealth);
        EngineHost.Run(200);
        float after = burning.currentHealth;
        EngineHost.Run(50);
        Assert.Equal(after, burning.currentHealth);
    }
}
