using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Applies the saved language index to texts, dropdown options and TextPrefs components.
/// </summary>
public class LanguageManager : MonoBehaviour
{
    public string prefsName = "GameLanguage";

	// Создает новый список текстов
	public List<Texts> texts = new List<Texts>();
	// Создает новый список дропдаунов
	public List<Dropdowns> dropdowns = new List<Dropdowns>();

	public TextPrefs[] textsPrefs;

	// При включении
	private void Awake()
	{
		// A missing key gives 0, so the first translation is the default.
		ChangeLanguage(PlayerPrefs.GetInt(prefsName));
	}

    /// <summary>
    /// index must be valid for every translations array and every options list.
    /// </summary>
    public void ChangeLanguage(int index)
    {
        for (int t = 0; t < texts.Count; t++)
        {
            if (texts[t] != null)
            {
                // Текст = переводу
                texts[t].text.text = texts[t].translations[index];
            }
        }

        for (int d = 0; d < dropdowns.Count; d++)
        {
            if (dropdowns[d] != null)
            {
                // Clearing the options resets the value, so the selected index is kept aside.
                int value = dropdowns[d].dropdown.value;
                // Удалить все опции дропдауна
                dropdowns[d].dropdown.ClearOptions();

                // Для каждода перевода в массиве
                for (int i = 0; i < dropdowns[d].options[index].translations.Length; i++)
                {
                    // Создаем опцию
                    Dropdown.OptionData newOption = new Dropdown.OptionData();
                    // Имя опции = переводу массива
                    newOption.text = dropdowns[d].options[index].translations[i];
                    // Добавляем опцию в лист дроп дауна
                    dropdowns[d].dropdown.options.Add(newOption);
                }
                dropdowns[d].dropdown.value = value;
                // The options list is rebuilt, so the caption is refreshed to show the selected
                // option's new text.
                dropdowns[d].dropdown.RefreshShownValue();
            }
        }

		for (int t = 0; t < textsPrefs.Length; t++)
		{
			if (textsPrefs[t] != null)
			{
					textsPrefs[t].ChangeText();
				}
		}
    }

	// Класс текста
	[System.Serializable]
	public class Texts
	{
		// текст
		public Text text;
		// переводы
		public string[] translations;
	}

	[System.Serializable]
	public class OptionTranslation
	{
		// переводы
		public string[] translations;
	}

	// Класс дропдаунов
	[System.Serializable]
	public class Dropdowns
	{
		// дропдаун
		public Dropdown dropdown;
		// переводы
		public List<OptionTranslation> options = new List<OptionTranslation>();
	}
}
