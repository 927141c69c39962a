/*
 * Replaces the turret's single shot with a pair of bullets. Both spawn at the turret's position
 * and rotation and carry its angle, speed and damage. Each is then pushed a quarter unit to one
 * side of its heading.
 */
using UnityEngine;

public class BasicGoldTurretScript : TurretScript
{
    public override void Fire()
    {
        GameObject bul = Instantiate(bullet, transform.position, Quaternion.Euler(0, 0, currentAngle));
        bul.GetComponent<BulletBehaviour>().angle = currentAngle;
        bul.GetComponent<BulletBehaviour>().speed = bulletSpeed;
        bul.GetComponent<BulletBehaviour>().damage = bulletDamage;
        // Translate works in local space by default, so this offset is sideways to the bullet's
        // heading. The second bullet moves the same distance the other way, leaving 0.5 units
        // between them.
        bul.transform.Translate(-new Vector3(0.25f, 0, 0));

        GameObject bul2 = Instantiate(bullet, transform.position, Quaternion.Euler(0, 0, currentAngle));
        bul2.GetComponent<BulletBehaviour>().angle = currentAngle;
        bul2.GetComponent<BulletBehaviour>().speed = bulletSpeed;
        bul2.GetComponent<BulletBehaviour>().damage = bulletDamage;
        bul2.transform.Translate(new Vector3(0.25f, 0, 0));
    }
}
