/*
 * Holds a notification title and message text, and receives the application-pause callback.
 */
using UnityEngine;

public class Notify : MonoBehaviour
{

    string title = "PainDefenders";
    string content = "Hey, zullen we je pijn meten?";

    void OnApplicationPause(bool isPause) {
    }
}
