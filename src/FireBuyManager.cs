using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Dialog for buying the flamethrower for the selected tank; its price is the base cost scaled by
/// that tank's cost multiplier.
/// </summary>
public class FireBuyManager : MonoBehaviour
{
    public HangarManager hangar;
    public Text nameText;
    public string nameString;
    public Text costText;
    public string costString;
	public float cost = 8000f;
	public Text infoText;
	public string infoString;
	public string notEnoughMoneyString;
	public Color normalColor;
	public Color redColor;
	public Button buyButton;

    public void Open()
    {
		// Записывает нужный префс в новую переменную
		string coinsName = hangar.coins.coinsPrefs;
		// Меняет ее значение на текущее количество монет
		int coinsCount = PlayerPrefs.GetInt(coinsName);
		// Записывает индекс выбранного танка в новую переменную
		int t = hangar.tankIndex;
        nameText.text = nameString;
		// The price is rounded the same way here, in the check below and in Buy, so the shown,
		// checked and charged amounts match; e.g. 8000 * 1.25 = 10000.
		costText.text = costString + Mathf.RoundToInt(cost * hangar.tanks[t].costMultiple);
		// Если количество монет больше или равно цене танка, то
		if (coinsCount >= Mathf.RoundToInt(cost * hangar.tanks[t].costMultiple))
		{
			// инфо текст = строка покупки
			infoText.text = infoString;
			// цвет инфо текста = стандартному цвету
			infoText.color = normalColor;
			// кнопка покупки активна
			buyButton.interactable = true;
		}

		// Если количество монет меньше цены танка, то
		if (coinsCount < Mathf.RoundToInt(cost * hangar.tanks[t].costMultiple))
		{
			// инфо текст = строка нехватки средств
			infoText.text = notEnoughMoneyString;
			// цвет инфо текста = красному цвету
			infoText.color = redColor;
			// кнопка покупки неактивна
			buyButton.interactable = false;
		}
    }

	/// <summary>
	/// Does not recheck the balance; it relies on Open having disabled the button when coins are
	/// short.
	/// </summary>
	public void Buy()
	{
		// Записывает нужный префс в новую переменную
		string coinsPrefs = hangar.coins.coinsPrefs;
		// Записывает индекс выбранного танка в новую переменную
		int t = hangar.tankIndex;

		// Префсу деньги записывает новое значение
		PlayerPrefs.SetInt(
			// Префс денег
			coinsPrefs,
			// Текущее количество монет минус цена танка
			PlayerPrefs.GetInt(coinsPrefs) - Mathf.RoundToInt(cost * hangar.tanks[t].costMultiple)
			);
        // Marks the flamethrower as bought and preselects gun type 1, which SetGunPrefs then
        // toggles.
        PlayerPrefs.SetInt(hangar.tanks[t].tankPrefs + hangar.fireBuyPref, 1);
        PlayerPrefs.SetInt(hangar.tanks[t].tankPrefs + hangar.gunTypePrefs, 1);
        hangar.UpdateCoinsCount();
		// Called after the fire-buy key is set, so it toggles the gun type instead of reopening
		// this dialog.
		hangar.SetGunPrefs();
	}
}
