/*
 * Fires one bullet per shot, handing it the turret's angle, speed and damage, and allows only one
 * such component per GameObject.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class BasicTurretScript : TurretScript
{
    public override void Fire()
    {
        GameObject bul = Instantiate(bullet, transform.position, Quaternion.Euler(0, 0, currentAngle));
        bul.GetComponent<BulletBehaviour>().angle = currentAngle;
        bul.GetComponent<BulletBehaviour>().speed = bulletSpeed;
        bul.GetComponent<BulletBehaviour>().damage = bulletDamage;
    }
}
