/*
 * Main-menu buttons. Awake finds the async scene loader, and Start finds the pain manager and
 * chart and fades in every Fade panel in the scene. Play routes by whether a "Measurements"
 * preference exists and by painManager.firstTime, and SaveData stores the chart's average before
 * moving on.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuUI : MonoBehaviour
{
    SceneLoaderAsync sceneLoader;
    public Chart chart;
    PainManager painManager;

    private void Awake()
    {
        sceneLoader = FindObjectOfType<SceneLoaderAsync>();
    }

    private void Start()
    {
        painManager = FindObjectOfType<PainManager>();
        chart = FindObjectOfType<Chart>();

        Fade[] panels = FindObjectsOfType<Fade>();
        foreach (Fade panel in panels)
        {
            panel.FadeIn();
        }
    }

    public void LoadScene(string sceneName)
    {
        sceneLoader.LoadScene(sceneName);
    }

    public void LoadFirstLevel()
    {
        // No key sends the player to PainMeasureNew and sets firstTime. A key with firstTime set
        // sends them to TutorialLevel and clears it. A key with firstTime clear goes to Level 1.
        if (PlayerPrefs.HasKey("Measurements") && !painManager.firstTime)
        {
            sceneLoader.LoadScene("Level 1");
        }
        else if (!PlayerPrefs.HasKey("Measurements"))
        {
            sceneLoader.LoadScene("PainMeasureNew");
            painManager.firstTime = true;
        }
        else
        {
            sceneLoader.LoadScene("TutorialLevel");
            painManager.firstTime = false;
        }
    }

    public void SaveData()
    {
        // The average is rounded to two decimals as a double and then cast, so 3.456 is stored as
        // 3.46.
        painManager.StorePainValue((float)System.Math.Round(chart.avarageMeasuredPain, 2));
        LoadScene("PainAreaScene");
    }

    public void Exit()
    {
        Application.Quit();
    }
}
