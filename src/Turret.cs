/*
 * Each frame, finds the Mob-tagged object nearest to the sprite. When that object is within range,
 * the turret turns the sprite to face it and fires once the cooldown has run out. Firing spawns
 * the bullet prefab at the sprite's position and passes on the angle and speed. The bullet's
 * damage stays at the prefab's value.
 */
using System.Collections.Generic;
using UnityEngine;

public class Turret : MonoBehaviour
{
    [SerializeField] private Transform spriteTransform = null;
    [Header("Angle and Position")]
    public float currentAngle;

    [Header("Tower stats")]
    public float range = 5;
    public float cooldown = 1;
    private float currentCooldown = 1;
    public float bulletSpeed = 0.001f;

    [Header("Target")]
    public GameObject closestEnemy;
    Camera cam;
    GameObject[] enemies;

    List<GameObject> bullets = new List<GameObject>();

    [Header("Objects")]
    public GameObject circle;

    public GameObject bullet;
    GameObject circ;

    void Start()
    {   
        // The integer form of Random.Range excludes the maximum, so the start angle is 0 to 179.
        // It is only replaced once a target comes within range.
        currentAngle = Random.Range(0, 180);
        cam = Camera.main;
    }

    void Update()
    {
        // Searched every frame. Because dist starts at infinity, the first Mob always becomes a
        // candidate. When no Mob is found, closestEnemy keeps its last value, which Unity's null
        // check treats as null once that object is destroyed.
        enemies = GameObject.FindGameObjectsWithTag("Mob");
        float dist = Mathf.Infinity;
        foreach(GameObject i in enemies)
        {
            if(dist > Vector3.Distance(i.transform.position, spriteTransform.position))
            {
                dist = Vector3.Distance(i.transform.position, spriteTransform.position);
                closestEnemy = i;
            }
        }


        if (closestEnemy != null)
            if (Vector3.Distance(closestEnemy.transform.position, spriteTransform.position) <= range)
            {
                // Atan2(dx, dy) gives the clockwise angle from +y; negating it gives Unity's
                // counter-clockwise z rotation, so the sprite's up axis points at the target. For
                // example, a target directly to the right gives -90.
                currentAngle = -Mathf.Atan2(closestEnemy.transform.position.x - spriteTransform.position.x, closestEnemy.transform.position.y - spriteTransform.position.y) * Mathf.Rad2Deg;

                spriteTransform.rotation = Quaternion.Euler(0f, 0f, currentAngle);
                // The cooldown only counts down while a target is in range. Firing resets it
                // before this frame's decrement, so with the default value of 1 the first shot
                // comes about one second after a target enters range.
                if(currentCooldown <= 0f)
                {
                    Debug.Log("Fire " + currentCooldown);
                    Fire();
                    currentCooldown = cooldown;
                }
                currentCooldown -= Time.deltaTime;
            }
    }
   
    private void Fire()
    {
        GameObject bul = Instantiate(bullet);
        bul.transform.position = spriteTransform.position;
        bul.GetComponent<BulletBehaviour>().angle = currentAngle;
        bul.GetComponent<BulletBehaviour>().speed = bulletSpeed;
    }
}
