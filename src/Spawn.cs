/*
 * Spawns a mob prefab in endless waves from Update, placing one mob every spawnCooldown seconds.
 * The spawn point is a random one of three when multipleSpawn is set, otherwise always spawnTwo.
 * When a wave's count is reached, MobsToSpawn triples and the counter drops to -3, adding three
 * seconds before the next wave. The cooldown also shortens by 0.6 s while it stays positive.
 */
using UnityEngine;

public class Spawn : MonoBehaviour
{
    public bool multipleSpawn = false;
    public Transform spawnOne;
    public Transform spawnTwo;
    public Transform spawnThree;

    public GameObject mob;
    public int MobsToSpawn;
    public int MobsSpawned = 0;

    private float spawnCooldown = 2;

    private float coolDownCounter;



    // Update is called once per frame
    void Update()
    {
        coolDownCounter += Time.deltaTime;

        if (coolDownCounter >= spawnCooldown && MobsSpawned < MobsToSpawn)
        {
            // The integer Random.Range excludes its maximum, giving 0, 1 or 2, one per spawn
            // point.
            int num = Random.Range(0, 3);
            Vector3 pos = new Vector3();
            if (multipleSpawn)
            {
                switch (num)
                {
                    case 0:
                        pos = spawnOne.position;
                        break;
                    case 1:
                        pos = spawnTwo.position;
                        break;
                    case 2:
                        pos = spawnThree.position;
                        break;

                }
            }

            else
                pos = spawnTwo.position;

            Instantiate(mob, pos, Quaternion.identity);

            MobsSpawned += 1;
            coolDownCounter = 0;
        }
        else if (MobsSpawned >= MobsToSpawn)
        {
            coolDownCounter = -3;
            MobsToSpawn *= 3;
            MobsSpawned = 0;
            // From 2 the cooldown goes to 1.4, then 0.8, then 0.2, and then stays at 0.2.
            if (spawnCooldown - 0.6f > 0)
                spawnCooldown -= 0.6f;
        }
    }

    /// <summary>
    /// Places a mob at the given position without counting it toward the wave.
    /// </summary>
    public void SpawnMobAt(Vector3 cordinates)
    {
        Instantiate(mob, cordinates, Quaternion.identity);

    }
}
