using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Upgrade purchase dialog; the player can choose a target level above the current one and pay for
/// all steps at once.
/// </summary>
public class UpdateManager : MonoBehaviour
{
    public HangarManager hangar;
	public Button buyButton;
	[Header("Texts")]
	public Text nameText;
	public Text amountText;
    public string amountString;
    public Text costText;
    public string costString;
    public Text infoText;
	public int updateAmount = 0;
	public int updateIndex = 0;
    public float cost;
	public int updatesLimit = 6;

    public void Open(int UpdateIndex)
    {
		updateIndex = UpdateIndex;
        // Starts one level above the current level; updateCost[amount] must exist, so a maxed
        // upgrade must not be opened.
        updateAmount = hangar.updates[updateIndex].amount + 1;
        cost = Mathf.RoundToInt(hangar.updates[updateIndex].updateCost[updateAmount - 1] * hangar.tanks[hangar.tankIndex].costMultiple);
        costText.text = costString + cost;
        nameText.text = hangar.updates[updateIndex].updateName;
        amountText.text = amountString + updateAmount;
        infoText.text = hangar.updates[updateIndex].updateInfo;

		// Записывает нужный префс в новую переменную
		string prefs = hangar.coins.coinsPrefs;
		// Если префс больше или равно цене, то
		if (PlayerPrefs.GetInt(prefs) >= cost)
		{
			// кнопка покупки активна
			buyButton.interactable = true;
		}

		// если префс меньше цены, то
		else
		{
			// кнопка покупки неактивна
			buyButton.interactable = false;
		}
	}

	public void DoUpdate()
	{
		// Записывает нужный префс в новую переменную
		string prefs = hangar.coins.coinsPrefs;

		// Префсу монет записывает текущее количество монет и отнимает цену улучшения
		PlayerPrefs.SetInt(
			// название префса монет
			prefs,
			// количество монет минус цена улучшения
			PlayerPrefs.GetInt(prefs) - Mathf.RoundToInt(cost));

        hangar.UpdateCoinsCount();
		// Saves the target level; fill keys and coins are written separately.
		hangar.UpdateTank(updateIndex, updateAmount);
    }

	/// <summary>
	/// Raises the target, wrapping from the limit back to the next level.
	/// </summary>
	public void Up()
	{
		if (updateAmount < updatesLimit)
		{
			updateAmount++;
		}

		else
		{
			updateAmount = hangar.updates[updateIndex].amount + 1;
		}

		UpdateInfo();
	}

	/// <summary>
	/// Lowers the target, wrapping from the next level up to the limit.
	/// </summary>
	public void Down()
	{
		if (updateAmount > hangar.updates[updateIndex].amount + 1)
		{
			updateAmount--;
		}

		else
		{
			updateAmount = updatesLimit;
		}

		UpdateInfo();
	}

	/// <summary>
	/// Cost is the sum of each step from current to target, scaled then rounded; e.g. from 2 to 4
	/// with costs 100 and 150 and multiplier 2 gives 500.
	/// </summary>
	public void UpdateInfo()
    {
		amountText.text = amountString + updateAmount;
		cost = 0;

		for (int i = hangar.updates[updateIndex].amount; i < updateAmount; i++)
		{
			cost += hangar.updates[updateIndex].updateCost[i];
		}

		cost *= hangar.tanks[hangar.tankIndex].costMultiple;
		cost = Mathf.RoundToInt(cost);

		costText.text = costString + cost;
		infoText.text = hangar.updates[updateIndex].updateInfo;

		// Записывает нужный префс в новую переменную
		string prefs = hangar.coins.coinsPrefs;
		// Если префс больше или равно цене, то
		if (PlayerPrefs.GetInt(prefs) >= cost)
		{
			// кнопка покупки активна
			buyButton.interactable = true;
		}

		// если префс меньше цены, то
		else
		{
			// кнопка покупки неактивна
			buyButton.interactable = false;
		}
	}
}
