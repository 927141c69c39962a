/*
 * Moves a bullet along its own up axis every frame and removes it once it reaches the main
 * camera's screen edge. When it touches a Mob-tagged collider, it applies its damage through
 * MobHealth and destroys itself.
 */
using UnityEngine;

public class BulletBehaviour : MonoBehaviour
{
    public float angle;
    public float speed;
    public int damage;

    private void Start()
    {
        // Start runs after the code that spawned the bullet has set angle in the same frame, so
        // the heading used here is the turret's.
        transform.rotation = Quaternion.Euler(0f, 0f, angle);
    }

    private void Update()
    {
        // The step is scaled by timeScale, not deltaTime, so speed is in units per frame, and a
        // timeScale of 0 stops bullets in place.
        transform.Translate(new Vector3(0f, speed * Time.timeScale, 0f), Space.Self);

        // A position on any edge also counts as off-screen; for example, x equal to 0 or to
        // Screen.width destroys the bullet.
        if (Camera.main.WorldToScreenPoint(transform.position).x <= 0 ||
            Camera.main.WorldToScreenPoint(transform.position).x >= Screen.width ||
            Camera.main.WorldToScreenPoint(transform.position).y >= Screen.height ||
            Camera.main.WorldToScreenPoint(transform.position).y <= 0)
        {
            Destroy(gameObject);
        }

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Mob")
        {
            MobHealth health = collision.gameObject.GetComponent<MobHealth>();
            health.DamageToHealth(damage);
            Destroy(gameObject);
        }

    }
}
