/*
 * Runs the in-game HUD. Pause, resume and speed-up read and set the LevelManager's time speed, and
 * pausing also sets the static gameIsPaused flag. Start caches the LevelManager, found by its tag,
 * along with the current and next build indices. It also sets each shop turret's sprite from the
 * skin name saved in PlayerPrefs. GameOver shows the final score, and the remaining methods load
 * the same scene, the next scene or the menu.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InGameGUIScript : MonoBehaviour
{
    SkinManager skinManager;
    public static bool gameIsPaused = false;

    public GameObject guiBtns;
    public GameObject guiInfo;
    public GameObject pausedGameUI;
    public GameObject shopBtn;
    public GameObject pauseBtn;
    public GameObject speedUpBtn;
    public GameObject upgradeBtn;
    public GameObject shopPanel;
    public TextMeshProUGUI gameSpeedDisplay;
    public GameObject gameOverScreen;
    public GameObject rewardScreen;
    public GameObject nextLevelBtn;

    private GameObject levelManagerObject;
    private LevelManager LevelManagerScript;
    [SerializeField] private TextMeshProUGUI endScoreDisplay;

    private int totalBuildScenes = 0;
    private int buildScene = 0;
    private int nextScene = 0;
    private int currentScene = 0;


    // Start is called before the first frame update
    void Start()
    {
        skinManager = FindObjectOfType<SkinManager>();

        levelManagerObject = GameObject.FindGameObjectWithTag("LevelManager");
        LevelManagerScript = levelManagerObject.GetComponent<LevelManager>();

        currentScene = SceneManager.GetActiveScene().buildIndex;

        totalBuildScenes = SceneManager.sceneCountInBuildSettings;
        buildScene = SceneManager.GetActiveScene().buildIndex;
        // GameHasNextLevel compares this index with the build scene count. For example, with 5
        // scenes and the current index at 4, nextScene is 5, so there is no next level.
        nextScene = buildScene + 1;

        foreach(GameObject g in shopPanel.GetComponent<TurretShopButton>().turrets)
        {
            // The key is "Current" plus the turret's name; turrets with no saved key keep their
            // current sprite.
            if (PlayerPrefs.HasKey("Current" + g.name))
            {
                string skin = PlayerPrefs.GetString("Current" + g.name);

                // Skin names containing "Basic" are looked up in defaultSkins, and all others in
                // skins.
                if (skin.Contains("Basic")) {
                    g.GetComponent<Image>().sprite = skinManager.findSprite(skin, skinManager.defaultSkins);

                }
                else {
                    g.GetComponent<Image>().sprite = skinManager.findSprite(skin, skinManager.skins);

                }
            }
        }

    }

    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame, so speed changes from any caller show up, for example as "2x".
        gameSpeedDisplay.SetText(LevelManagerScript.GameTimeSpeed + "x");

    }


    public void PauseGame()
    {
        pausedGameUI.SetActive(true);
        pauseBtn.SetActive(false);
        // A speed of 0 also sets Time.timeScale to 0, which freezes timers and movement driven by
        // scaled deltaTime.
        LevelManagerScript.SetGameTimeSpeed(0);
        gameIsPaused = true;

        shopBtn.SetActive(false);

        Debug.Log("Pause");
    }

    public void ResumeGame()
    {
        pausedGameUI.SetActive(false);
        pauseBtn.SetActive(true);
        LevelManagerScript.SetGameTimeSpeed(1);
        gameIsPaused = false;

        shopBtn.SetActive(true);


    }

    public void SpeedUp()
    {
        // Cycles 1 to 2 to 3 and back to 1. Any other value, including 0 while paused, resets to
        // 1.
        switch (LevelManagerScript.GameTimeSpeed)
        {
            case 1:
                LevelManagerScript.SetGameTimeSpeed(2);
                break;
            case 2:
                LevelManagerScript.SetGameTimeSpeed(3);
                break;
            default:
                LevelManagerScript.SetGameTimeSpeed(1);
                break;

        }
    }

    public void PlayAgain()
    {
        SceneManager.LoadScene(currentScene);
    }

    public void StartNextLevel()
    {

        if (GameHasNextLevel())
        {
            SceneManager.LoadScene(nextScene);
        }
        else
        {
           // When no build index follows, play returns to the menu scene, loaded by name.
           SceneManager.LoadScene("NewMenuScene 1");
        }
    }

    private bool GameHasNextLevel()
    {
        if (nextScene < totalBuildScenes)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void GameOver(int score)
    {
        endScoreDisplay.text = "SCORE " + score.ToString();
        guiBtns.SetActive(false);
        guiInfo.SetActive(false);

        // On the last build scene, the next-level button stays hidden.
        if(GameHasNextLevel() == false)
        {
            nextLevelBtn.SetActive(false);
        }

        gameOverScreen.SetActive(true);
    }

    public void DisableGUI()
    {
        this.gameObject.SetActive(false);
    }

    public void EnableGUI()
    {
        this.gameObject.SetActive(true);
    }

    public void QuitToMenu() {
        // Single mode unloads every open scene before the menu loads.
        SceneManager.LoadScene("NewMenuScene 1", LoadSceneMode.Single);
        Debug.Log("Quitting Game");
    }
}
