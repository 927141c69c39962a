/*
 * Continue loads the scene named "Level 1" through the SceneLoaderAsync found on Awake.
 */
using UnityEngine;

public class ContinueScript : MonoBehaviour
{
    SceneLoaderAsync sceneLoader;

    void Awake() {
       sceneLoader = FindObjectOfType<SceneLoaderAsync>();
    }

    public void Continue()
    {
        sceneLoader.LoadScene("Level 1");
    }
}
