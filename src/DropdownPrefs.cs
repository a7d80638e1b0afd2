/*
 * Mirrors a dropdown's selected index in an int PlayerPrefs key: Start loads it and ChangePrefs
 * saves it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropdownPrefs : MonoBehaviour
{
	public string prefsName;
	public Dropdown dropdown;

	void Start()
	{
		if (dropdown)
		{
			dropdown.value = PlayerPrefs.GetInt(prefsName);
		}
	}

	public void ChangePrefs()
	{
		PlayerPrefs.SetInt(prefsName, dropdown.value);
	}
}
