using UnityEngine;

/// <summary>
/// Puts the tank chosen in the menu into the map, at this object's place.
/// </summary>
public class TankSpawner : MonoBehaviour
{
    // Tank prefabs in the hangar's order, the index MapsManager saves.
    public GameObject[] tanks;
    public string playerTankPref = "PlayerTank";

    void Awake()
    {
        Instantiate(tanks[PlayerPrefs.GetInt(playerTankPref)], transform.position, transform.rotation);
    }
}
