/*
 * Mirrors a slider's value in a float PlayerPrefs key: Awake loads it and ChangePrefs saves it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderPrefs : MonoBehaviour
{
	public string prefsName;
	public Slider slider;

	private void Awake()
	{
		if (slider)
		{
			slider.value = PlayerPrefs.GetFloat(prefsName);
		}
	}

	public void ChangePrefs()
	{
		PlayerPrefs.SetFloat(prefsName, slider.value);
	}
}
