/*
 * Stores music and overall volume in prefs and applies them. Music goes to one AudioSource and
 * overall volume to the global AudioListener. Awake restores both, and the setters save a value
 * and apply it at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeManager : MonoBehaviour
{
    public AudioSource music;
    public string musicPrefs;
    public string volumePrefs;

    void Awake()
    {
        if(music)
        {
            // A missing key reads as 0, so these values stay silent until they are set, for
            // example by the first-run setup at 0.5.
            music.volume = PlayerPrefs.GetFloat(musicPrefs);
        }

        AudioListener.volume = PlayerPrefs.GetFloat(volumePrefs);
    }

    public void SetMusicVolume(float value)
    {
        PlayerPrefs.SetFloat(musicPrefs, value);

        // The music source is optional, so the value is still saved when none is assigned.
        if (music)
        {
            music.volume = value;
        }
    }

    public void SetAudioVolume(float value)
    {
        PlayerPrefs.SetFloat(volumePrefs, value);
        AudioListener.volume = value;
    }
}
