/*
 * At Start, sends the assigned NavMeshAgent once toward the position of the GameObject named
 * EndPoint.
 */
using UnityEngine;
using UnityEngine.AI;

public class AutoPath : MonoBehaviour
{
    public NavMeshAgent agent;

    void Start()
    {
        Vector3 endpoint = GameObject.Find("EndPoint").transform.position;
        agent.SetDestination(endpoint);
    }
}
