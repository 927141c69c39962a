/*
 * Moves the object one world unit left every frame, whatever the frame time.
 */
using UnityEngine;

public class BulletPhysics : MonoBehaviour
{
    void Start() 
    {

    }

    void Update()
    {
        transform.position += Vector3.left; 
    }
}
