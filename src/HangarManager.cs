using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hangar state: tank ownership, upgrade levels and the secondary-gun choice, all stored in
/// PlayerPrefs under keys prefixed with each tank's tankPrefs.
/// </summary>
public class HangarManager : MonoBehaviour
{
    public MenuController menuController;
    public bool deleteUpdatesPrefs;
    public bool deleteTanksPrefs;
	// Инициализирует новую переменную монет в классе CoinsPrefs
	public CoinsPrefs coins;
	// Создает массив для смещений в улучшениях
	public float[] fillOffset;
	// Создает новый переливающийся градиент
	public Gradient updateGradient;
    // Создает перечень улучшений
    public List<Updates> updates = new List<Updates>();
    // Создает перечень танков
    public List<Tanks> tanks = new List<Tanks>();
	// Создает переменную индекса в массиве танков
	[SerializeField]
	public int tankIndex;
	// Кнопка покупки
	public Button tankBuyButton;

	/// <summary>
	/// Also the highest index read from fillOffset, so fillOffset needs at least updatesLimit + 1
	/// entries.
	/// </summary>
	public int updatesLimit = 6;

    [Header("Tanks Secondary Gun")]
    public string gunTypePrefs = "GunType";
    public string fireBuyPref = "FireBuy";

    public MenuController buyFireMenu;
    public FireBuyManager fireBuyManager;
    private int gunPref;
    private Image fireImage;
    private Image gunImage;
    public Button fireButton;
    public Button gunButton;
    public Color selectedColor;
    public Color fadeColor;
    public Color disabledColor;
    public float colorSmooth;

    private void Awake()
    {
        // Both buttons must carry an Image; these are cached for the per-frame color blending.
        fireImage = fireButton.GetComponent<Image>();
        gunImage = gunButton.GetComponent<Image>();

        // Для каждого элемента массива танков
        for (int t = 0; t < tanks.Count; t++)
		{
			// Если включено удаление файлов улучшений, то
			if (deleteUpdatesPrefs)
			{
				// для каждого элемента массива улучшений
				for (int u = 0; u < updates.Count; u++)
				{
					// создать временную строку
					string tempString =
                        // с записью префа танка
                        tanks[t].tankPrefs +
                        // и префа улучшений
                        updates[u].updatePrefs;
					// удалить заранее созданный временный префс
					PlayerPrefs.DeleteKey(tempString);
				}
			}

			// Если включено удаление файлов танка, то
			if (deleteTanksPrefs)
			{
				// удалить префс танка
				PlayerPrefs.DeleteKey(tanks[t].tankPrefs);
            }

            else
            {
				// переменная танка равна префсу
				int buyed = PlayerPrefs.GetInt(tanks[t].tankPrefs);
				// если переменная префса танка купленности равна 1, то
				if (buyed == 1)
				{
					// покупка танка истинна 
					tanks[t].tankBuyed = true;
					// разрешает взаимодействие
					tanks[t].tankIcon.interactable = true;
				}

				// если переменная префса танка купленности не равена 1, то
				else
				{
					// покупка танка равна ложью
					tanks[t].tankBuyed = false;
					// запрещает взаимодействие
					tanks[t].tankIcon.interactable = false;
				}
            }

            // Tanks without secondary guns are forced to gun type 2, which matches neither 0 nor 1
            // in the color and toggle logic.
            string gunPrefsName = tanks[t].tankPrefs + gunTypePrefs;

            if (!tanks[t].useSecondaryGuns)
            {
				PlayerPrefs.SetInt(gunPrefsName, 2);
            }
		}

        // tankIndex must be a valid index into tanks here, before any NextTank or PreviousTank
        // call.
        if (!tanks[tankIndex].useSecondaryGuns)
        {
            fireButton.interactable = false;
            gunButton.interactable = false;
        }
        
        else
        {
            gunPref = PlayerPrefs.GetInt(tanks[tankIndex].tankPrefs + gunTypePrefs);
            fireButton.interactable = true;
            gunButton.interactable = true;

            // Colors are snapped only when the menu timer is at its maximum; otherwise Update
            // blends them once the timer reaches 0.
            if (menuController.time == menuController.maxTime)
            {
                if (gunPref == 1)
                {
                    fireImage.color = selectedColor;
                    gunImage.color = fadeColor;
                }

                if (gunPref == 0)
                {
                    fireImage.color = fadeColor;
                    gunImage.color = selectedColor;
                }
            }
        }

		// Runs last so the upgrade amounts belong to the current tankIndex.
		SetPrefs();
    }

	/// <summary>
	/// Adds to the saved total; a negative count lowers it, with no floor at zero.
	/// </summary>
	public void AddCoins(int count)
	{
		string coinsName = coins.coinsPrefs;
		PlayerPrefs.SetInt(coinsName, PlayerPrefs.GetInt(coinsName) + count);
		coins.UpdateCoinsCount();
	}

