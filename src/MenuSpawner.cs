/*
 * Spawns a mob every spawnMaxCooldown seconds at a random spawn point, sometimes a boss instead,
 * and gives it that spawn point's waypoints plus the configured speed and health. SpawnMobAt
 * places an extra mob at any position on a random spawn's path, keeping the prefab's speed and
 * health.
 */
using UnityEngine;

public class MenuSpawner : MonoBehaviour
{
    public float spawnMaxCooldown = 3;
    public int mobHealth = 100;
    public int bossHealth = 300;
    public float mobSpeed = 3;
    public float bossSpeed = 3;
    public int bossSpawnChance = 12;
    public GameObject mob;
    public GameObject boss;
    public Transform[] Spawns;
    Transform[] PathWaypoints;
    float coolDownCounter;
    public int MobsSpawned = 0;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        coolDownCounter += Time.deltaTime;
        // The counter restarts at 0 on each spawn, so any time beyond the cooldown is dropped.
        if (coolDownCounter >= spawnMaxCooldown)
        {
            StartSpawningMobs();
        }
    }

    public void StartSpawningMobs()
    {
        coolDownCounter = 0;
        // Spawns must be non-empty, and each entry needs a Waypoints component.
        var spawnLocation = Random.Range(0, Spawns.Length);
        Vector3 spawnPosition = Spawns[spawnLocation].transform.position;
        PathWaypoints = Spawns[spawnLocation].GetComponent<Waypoints>().GetWaypoints();

        // Checks for boss spawn chance
        if (Random.Range(0, bossSpawnChance) == 1){
            // Reached when the roll is exactly 1: with bossSpawnChance 12 that is a 1 in 12
            // chance, and at 0 or 1 a boss never spawns.
            var bossInstance = Instantiate(boss, spawnPosition, Quaternion.identity);
            bossInstance.GetComponent<MobPath>().SetPathWaypoints(PathWaypoints);
            bossInstance.GetComponent<MobPath>().speed = bossSpeed;
            bossInstance.GetComponent<MobHealth>().maxHealth = bossHealth;
        }

        // Spawns mob
        else{
            var mobInstance = Instantiate(mob, spawnPosition, Quaternion.identity);
            mobInstance.GetComponent<MobPath>().SetPathWaypoints(PathWaypoints);
            mobInstance.GetComponent<MobPath>().speed = mobSpeed;
            mobInstance.GetComponent<MobHealth>().maxHealth = mobHealth;
        }
        // Counts only spawns from this method, not those from SpawnMobAt.
        MobsSpawned++;
    }

    public void SpawnMobAt(Vector3 cordinates)
    {
        var mobInstance = Instantiate(mob, cordinates, Quaternion.identity);
        mobInstance.GetComponent<MobPath>().SetPathWaypoints(Spawns[Random.Range(0, Spawns.Length)].GetComponent<Waypoints>().GetWaypoints());
    }
}
