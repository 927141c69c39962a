/*
 * Clicking this object's collider makes its configured power-up active for five seconds. The click
 * sets ActivePowerUp and notifies MobSpawner, which reads the change. Update then adds deltaTime
 * while the power-up is in use. At five seconds it resets the counter, sets the power-up back to
 * None, and notifies MobSpawner again.
 */
using UnityEngine;
public class PowerUpManager : MonoBehaviour
{
    [SerializeField] private PowerUp PowerType;

    private MobSpawner mobSpawner;
    public PowerUp ActivePowerUp { get; private set; }

    private float cooldown = 25f;
    private float cooldownCounter;

    private float powerUpTimer = 5f;
    private float powerUpTimerCounter;
    [SerializeField] private bool powerUpUsed = false;

    private void Awake()
    {
        mobSpawner = FindObjectOfType<MobSpawner>();
        ActivePowerUp = PowerUp.None;
    }

    private void Update()
    {
        if (powerUpUsed)
        {
            powerUpTimerCounter += Time.deltaTime;

            if (powerUpTimerCounter >= powerUpTimer)
            {
                Debug.Log("Finished");

                powerUpTimerCounter = 0f;
                powerUpUsed = false;
                ActivePowerUp = PowerUp.None;

                mobSpawner.UpdatePowerUp();
            }
        }
    }

    /// <summary>
    /// Clicking while a power-up is already running switches its type but keeps the elapsed time,
    /// so the new one only lasts the remainder.
    /// </summary>
    private void OnMouseDown()
    {
        ActivePowerUp = PowerType;
        mobSpawner.UpdatePowerUp();
        powerUpUsed = true;
        Debug.Log("Started");
    }
}
