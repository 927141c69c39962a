/*
 * StartMission keeps this object alive across scene loads and loads a random level. The
 * sceneLoaded handler subscribed in Start then finds that scene's LevelManager. From then on,
 * Update shows the reward screen while the level reports GameIsOver.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[DisallowMultipleComponent]
public class MissionController : MonoBehaviour
{

    private Scene missionLevel;
    private InGameGUIScript InGameGUIScript;
    private bool missionStarted;
    [SerializeField] GameObject rewardScreen;
    private LevelManager levelManager;

    // On activation/awake
    void Start()
    {
        missionStarted = false;
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void Update()
    {
        if (missionStarted) { 
            if (levelManager.GameIsOver)
            {
                rewardScreen.SetActive(true);
            }
        }
    }
    public void LoadRandomLevel()
    {
        int executingLevelNumber;

        // Integer Range excludes the upper bound, so the level is "Level 1" to "Level 8".
        executingLevelNumber = Random.Range(1, 9);
        SceneManager.LoadScene("Level " + executingLevelNumber);
        missionLevel = SceneManager.GetSceneByName("Level " + executingLevelNumber);
    }

    public void StartMission()
    {
        DontDestroyOnLoad(this);
        LoadRandomLevel();
        Debug.Log(missionLevel.name);
    }

    void OnSceneLoaded(Scene aScene, LoadSceneMode aMode)
    {
        missionStarted = true;

        // Runs for every loaded scene, and each one needs an object tagged LevelManager that
        // carries that component.
        var foundObjectWithTag = GameObject.FindGameObjectWithTag("LevelManager");
        levelManager = foundObjectWithTag.GetComponent<LevelManager>();
    }

    void OnDestroy()
    {
        // Unsubscribes so the static event no longer calls into a destroyed instance.
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }
}
