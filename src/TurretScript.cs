/*
 * Base turret behaviour that other turret scripts extend, changing the shot pattern by overriding
 * Fire. Each frame it aims at the nearest Mob within range and fires on a cooldown. It draws its
 * range as a LineRenderer circle and redraws it whenever range changes. Clicking the turret
 * selects it, shows the circle, and points the shared UpgradePanel at it. A later click outside
 * the panel deselects it.
 */
using System.Collections.Generic;
using UnityEngine;

public class TurretScript : MonoBehaviour
{
    [Header("Angle and Position")]
    public float currentAngle;
    protected float currentRange;

    /// <summary>
    /// Range the circle was last drawn with, so Update can spot changes to range, for example from
    /// an upgrade, and redraw.
    /// </summary>
    protected float m_range;

    [Header("Tower stats")]
    public int level = 0;
    public float range = 5;
    protected float standardRange = 1;
    public float cooldown = 1;
    protected float currentCooldown = 1;
    public float bulletSpeed = 0.4f;
    public int bulletDamage = 10;

    [Header("Target")]
    public GameObject closestEnemy;
    protected Camera cam;
    protected GameObject[] enemies;

    [Header("Debug")]
    public bool canSelect = true;

    protected List<GameObject> bullets = new List<GameObject>();

    [Header("Objects")]
    public GameObject bullet;

    [Header("UI")]
    public GameObject gameUI;

    public GameObject upgradeUI;

    protected LineRenderer line;

    [Header("Line stuff")]
    public int segments = 50;
    /// <summary>
    /// circleSpawned means this turret is selected with its circle shown. inCircle means the
    /// pointer has not left the turret since the click that selected it, which stops that same
    /// click from deselecting it.
    /// </summary>
    protected bool circleSpawned = false;
    protected bool inCircle = false;

    protected CircleCollider2D collider;

    void Start()
    {
        m_range = range;
        currentRange = range;
        currentAngle = Random.Range(0, 180);
        transform.Translate(0, 0, -0.1f);
        cam = Camera.main;
        gameUI = GameObject.FindGameObjectWithTag("InGameGUI");
        // upgradeUI is taken from InGameGUIScript's upgradeBtn when that script exists; otherwise
        // it keeps the inspector value. Both Update and OnMouseDown use it.
        if (FindObjectOfType<InGameGUIScript>() != null) upgradeUI = FindObjectOfType<InGameGUIScript>().upgradeBtn;
        line = gameObject.GetComponent<LineRenderer>();
        line.enabled = false;

        // One point more than segments lets the last point land back on the first and close the
        // circle; 50 segments give 51 points.
        line.positionCount = segments + 1;
        // Local space keeps the circle centred on the turret and moving with its transform.
        line.useWorldSpace = false;
        CreatePoints();

        collider = gameObject.GetComponent<CircleCollider2D>();
    }

    public virtual void Update()
    {
        if (range != m_range)
        {
            UpdateRange();
            m_range = range;
        }


        // Once selected, and after the pointer has left the turret, a left click outside the panel
        // deselects. The panel is also hidden only when it belongs to this turret, so another
        // turret's open panel stays open.
        if (circleSpawned && !inCircle)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (!upgradeUI.GetComponent<UpgradePanel>().IsMouseOver() && upgradeUI.GetComponent<UpgradePanel>().currentTurret == this)
                {
                    circleSpawned = false;
                    line.enabled = false;
                    upgradeUI.SetActive(false);
                }
                else if (!upgradeUI.GetComponent<UpgradePanel>().IsMouseOver())
                {
                    circleSpawned = false;
                    line.enabled = false;
                }
            }
        }

        // Same nearest-Mob search as in Turret, measured from this transform. closestEnemy is only
        // replaced here, never cleared.
        enemies = GameObject.FindGameObjectsWithTag("Mob");
        float dist = Mathf.Infinity;
        foreach (GameObject i in enemies)
        {
            if (dist > Vector3.Distance(i.transform.position, transform.position))
            {
                dist = Vector3.Distance(i.transform.position, transform.position);
                closestEnemy = i;
            }
        }

        if (closestEnemy != null)
            if (Vector3.Distance(closestEnemy.transform.position, transform.position) <= range)
            {
                // Negated Atan2(dx, dy) makes the turret's up axis face the target; for example, a
                // target straight below gives 180 or -180.
                currentAngle = -Mathf.Atan2(closestEnemy.transform.position.x - transform.position.x, closestEnemy.transform.position.y - transform.position.y) * Mathf.Rad2Deg;

                transform.rotation = Quaternion.Euler(0f, 0f, currentAngle);
                // The cooldown only counts down while a target is in range, and it is reset before
                // this frame's decrement.
                if (currentCooldown <= 0f)
                {
                    Fire();
                    currentCooldown = cooldown;
                }
                currentCooldown -= Time.deltaTime;
            }

    }

    public void UpdateRange()
    {
        CreatePoints();
    }

    /// <summary>
    /// Default shot: one bullet at the turret's position and rotation, carrying its angle, speed
    /// and damage.
    /// </summary>
    public virtual void Fire()
    {
        GameObject bul = Instantiate(bullet, transform.position, Quaternion.Euler(0, 0, currentAngle));
        bul.GetComponent<BulletBehaviour>().angle = currentAngle;
        bul.GetComponent<BulletBehaviour>().speed = bulletSpeed;
        bul.GetComponent<BulletBehaviour>().damage = bulletDamage;
    }

    /// <summary>
    /// Places segments + 1 points on a circle of radius range, starting 20 degrees clockwise from
    /// +y. Using sin for x and cos for y makes the points run clockwise. For example, with range 5
    /// the first point is about (1.71, 4.70).
    /// </summary>
    public void CreatePoints()
    {
        float x;
        float y;
        float angle = 20;

        for (int i = 0; i < (segments + 1); i++)
        {
            x = Mathf.Sin(Mathf.Deg2Rad * angle) * range;
            y = Mathf.Cos(Mathf.Deg2Rad * angle) * range;
            line.SetPosition(i, new Vector3(x, y, 0));
            angle += (360f / segments);
        }
    }

    protected void OnMouseDown()
    {
        // Ignored while the turret is already selected or when canSelect is off.
        if (!circleSpawned && canSelect)
        {
            line.enabled = true;
            circleSpawned = true;
            inCircle = true;
            // The panel is turned off, pointed at this turret and restarted before it is turned
            // back on, so it shows this turret's state.
            upgradeUI.SetActive(false);
            upgradeUI.GetComponent<UpgradePanel>().currentTurret = this;
            upgradeUI.GetComponent<UpgradePanel>().Restart();
            upgradeUI.SetActive(true);
        }
    }

    /// <summary>
    /// Leaving the turret arms the click-outside check in Update.
    /// </summary>
    protected void OnMouseExit()
    {
        if (circleSpawned)
        {
            inCircle = false;
        }
    }
}
