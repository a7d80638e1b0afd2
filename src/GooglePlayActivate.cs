/*
 * Turns on the Google Play Games platform at Start and signs in the local user. If sign-in fails,
 * it opens the error menu unless the stored PlayGamesShowing flag is 1. ShowingPrefs writes that
 * flag from a bool.
 */
using UnityEngine;
using GooglePlayGames;

public class GooglePlayActivate : MonoBehaviour
{
	public MenuController errorMenu;
	private int menuActive;
	void Start()
	{
		PlayGamesPlatform.Activate();

		// authenticate user:
		Social.localUser.Authenticate((bool success) =>{
			if (success)
			{
				Debug.Log("You've successfully logged in");
			}
			else
			{
				Debug.Log("Login failed for some reason");
				// A missing key reads as 0, so the error menu opens until ShowingPrefs(true) has
				// been called.
				if (PlayerPrefs.GetInt("PlayGamesShowing") == 0)
                {
					errorMenu.SwitchMenu();
                }
			}
		});
	}

	public void ShowingPrefs(bool i)
    {
		if (i)
        {
			PlayerPrefs.SetInt("PlayGamesShowing", 1);
        }
        else
        {
			PlayerPrefs.SetInt("PlayGamesShowing", 0);
        }
    }

	void Update()
	{
	}
}
