/*
 * Keeps this object alive across scene loads, unless Awake finds more than one MusicPlayer, in
 * which case it destroys itself.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class MusicPlayer : MonoBehaviour
{
    void Awake() {
        int numMusicPlayers = FindObjectsOfType<MusicPlayer>().Length;
        if(numMusicPlayers > 1){
            Destroy(gameObject);
        }
        else{
            DontDestroyOnLoad(gameObject);
        }

    }

}
