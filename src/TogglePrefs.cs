/*
 * Keeps a Toggle in step with an int PlayerPrefs key, 1 for on and 0 for off. Awake loads the key
 * and then saves it back through ChangePrefs, so an unset key is stored as 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class TogglePrefs : MonoBehaviour
{
	public string prefsName;
	public Toggle toggle;
	private int prefs;

	void Awake()
	{
		prefs = PlayerPrefs.GetInt(prefsName);
		if (toggle)
		{
			if (prefs == 1)
			{
				toggle.isOn = true;
			}
			else
			{
				toggle.isOn = false;
			}
		}
		ChangePrefs();
	}

	public void ChangePrefs()
    {
		if (toggle.isOn)
        {
			PlayerPrefs.SetInt(prefsName, 1);
        }
		else
        {
			PlayerPrefs.SetInt(prefsName, 0);
		}
		prefs = PlayerPrefs.GetInt(prefsName);
	}
}
