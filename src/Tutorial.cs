/*
 * Plays the tutorial by setting the "displayTutorial" trigger on the Animator on this same
 * GameObject.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    public void DisplayTutorial()
    {
        gameObject.GetComponent<Animator>().SetTrigger("displayTutorial");
    }
}
