/*
 * Applies power-up effects to one mob, using the MobPath and MobHealth on the same object.
 * Freezing sets the path speed, and StopFreeze restores whatever speed the caller passes in.
 * Burning starts a coroutine that deals 1 damage every 0.1 seconds, about 10 per second, until
 * StopPowerUp stops all coroutines on this component.
 */
using System.Collections;
using UnityEngine;

public class PowerUpController : MonoBehaviour
{
    private MobPath mobPath;
    private MobHealth mobHealth;

    public float SlowedSpeed = 2f;

    private void Awake()
    {
        mobPath = GetComponent<MobPath>();
        mobHealth = GetComponent<MobHealth>();
    }

    public void StartBurn()
    {
        StartCoroutine(Burn());
    }

    public void StartFreeze()
    {
        mobPath.speed = SlowedSpeed;
    }

    public void StopFreeze(float standardMoveSpeed)
    {
        mobPath.speed = standardMoveSpeed;
    }

    public void StopPowerUp()
    {
        StopAllCoroutines();
    }


    /// <summary>
    /// The loop never ends by itself; only stopping the coroutine, or disabling or destroying the
    /// object, ends it.
    /// </summary>
    public IEnumerator Burn()
    {
        while (true)
        {
            mobHealth.DamageToHealth(1);
            yield return new WaitForSeconds(0.1f);
        }
    }
}
