/*
 * Loads scenes asynchronously and exposes the load as a percentage. It survives scene changes, so
 * it can finish the loads it starts. LoadScene stops any coroutine this component is running
 * before it begins. LoadSceneWithLoadingScreen shows "LoadingScene" first and then loads the
 * target. FadeOut is a separate coroutine that fades an image.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneLoaderAsync : MonoBehaviour
{
    /// <summary>
    /// Unity's progress reaches 0.9 when loading is done and only activation remains, so dividing
    /// by 0.9 and clamping maps it to 0 to 100; for example, 0.45 reads as 50.
    /// </summary>
    public float loadingProgress { get; private set; }
    public Image img;
    private void Awake()
    {
        DontDestroyOnLoad(this);
    }

    public void LoadSceneWithLoadingScreen(string sceneName)
    {
        StartCoroutine(LoadSceneInOrder(sceneName));
    }
    public void LoadScene(string sceneName)
    {
        // Stopping coroutines first cancels any earlier load, ordered sequence or fade that this
        // component is still running.
        StopAllCoroutines();
        StartCoroutine(LoadSceneAsync(sceneName));
    }

    private IEnumerator LoadSceneInOrder(string sceneName)
    {
        // Waiting on the AsyncOperation holds the sequence until LoadingScene has finished
        // loading.
        yield return SceneManager.LoadSceneAsync("LoadingScene");
        yield return StartCoroutine(LoadSceneAsync(sceneName));
    
    }
    private IEnumerator LoadSceneAsync(string sceneName)
    {
        AsyncOperation asyncScene = SceneManager.LoadSceneAsync(sceneName);

        asyncScene.allowSceneActivation = true;

        while (!asyncScene.isDone)
        {
            loadingProgress = Mathf.Clamp01(asyncScene.progress / .9f) * 100;

            if (asyncScene.progress >= 0.9f)
            {
                asyncScene.allowSceneActivation = true;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Lowers a from 255 by a growing step each frame, written as alpha a / 255, and at 0 writes a
    /// transparent colour and stops.
    /// </summary>
    public IEnumerator FadeOut(Image image)
    {
        img = image;
        print("start");
        float t = 1f;
        float a = 255f;
        // t only ever grows, so the loop ends through the yield break once a reaches 0.
        while (t > 0f)
        {
            print("loop");
            // The amount taken off a grows each frame. At 60 fps the steps are about 1.02, 1.03
            // and so on, so a reaches 0 on about frame 125, roughly two seconds.
            t += Time.deltaTime;
            a -= t;
            if (a <= 0)
            {
                a = 0;
                image.color = new Color(image.color.r, image.color.g, image.color.b, a);
                print("end");
                yield break;
            }
            image.color = new Color(image.color.r, image.color.g, image.color.b, a / 255f);
            yield return (null);
        }
    }
}