	public void UpdateCoinsCount()
	{
		coins.UpdateCoinsCount();
	}

	/// <summary>
	/// Every frame: eases fill masks toward fillOffset[amount], and enables buttons by ownership
	/// and the upgrade limit.
	/// </summary>
	private void Update()
	{
		// для каждого улучшения в списке
		for (int u = 0; u < updates.Count; u++)
		{
			// Записывает количество улучшения в новую переменную
			int value = updates[u].amount;

			// Lerp by deltaTime * fillSmooth approaches the target exponentially and never lands
			// on it exactly.
			updates[u].mask.fillAmount =
				// Заливка маски = промежуточное между предыдущим значением и новым
				Mathf.Lerp(
					// предыдущее значение равно маске заливки
					updates[u].mask.fillAmount,
					// а новое значение равно новой заливке
					fillOffset[value],
					// время за кадр * скорость заливки (в улучшении)
					Time.deltaTime * updates[u].fillSmooth);

			// если время меньше или равно 0, то
			if (menuController.time <= 0)
            {
				// цвет улучшения = цвету заполнения градиента
				updates[u].image.color =
					// Цвет улучшения = плавному значению
					Color.Lerp(
						// Текущий цвет
						updates[u].image.color,
						// Цвет заполнения градиента в указанном в заливке месте
						updateGradient.Evaluate(updates[u].mask.fillAmount),
						// Время за кадр
						Time.deltaTime * colorSmooth);
			}

			// если префс покупки танка равен 1, то
			if (tanks[tankIndex].tankBuyed)
			{
				// если количество улучшения равно лимиту, то
				if (updates[u].amount == updatesLimit)
				{
					// запрещает взаимодействие с улучшением
					updates[u].updateButton.interactable = false;
				}

				// если количество улучшения меньше лимита, то
				else
				{
					// разрешает взаимодействие с улучшением
					updates[u].updateButton.interactable = true;
				}
			}


			// если префс покупки танка равен 0, то
			else
			{
				// запрещает взаимодействие с улучшением
				updates[u].updateButton.interactable = false;
			}
		}


        // если префс покупки танка равен 1, то
        if (tanks[tankIndex].tankBuyed)
        {
			// запрещает взаимодействие с кнопкой покупки танка
			tankBuyButton.interactable = false;
			// разрешает взаимодействие с танком
			tanks[tankIndex].tankIcon.interactable = true;
        }


        // если префс покупки танка равен 0, то
        else
        {
			// разрешает взаимодействие с кнопкой покупки танка
			tankBuyButton.interactable = true;
			// запрещает взаимодействие с танком
			tanks[tankIndex].tankIcon.interactable = false;
        }

        // Gun toggles work only on an owned tank that has secondary guns; unowned tanks show both
        // icons selected, tanks without the option show both disabled.
        if (tanks[tankIndex].useSecondaryGuns)
        {
            if (tanks[tankIndex].tankBuyed)
            {
                fireButton.interactable = true;
                gunButton.interactable = true;
                if (menuController.time <= 0)
                {
                    if (gunPref == 1)
                    {
                        fireImage.color = Color.Lerp(fireImage.color, selectedColor, Time.deltaTime * colorSmooth);
                        gunImage.color = Color.Lerp(gunImage.color, fadeColor, Time.deltaTime * colorSmooth);
                    }

                    if (gunPref == 0)
                    {
                        fireImage.color = Color.Lerp(fireImage.color, fadeColor, Time.deltaTime * colorSmooth);
                        gunImage.color = Color.Lerp(gunImage.color, selectedColor, Time.deltaTime * colorSmooth);
                    }
                }
			}

			else
            {
                if (menuController.time <= 0)
                {
                    fireImage.color = Color.Lerp(fireImage.color, selectedColor, Time.deltaTime * colorSmooth);
                    gunImage.color = Color.Lerp(gunImage.color, selectedColor, Time.deltaTime * colorSmooth);
                }
                fireButton.interactable = false;
                gunButton.interactable = false;
            }
        }

        else
        {
            if (menuController.time <= 0)
            {
                fireImage.color = Color.Lerp(fireImage.color, disabledColor, Time.deltaTime * colorSmooth);
                gunImage.color = Color.Lerp(gunImage.color, disabledColor, Time.deltaTime * colorSmooth);
            }
			fireButton.interactable = false;
			gunButton.interactable = false;
		}
	}

