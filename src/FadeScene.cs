/*
 * On start, runs the scene's SceneLoaderAsync FadeOut coroutine on this object's Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeScene : MonoBehaviour
{
    SceneLoaderAsync sceneLoader;
    private void Start()
    {
        sceneLoader = FindObjectOfType<SceneLoaderAsync>();
        StartCoroutine(sceneLoader.FadeOut(GetComponent<Image>()));
    }

}
