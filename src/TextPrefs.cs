/*
 * Sets a UI Text to the translation chosen by the stored language index, followed by the int
 * stored under prefsSecondary + prefsName.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextPrefs : MonoBehaviour
{
	public string[] translations;
	public string languagePrefsName = "GameLanguage";
	public string prefsSecondary;
	public string prefsName;
	public Text UIText;

	private void Start()
	{
		ChangeText();
	}

	public void ChangeText()
    {
		UIText.text = translations[PlayerPrefs.GetInt(languagePrefsName)] + PlayerPrefs.GetInt(prefsSecondary + prefsName);
	}
}
