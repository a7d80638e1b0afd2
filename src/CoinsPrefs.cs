using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hangar's coin counter: writes the saved coin count to its Text.
/// </summary>
public class CoinsPrefs : MonoBehaviour
{
    public string coinsPrefs = "CoinsCount";
    public Text coinsText;

    /// <summary>
    /// Runs after every Awake, so the count TutorialManager seeds on the first start is shown.
    /// </summary>
    void Start()
    {
        UpdateCoinsCount();
    }

    public void UpdateCoinsCount()
    {
        coinsText.text = string.Empty + PlayerPrefs.GetInt(coinsPrefs);
    }
}
