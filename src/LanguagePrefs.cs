/*
 * Keeps the language index in PlayerPrefs. Awake shows the stored index in the dropdown, and
 * ChangeLanguagePrefs saves a new index and passes it on to the manager.
 */
using UnityEngine;

public class LanguagePrefs : MonoBehaviour
{
	public string prefsName = "GameLanguage";
	public LanguageManager manager;
	public UnityEngine.UI.Dropdown languageDropdown;

	private void Awake()
	{
		if (languageDropdown)
		{
			languageDropdown.value = PlayerPrefs.GetInt(prefsName);
		}
	}

	public void ChangeLanguagePrefs(int i)
	{
		PlayerPrefs.SetInt(prefsName, i);
		if (manager)
		{
			manager.ChangeLanguage(i);
		}
	}
}
