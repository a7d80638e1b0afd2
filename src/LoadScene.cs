/*
 * Loads scenes by name or reloads the active one. It also resets the time scale in Awake, so a
 * scene entered from a paused state runs at normal speed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour
{
    void Awake()
    {
        Time.timeScale = 1;
    }

    public void DoLoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    public void RestartScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
