/*
 * Lets the Escape key toggle an exit menu, with a start-up delay so the key is ignored early on.
 * Exit closes the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ExitMenu : MonoBehaviour
{
    public MenuController exitMenu;
    public float workTime = .5f;
    private bool work = false;

    void Start()
    {

    }

    void Update()
    {
        // Time.time counts from the start of the game, so after workTime seconds the flag stays
        // true.
        if (Time.time >= workTime)
        {
            work = true;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // While work is false this call does nothing.
            OnApplicationPause();
        }
    }

    public void OnApplicationPause()
    {
        if(work)
        {
            exitMenu.SwitchMenu();
        }
    }

    public void Exit()
    {
        Application.Quit();
    }
}
