using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void ALevelPlaysToItsEndWhereTheGameOverScreenShowsTheScore()
    {
        Game.Level();
        var spawner = Game.Find<MobSpawner>();
        // With no turret yet, the first mob walks off its path's end: that is no kill, so no reward.
        while (spawner.MobsSpawned == 0 || spawner.mobs.Count == spawner.MobsSpawned) EngineHost.Run(1);
        Assert.Equal(100, Game.Find<ScoreManager>().Gold);
        Assert.NotNull(Game.Place(0, 1));
        Assert.Equal(75, Game.Find<ScoreManager>().Gold);
        var gui = Game.Find<InGameGUIScript>();
        gui.SpeedUp();
        gui.SpeedUp();

        var level = Game.Find<LevelManager>();
        var killed = new HashSet<GameObject>();
        while (!level.GameIsOver)
        {
            EngineHost.Run(1);
            // A mob at 0 health away from its path's end was killed by the turret.
            foreach (GameObject mob in spawner.mobs.Where(m => m.GetComponent<MobHealth>().currentHealth <= 0))
                if (mob.transform.position.x < 8.9f) killed.Add(mob);
        }
        EngineHost.Run(2);

        Assert.Equal(0, Time.timeScale);
        Assert.True(gui.gameOverScreen.activeSelf);
        Assert.Equal("SCORE " + Game.Find<ScoreManager>().Score, GameObject.Find("EndScore").GetComponent<TextMeshProUGUI>().text);
        Assert.NotEmpty(killed);
        Assert.DoesNotContain(EngineHost.Log, line => line.StartsWith("Error"));
    }
}
