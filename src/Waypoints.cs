/*
 * Holds inspector-assigned waypoint transforms and returns that same array to every caller.
 */
using UnityEngine;

public class Waypoints : MonoBehaviour
{

    public Transform[] waypoints;

    public Transform[] GetWaypoints()
    {
        return waypoints;
    }
        


}
