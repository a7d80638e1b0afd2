/*
 * Runs a first-time tutorial, with progress saved in a prefs key. 0 means a new game, 1 means the
 * tutorial is running, and 2 means it is finished. On a new game it seeds the coin count, control
 * sizes and volumes, then moves to 1. SetStage switches the shown tutorial panel and text, and
 * EndTutorial saves 2 and hides them. The objects and info arrays are indexed together by stage.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
    public bool restart;
    public VolumeManager volumeManager;
    public string newGamePrefs = "GameStartPrefs";
    public string coinsPrefs = "CoinsCount";

    public GameObject parent;
    public MenuController[] objects;

    public Text infoText;
    public string[] info;

    public int coinsCount = 12000;
    private int gameStart = 0;
    private int index = 0;

    void Awake()
    {
        if(restart)
        {
            // Forces the first-run path on every load while restart is set.
            PlayerPrefs.SetInt(newGamePrefs, 0);
        }

        // A missing key reads as 0, so a fresh install takes the new-game branch.
        gameStart = PlayerPrefs.GetInt(newGamePrefs);

        if(gameStart == 0)
        {
            PlayerPrefs.SetInt(newGamePrefs, 1);
            gameStart = 1;
            PlayerPrefs.SetInt(coinsPrefs, coinsCount);

            PlayerPrefs.SetFloat("ControlsSizePrefs", 0.5f);
            PlayerPrefs.SetFloat("ButtonsSizePrefs", 0.5f);
            // Also saves both volumes through the volume manager's prefs keys.
            volumeManager.SetAudioVolume(0.5f);
            volumeManager.SetMusicVolume(0.5f);
        }

        // Runs right after the first-run branch sets gameStart to 1, so the tutorial starts in the
        // same Awake.
        if(gameStart == 1)
        {
            parent.SetActive(true);
            objects[0].SwitchMenu();
            infoText.text = info[0];
        }

        if(gameStart == 2)
        {
            parent.SetActive(false);
        }
    }

    public void SetStage(int stage)
    {
        if(gameStart == 1)
        {
            // Toggles the current panel off and the requested one on. stage must be a valid index
            // into both objects and info.
            objects[index].SwitchMenu();
            index = stage;
            objects[index].SwitchMenu();
            infoText.text = info[index];
        }
    }

    public void EndTutorial()
    {
        // After the tutorial ends, both SetStage and this method do nothing.
        if(gameStart == 1)
        {
            PlayerPrefs.SetInt(newGamePrefs, 2);
            gameStart = 2;
            objects[index].SwitchMenu();
            infoText.gameObject.SetActive(false);
        }
    }
}
