/*
 * Rewrites the score and gold labels every frame, reading from a ScoreManager that must sit on the
 * same GameObject.
 */
using UnityEngine;
using TMPro;

public class ScoreUI : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI scoreText = null;
    [SerializeField] private TextMeshProUGUI goldText = null;
    private ScoreManager scoreManager;

    private void Awake()
    {
        scoreManager = GetComponent<ScoreManager>();
    }

    void Update()
    {
        scoreText.text = "Score: " + scoreManager.Score;
        goldText.text = "Goud: " + scoreManager.Gold;
    }
}
