/*
 * Counts the level timer down in scaled time, spawns mobs while time remains, and ends the level
 * when the timer reaches zero. Every frame it copies GameTimeSpeed into Time.timeScale, so setting
 * the field directly takes effect on the next frame.
 */
using TMPro;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public float levelDuration = 300;
    public float GameTimeSpeed = 1;
    [SerializeField] private TextMeshProUGUI timerText;
    public bool GameIsOver = false;
    private MobSpawner mobSpawner;
    private ScoreManager scoreManager;


    void Start()
    {
        mobSpawner = GetComponent<MobSpawner>();
        scoreManager = FindObjectOfType<ScoreManager>();
    }

    // Update is called once per frame
    void Update()
    {
        Time.timeScale = GameTimeSpeed;

        // The remaining seconds are split for display; for example, 125 becomes 2 and 5, shown as
        // 02:05.
        int minutes = Mathf.FloorToInt(levelDuration / 60);
        int seconds = Mathf.FloorToInt(levelDuration - minutes * 60);

        if (levelDuration <= 0)
        {
            // The GameIsOver flag makes GameOver run only once, even though this branch is reached
            // every frame after time runs out.
            if (GameIsOver == false)
            {
                GameIsOver = true;
                GameOver();
            }
        }

        else {
            SpawnMobs();
            string formattedTime = string.Format("{00:00}:{1:00}", minutes, seconds);
            // deltaTime is scaled, so at speed 2 the timer runs twice as fast as real time, and at
            // speed 0 it stops.
            levelDuration -= Time.deltaTime;
            if (timerText != null) {
                if (formattedTime != null)
                {
                    timerText.text = formattedTime;
                }
            }
        }

        if (Debug.isDebugBuild)
        {
            if (Input.GetKeyDown(KeyCode.M))
            {
                // In debug builds only, pressing M ends the level at once.
                levelDuration = 0;
            }
        }
    }

    public void SetGameTimeSpeed(float speed)
    {
        GameTimeSpeed = speed;
        Time.timeScale = GameTimeSpeed;
    }

    public void SpawnMobs()
    {
        mobSpawner.StartSpawningMobs();
    }

    public void GameOver()
    {
        // The HUD is found by the tag "InGameGUI"; setting the speed to 0 afterwards freezes the
        // game through Update.
        GameObject inGameGUI = GameObject.FindGameObjectWithTag("InGameGUI");
        InGameGUIScript inGameGUIScript = inGameGUI.GetComponent<InGameGUIScript>();


        inGameGUIScript.GameOver(scoreManager.Score);

        GameTimeSpeed = 0;

    }

}
