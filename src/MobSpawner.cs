/*
 * Spawns regular and boss mobs on a cooldown that shrinks toward a one-second floor, spreading
 * MobsToSpawn over the level duration read from LevelManager. LevelManager calls StartSpawningMobs
 * every frame while time remains. Each call adds deltaTime to a counter, and when the counter
 * reaches the cooldown, one mob is created at a random spawn point. That mob gets the spawn's
 * waypoints, a speed and a max health, and is registered in mobs. Registered mobs receive the
 * active power-up when spawned and again whenever UpdatePowerUp runs.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class MobSpawner : MonoBehaviour
{
    private LevelManager levelManager;

    public GameObject mob;
    public GameObject boss;
    public Transform[] Spawns;
    private Transform[] PathWaypoints;
    public float spawnMaxCooldown = 3;
    private float spawnMinCooldown = 1;
    private float coolDownCounter;
    private float time;

    [HideInInspector]
    public List<GameObject> mobs = new List<GameObject>();

    public int mobHealth = 100;
    public int bossHealth = 300;
    public float mobSpeed = 3;
    public float bossSpeed = 3;
    public int bossSpawnChance = 12;

    PowerUpManager powerUpManager;

    [Tooltip("Might not spawn al if input too large")]
    public int MobsToSpawn;
    public int MobsSpawned = 0;

    void Awake()
    {
        powerUpManager = FindObjectOfType<PowerUpManager>();
    }

    // Start is called before the first frame update
    void Start()
    {
        levelManager = this.gameObject.GetComponent<LevelManager>();
        // The duration is read once here, so the spawn rate is based on the level's starting
        // length.
        time = levelManager.levelDuration;

        // Any request below 140 is raised to 220.
        if (MobsToSpawn < 140)
        {
            MobsToSpawn = 220;
        }

    }


    public void StartSpawningMobs()
    {

        float mobsPerSecond = MobsToSpawn / time;
        float cooldownSpan = (spawnMaxCooldown - spawnMinCooldown);
        // With time 300, 220 mobs and a span of 2, each spawn cuts about 0.049 s, so the cooldown
        // reaches the 1 s floor after about 41 spawns.
        float decreaseCooldownBy = (cooldownSpan / time) * (MobsToSpawn / time) * 10;

        coolDownCounter += Time.deltaTime;
        // Once MobsSpawned reaches MobsToSpawn, no more mobs spawn even if time remains.
        if (coolDownCounter >= spawnMaxCooldown && MobsSpawned < MobsToSpawn)
        {
            int num = Random.Range(0, Spawns.Length);
            Vector3 pos = Spawns[num].transform.position;

            PathWaypoints = Spawns[num].GetComponent<Waypoints>().GetWaypoints();

            // Random.Range excludes the maximum, so a boss appears with a chance of 1 in
            // bossSpawnChance, which is 1 in 12 by default.
            int r = Random.Range(0, bossSpawnChance);

            if(r == 1)
            {
                GameObject bossMob = Instantiate(boss, pos, Quaternion.identity);
                bossMob.GetComponent<MobPath>().SetPathWaypoints(PathWaypoints);
                bossMob.GetComponent<MobPath>().speed = bossSpeed;
                bossMob.GetComponent<MobHealth>().maxHealth = bossHealth;
                AddMob(bossMob);

            }
            else
            {
                GameObject mobInstance = Instantiate(mob, pos, Quaternion.identity);
                mobInstance.GetComponent<MobPath>().SetPathWaypoints(PathWaypoints);
                mobInstance.GetComponent<MobPath>().speed = mobSpeed;
                mobInstance.GetComponent<MobHealth>().maxHealth = mobHealth;
                AddMob(mobInstance);
            }

            spawnMaxCooldown -= decreaseCooldownBy;
            if(spawnMaxCooldown <= spawnMinCooldown)
            {
                spawnMaxCooldown = spawnMinCooldown;
            }

            MobsSpawned += 1;
            coolDownCounter = 0;


        }
    }

    public void UpdatePowerUp()
    {
        foreach (GameObject mob in mobs)
        {
            SetPowerUp(mob);
        }
    }

    private void AddMob(GameObject mob)
    {
        mobs.Add(mob);
        mob.GetComponent<MobHealth>().mobSpawner = this;
        // Without a PowerUpManager in the scene, new mobs get no power-up call.
        if (powerUpManager != null) SetPowerUp(mob);
    }

    private void SetPowerUp(GameObject mob)
    {
        switch (powerUpManager.ActivePowerUp)
        {
            case PowerUp.Ice: mob.GetComponent<PowerUpController>().StartFreeze();
                break;
            case PowerUp.Fire: mob.GetComponent<PowerUpController>().StartBurn();
                break;
            // Clearing a power-up restores speed: names containing "Monster" get mobSpeed, and all
            // others get bossSpeed.
            case PowerUp.None: mob.GetComponent<PowerUpController>().StopPowerUp();
                if (mob.name.Contains("Monster"))
                    mob.GetComponent<PowerUpController>().StopFreeze(mobSpeed);
                else
                    mob.GetComponent<PowerUpController>().StopFreeze(bossSpeed);
                break;
        }
    }

    /// <summary>
    /// Places a mob on a random spawn's path, with no spawner link or power-up.
    /// </summary>
    public void SpawnMobAt(Vector3 cordinates)
    {
        // Speed and max health keep the prefab values, and this mob does not count toward
        // MobsSpawned.
        GameObject placed = Instantiate(mob, cordinates, Quaternion.identity);
        placed.GetComponent<MobPath>().SetPathWaypoints(Spawns[Random.Range(0, Spawns.Length)].GetComponent<Waypoints>().GetWaypoints());

    }

}
