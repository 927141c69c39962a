/*
 * Exposes an inspector-assigned Path object through GetPath.
 */
using UnityEngine;

public class Spawns : MonoBehaviour
{
    public GameObject Path;


    public GameObject GetPath()
    {
        return Path;
    }

}
