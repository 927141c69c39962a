/*
 * Mutes or unmutes the AudioSource on the object tagged MusicPlayer and swaps this button's
 * speaker icon to match. Start reads the current mute state, so the icon matches whatever state
 * was already set.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicSwitch : MonoBehaviour
{
    private bool isPlayingMusic;
    public Sprite speakerOn;
    public Sprite speakerOff;
    GameObject musicPlayerObject;
    AudioSource audioSource;

    void Start()
    {
        musicPlayerObject = GameObject.FindWithTag("MusicPlayer");
        audioSource = musicPlayerObject.GetComponent<AudioSource>();

        if (audioSource.mute == false){
            isPlayingMusic = true;
            MusicSoundOn();
        }
        else {
            isPlayingMusic = false;
            MusicSoundOff();
        }
    }

    /// <summary>
    /// Muting leaves the clip playing silently, so unmuting resumes at the current point rather
    /// than restarting.
    /// </summary>
    public void MusicSoundToggle()
    {
        if (isPlayingMusic)
        {
            MusicSoundOff();
            isPlayingMusic = false;
        }
        else
        {
            MusicSoundOn();
            isPlayingMusic = true;
        }
    }

    public void MusicSoundOn()
    {
        audioSource.mute = false;
        gameObject.GetComponent<Image>().sprite = speakerOn;
    }

    public void MusicSoundOff()
    {
        audioSource.mute = true;
        gameObject.GetComponent<Image>().sprite = speakerOff;
    }
}
