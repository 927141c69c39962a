using UnityEngine;

/// <summary>
/// Moves the mob through its waypoints and charges score when it reaches the last one.
/// </summary>
public class MobPath : MonoBehaviour
{
    ScoreManager scoreManager;

    public float speed;
    private Transform[] Wpoints;
    private int waypointIndex = 0;
    // Start is called before the first frame update

    void Start()
    {
        scoreManager = FindObjectOfType<ScoreManager>();
    }

    // Update is called once per frame
    void Update()
    {
       if(this.gameObject != null)
        {
            if (Vector2.Distance(transform.position, Wpoints[waypointIndex].position) < 0.1f)
            {
                // Reaching the last waypoint costs 100 score and destroys the mob here, so
                // MobHealth gives no kill reward for it.
                if (waypointIndex < Wpoints.Length - 1)
                {
                    waypointIndex++;
                }
                else
                {
                    this.gameObject.GetComponent<MobHealth>().healthBar.SetSize(0);
                    Destroy(this.gameObject);
                    if (scoreManager != null) scoreManager.SubtractScore(100);
                }

            }
            transform.position = Vector2.MoveTowards(transform.position, Wpoints[waypointIndex].position, speed * Time.deltaTime);

            // LookAt plus the fixed rotations turn a 3D facing into a z-only 2D heading, flipped
            // when the target is to the left.
            transform.LookAt(Wpoints[waypointIndex].position);
            transform.Rotate(0f, -90f, -180f);
            if (transform.position.x - Wpoints[waypointIndex].position.x > 0)
            {
                transform.Rotate(0f, 0, -180);
            }
            transform.rotation = Quaternion.Euler(0, 0, transform.rotation.eulerAngles.z);


        }
    }

    public void SetPathWaypoints(Transform[] waypoints)
    {
        foreach(Transform t in waypoints)
        {
        }
        // Keeps the array itself, so later changes to it affect this mob.
        Wpoints = waypoints;
    }

    private void OnDestroy()
    {
    }

}
