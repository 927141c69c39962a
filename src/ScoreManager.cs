/*
 * Holds the score and gold. Score is floored at 0, and purchases that would take gold below 0 are
 * refused, leaving gold unchanged. Gold starts at 100, plus 50 when a TutorialManager exists in
 * the scene at Start.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    public int Score { get; private set; }
    public int Gold { get; private set; }

    private void Start()
    {
        Gold = 100;
        if (FindObjectOfType<TutorialManager>()) Gold += 50;
    }

    public void AddScore(int amount)
    {
        Score += amount;
    }
    public void AddGold(int amount)
    {
        Gold += amount;
    }
    public void SubtractScore(int amount)
    {
        Score -= amount;
        if (Score < 0) Score = 0;
    }
    // return false if illegal price
    public bool SubtractGold(int amount)
    {
        // For example, with 30 gold a price of 50 fails and gold stays at 30, while a price that
        // brings gold to exactly 0 is allowed.
        if (Gold - amount < 0)
        {
            Debug.LogError("Illegal purchase made, gold < 0");
            return false;
        }
        else
        {
            Gold -= amount;
            return true;
        }
    }


}
