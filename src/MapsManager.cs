/*
 * Links the map and tank selectors to the start button. SetScene shows the chosen map and tank. It
 * stores the tank index as the player's choice only when that tank's pref equals 1. It enables
 * start only when the tank is owned and the map is enabled. LoadScene checks ownership again
 * before passing the scene name to the loader.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapsManager : MonoBehaviour
{
	public LoadSceneASync loader;
	public List<Maps> maps = new List<Maps>();
	public Selector mapSelector;
	public Text mapNameText;
	public Selector tanks;
	public Selectable[] tankIcons;
	public Text nameText;
	public Button startButton;
	public string[] tanksPref;
	public int scene;
	public string playerTankPref = "PlayerTank";

	private void Start()
	{
		SetScene();
	}

	public void SetScene()
	{
		scene = mapSelector.index;
		// The same index is used for both tanksPref and tankIcons, so the two arrays must line up.
		int index = tanks.index;

		mapNameText.text = maps[scene].mapName;
		nameText.text = tanksPref[index];

		if (PlayerPrefs.GetInt(tanksPref[index]) == 1)
		{
			PlayerPrefs.SetInt(playerTankPref, tanks.index);
			startButton.interactable = true;
			tankIcons[index].interactable = true;
			if (!maps[scene].sceneEnable)
			{
				startButton.interactable = false;
			}
		}

		else
		{
			startButton.interactable = false;
			tankIcons[index].interactable = false;
		}
	}

	public void LoadScene()
	{
		int index = tanks.index;
		if (PlayerPrefs.GetInt(tanksPref[index]) == 1)
		{
			// Uses the scene stored by the last SetScene call, not the selector's current index.
			loader.DoLoadScene(maps[scene].sceneName);
		}
		
	}
	#region Class

	// Класс сцен
	[System.Serializable]
	public class Maps
	{
		public string mapName;
		public string sceneName;
		public bool sceneEnable = true;
	}
	#endregion
}