    /// <summary>
    /// Toggles between gun 0 and gun 1; if the flamethrower for this tank is not bought yet, opens
    /// the buy dialog instead.
    /// </summary>
    public void SetGunPrefs()
    {
        string fireBuyString =  tanks[tankIndex].tankPrefs + fireBuyPref;

        if (PlayerPrefs.GetInt(fireBuyString) == 0)
        {
            buyFireMenu.SwitchMenu();
            fireBuyManager.Open();
            return;
        }

        string gunPrefsString = tanks[tankIndex].tankPrefs + gunTypePrefs;
        gunPref = PlayerPrefs.GetInt(gunPrefsString);
        // After the first branch writes 0, the second check still sees the old value in gunPref,
        // so the toggle happens once.
        if (gunPref == 1)
        {
            PlayerPrefs.SetInt(gunPrefsString, 0);
        }

        if (gunPref == 0)
        {
            PlayerPrefs.SetInt(gunPrefsString, 1);
        }
			// Re-reads so gunPref matches the stored value; a stored 2 stays 2.
			gunPref = PlayerPrefs.GetInt(gunPrefsString);
    }

    // метод обновления танка
    public void UpdateTank(int updateIndex, int amount)
	{
		// Нужный префс = название префса танка + название префса обновления
		string updatePrefsName = tanks[tankIndex].tankPrefs + updates[updateIndex].updatePrefs;
		// Префс заливки = название префса танка + название префса заливки
		// из выбранного улучшения
		string playerPrefsName = tanks[tankIndex].tankPrefs + updates[updateIndex].playerPrefs;

		// префс улучшения  = количество
		PlayerPrefs.SetInt(updatePrefsName, amount);
        // количество выбранного улучшения = количество
		updates[updateIndex].amount = amount;
		// префс заливки = смещение заливки по индексу из массива смещений
		PlayerPrefs.SetFloat(playerPrefsName, fillOffset[updates[updateIndex].amount]);
	}

	// Метод установки префсов
	public void SetPrefs()
	{
		// Reloads amounts and the gun choice for the current tank; a missing key reads as 0.
		gunPref = PlayerPrefs.GetInt(tanks[tankIndex].tankPrefs + gunTypePrefs);
		for (int u = 0; u < updates.Count; u++)
		{
			// Количество улучшения = префс этого улучшения
			string prefs = tanks[tankIndex].tankPrefs + updates[u].updatePrefs;
			updates[u].amount = PlayerPrefs.GetInt(prefs);
		}
	}

	/// <summary>
	/// Cycles forward and wraps to the first tank after the last.
	/// </summary>
	public void NextTank()
	{
		// если количество элементов списка не привышает лимита количества,
		// то
		if (tankIndex < tanks.Count - 1)
		{
			// добавить на 1 больше
			tankIndex++;
		}

		// если количество элементов списка привышает лимит количества,
		// то
		else
		{
			// искать сначала
			tankIndex = 0;
		}

		// Only the newly selected tank's own Text fields are written.
		tanks[tankIndex].name.text = tanks[tankIndex].tankName;
		tanks[tankIndex].info.text = tanks[tankIndex].tankInfo;

		SetPrefs();
	}

	/// <summary>
	/// Cycles backward and wraps from the first tank to the last.
	/// </summary>
	public void PreviousTank()
	{
		// если индекс не равен 0,
		// то
		if (tankIndex != 0)
		{
			// отнять 1
			tankIndex--;
		}

		// если индекс равен 0,
		// то
		else
		{
			// искать с конца
			tankIndex = tanks.Count - 1;
		}

		tanks[tankIndex].name.text = tanks[tankIndex].tankName;
		tanks[tankIndex].info.text = tanks[tankIndex].tankInfo;

		SetPrefs();
	}

    #region Classes

    // Класс танков
    [System.Serializable]
	public class Tanks
	{
		// Название префса танка
		public string tankPrefs;
		// Покупка танка
		public bool tankBuyed;
        // Использует вторичное оружие?
        public bool useSecondaryGuns;
		// Иконка танка
		public Selectable tankIcon;

		/// <summary>
		/// Text fields shown when this tank becomes selected.
		/// </summary>
		[Header("Tank Text Info")]
		// Текст имени танка
		public Text name;
		// Строка имени танка
		public string tankName;
		// Текст информации танка
		public Text info;
		// Строка информации танка
		public string tankInfo;
		// Цена танка
		public int tankCost = 10000;
		// Множитель цены
		public float costMultiple = 1;
	}

	// Класс улучшения
	[System.Serializable]
	public class Updates
	{
		// префс обновления
		public string updatePrefs;
		// префс заливки
		public string playerPrefs;
		// заливка
		public Image mask;
		// выбранное улучшение
		public Image image;
		// кнопка улучшения
		public Button updateButton;
        // цена улучшения
        public int[] updateCost;
		// количество улучшения
		public int amount = 0;
        // название улучшения
        public string updateName;
        // информация об улучшении
        public string updateInfo;
		// скорость заливки
		public float fillSmooth = 5;
	}

    #endregion
}
