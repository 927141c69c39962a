/*
 * While any key or mouse button is held, the loader is asked every frame to load the menu scene.
 */
using UnityEngine;

public class PressAnyKey : MonoBehaviour
{
    [SerializeField] private SceneLoaderAsync sceneLoader = null;

    private void Update()
    {
        if (Input.anyKey)
        {
            sceneLoader.LoadScene("NewMenuScene 1");
        }
    }
}
