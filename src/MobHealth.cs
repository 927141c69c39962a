/*
 * Tracks a mob's health and drives a separate HealthBar instance that it creates in Start and
 * moves to one unit above the mob every frame. Damage lowers currentHealth and rescales the bar.
 * When health reaches zero, Update destroys the mob and, if a ScoreManager existed at Start,
 * awards score and gold. OnDestroy removes the mob from its spawner's list.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class MobHealth : MonoBehaviour
{
    public float currentHealth;
    public float maxHealth = 100f;
    public int turretDamage = 10;


    [SerializeField]
    public HealthBar healthBarObject;

    [HideInInspector]
    public HealthBar healthBar;

    private ScoreManager scoreManager;

    [HideInInspector]
    public MobSpawner mobSpawner;

    private bool hasScoreManager;

    // Start is called before the first frame update
    void Start()
    {
        // MobSpawner sets maxHealth right after Instantiate, which is before Start runs, so the
        // starting health uses the spawner's value.
        currentHealth = maxHealth;
        scoreManager = FindObjectOfType<ScoreManager>();

        healthBar = Instantiate(
                healthBarObject,
                new Vector3(50, 20, 0),
                                Quaternion.identity);
        healthBar.SetSize(1.0f);

        // A found object converts to true and a missing one to false.
        hasScoreManager = FindObjectOfType<ScoreManager>();
    }

    // Update is called once per frame
    void Update()
    {
        if (currentHealth <= 0)
        {
            // Destroy takes effect at the end of the frame, so the reward below still runs.
            Destroy(gameObject);
            if (hasScoreManager)
            {
                scoreManager.AddScore(25);
                scoreManager.AddGold(10);
            }

        }
        else
        {
            MakeHealthBarFollowMob(healthBar);
        }
    }

    private void MakeHealthBarFollowMob(HealthBar bar)
    {
        if (bar != null)
        {
            float x = gameObject.transform.position.x;
            float y = gameObject.transform.position.y + 1.0f;
            float z = gameObject.transform.position.z;
            bar.transform.position = new Vector3(x, y, z);
        }
    }

    public void DamageToHealth(int damage)
    {
        currentHealth -= damage;
        // For example, 100 max health and 10 damage give a bar scale of 0.9; at zero or below, the
        // bar destroys itself.
        healthBar.SetSize(currentHealth / maxHealth);
    }

    private void OnDestroy()
    {
        if (mobSpawner != null) mobSpawner.mobs.Remove(this.gameObject);
    }

}
