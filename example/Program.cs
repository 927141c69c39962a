using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

// The start: the engine's part for one level. The stand-in builds "Level 1" from LevelScene, then a
// player opens the shop, places a basic turret, speeds the game up to 3x and plays until 00:00.
EngineHost.Reset();
EngineHost.Seed(1);
EngineHost.AddScene("Level 1", LevelScene.Build);
SceneManager.LoadScene("Level 1");
EngineHost.Run(1);

var score = Object.FindObjectOfType<ScoreManager>();
var build = Object.FindObjectOfType<BuildManager>();
var gui = Object.FindObjectOfType<InGameGUIScript>();
var level = Object.FindObjectOfType<LevelManager>();
var spawner = Object.FindObjectOfType<MobSpawner>();
var timer = GameObject.Find("Timer").GetComponent<TextMeshProUGUI>();

// The shop button, then the first turret's icon.
gui.shopPanel.GetComponent<TurretShopButton>().ToggleDisplayShop();
build.SwitchBuildMode();
build.SelectBuilding(0);
Vector3 tile = Camera.main.WorldToScreenPoint(Object.FindObjectOfType<TurretTiles>().turretTiles[1].position);
EngineHost.MouseAt(tile.x, tile.y);
EngineHost.Run(2);
int goldBefore = score.Gold;
EngineHost.Click(0);
EngineHost.Run(1);
Console.WriteLine($"Turret placed: {GameObject.FindGameObjectWithTag("Turret") != null}, gold {goldBefore} -> {score.Gold}");
gui.SpeedUp();
gui.SpeedUp();
EngineHost.Run(1);
Console.WriteLine("Speed: " + gui.gameSpeedDisplay.text);

for (float nextLine = 300; !level.GameIsOver; EngineHost.Run(1))
{
    if (level.levelDuration > nextLine) continue;
    Console.WriteLine($"{timer.text}  score {score.Score,4}  gold {score.Gold,4}  mobs alive {spawner.mobs.Count}");
    nextLine -= 30;
}
EngineHost.Run(1);
Console.WriteLine("Game over screen: " + GameObject.Find("EndScore").GetComponent<TextMeshProUGUI>().text);
