using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Dialog for buying the selected tank at its fixed tankCost, with no multiplier.
/// </summary>
public class TankBuyManager : MonoBehaviour
{
    public HangarManager hangar;
    public Text nameText;
    public string nameString;
    public Text costText;
    public string costString;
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
        string tankName = hangar.tanks[t].tankName;
        nameText.text = nameString + "\"" + tankName + "\"";
		// The shown price is the same tankCost compared and charged below, so they always match.
		costText.text = costString + hangar.tanks[t].tankCost;
		// Если количество монет больше или равно цене танка, то
		if (coinsCount >= hangar.tanks[t].tankCost)
		{
			// инфо текст = строка покупки
			infoText.text = infoString;
			// цвет инфо текста = стандартному цвету
			infoText.color = normalColor;
			// кнопка покупки активна
			buyButton.interactable = true;
		}

		// Если количество монет меньше цены танка, то
		if (coinsCount < hangar.tanks[t].tankCost)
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
	/// Does not recheck the balance; relies on Open having disabled the button when coins are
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
			PlayerPrefs.GetInt(coinsPrefs) - hangar.tanks[t].tankCost
			);
		// Префсу покупки танка записывает 1
		hangar.tanks[t].tankBuyed = true;
		// Saving 1 under the tank key is what Awake and MapsManager read as ownership.
		PlayerPrefs.SetInt(hangar.tanks[t].tankPrefs, 1);

		hangar.UpdateCoinsCount();
	}
}
