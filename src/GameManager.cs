/*
 * Drives the in-game HUD. It finds the player tank, shows the button set for its gun type, tracks
 * how far the tank has pushed right from its start point, and animates the ammo and coin counters
 * toward their real values. Awake and Update share player, startPos, prevX, newPos and awaked. If
 * no tank exists at Awake, Update keeps searching each frame and runs the same setup once one
 * appears. Both counters move at coinsTextSpeed units per second, so changes count up or down
 * instead of jumping.
 */
using UnityEngine;
using UnityEngine.UI;
using CnControls;

public class GameManager : MonoBehaviour
{
    [Header("Score")]
    public Text distText;
    public string distString;
    public string distSecondString;

	[Header("UI")]
	public Text coinsText;
    public float coinsTextSpeed;
    public Text ammoText;
    public Animation emptyAmmoAnim;
    public AnimationClip emptyAmmoClip;

    [Header("Player Requests")]
    public MenuController gameOverMenu;
    public GameObject buttonsMachineGun;
    public GameObject buttonsFire;
    public GameObject buttonsOnlyShot;
    public Gradient healthGradient;
    public SpriteRenderer crosshair;
    public Slider healthSlider;
    public Image healthImage;

    private int newDist;

	/// <summary>
	/// Displayed values that chase their targets each frame; they are floats so they can move by
	/// fractional steps.
	/// </summary>
	private float coins;
	private float ammo;

	public string coinsPrefs = "CoinsCount";

	[HideInInspector]
	public TankController player;
	private float prevX;
	private Vector2 newPos;
	private Vector2 startPos;
	/// <summary>
	/// Set once the start point is recorded, so the start position is captured only once, either in
	/// Awake or later in Update.
	/// </summary>
	private bool awaked;

	private void Awake()
	{
        if (FindObjectOfType<TankController>())
        {
            player = FindObjectOfType<TankController>();
        }

        if (player)
        {
			prevX = player.transform.position.x;
			newPos = player.transform.position;
			startPos = player.transform.position;

			awaked = true;

            if (player.gunType == TankController.GunType.MachineGun)
            {
                buttonsMachineGun.SetActive(true);
                buttonsFire.SetActive(false);
                buttonsOnlyShot.SetActive(false);
            }

            if (player.gunType == TankController.GunType.Firethrower)
            {
                buttonsMachineGun.SetActive(false);
                buttonsFire.SetActive(true);
                buttonsOnlyShot.SetActive(false);
            }

            if (player.gunType == TankController.GunType.None)
            {
                buttonsMachineGun.SetActive(false);
                buttonsFire.SetActive(false);
                buttonsOnlyShot.SetActive(true);
            }
        }

		// The coin display starts 250 below the stored count and counts up, clamped at 0. For
		// example, 1000 stored starts at 750, and 100 stored starts at 0.
		coins = PlayerPrefs.GetInt(coinsPrefs) - 250;
		coins = Mathf.Clamp(coins, 0, Mathf.Infinity);
	}

	private void Update()
	{
        // A destroyed tank compares as null in Unity, so this search also runs again after the
        // player object is gone.
        if (!player)
        {
            if (FindObjectOfType<TankController>())
            {
                player = FindObjectOfType<TankController>();

                if (player.gunType == TankController.GunType.MachineGun)
                {
                    buttonsMachineGun.SetActive(true);
                    buttonsFire.SetActive(false);
                    buttonsOnlyShot.SetActive(false);
                }

                if (player.gunType == TankController.GunType.Firethrower)
                {
                    buttonsMachineGun.SetActive(false);
                    buttonsFire.SetActive(true);
                    buttonsOnlyShot.SetActive(false);
                }

                if (player.gunType == TankController.GunType.None)
                {
                    buttonsMachineGun.SetActive(false);
                    buttonsFire.SetActive(false);
                    buttonsOnlyShot.SetActive(true);
                }
            }
        }
        
        if (player)
        {
			if (!awaked)
			{
				prevX = player.transform.position.x;
				newPos = player.transform.position;
				startPos = player.transform.position;
				
				awaked = true;
			}
			// Distance grows only when the tank passes its farthest x so far, so driving backwards
			// never lowers it. newDist is the straight-line distance from the start point, so
			// height gained at a new x also counts.
			if (player.transform.position.x > prevX)
			{
				newPos = player.transform.position;
				prevX = player.transform.position.x;

				newDist = Mathf.RoundToInt(Vector2.Distance(startPos, newPos));
			}

            ammo = Mathf.MoveTowards(ammo, player.ammo, Time.deltaTime * coinsTextSpeed);
            ammoText.text = string.Empty + Mathf.RoundToInt(ammo);


            // ammo here is the displayed value, which lags player.ammo. The exact compare with 0
            // works because MoveTowards lands exactly on its target.
            if (ammo == 0 && CnInputManager.GetButton("Fire1") && !player.destroyed)
            {
                emptyAmmoAnim.CrossFade(emptyAmmoClip.name);
            }
        }

        distText.text = distString + newDist + distSecondString;

		coins = Mathf.MoveTowards(coins, PlayerPrefs.GetInt(coinsPrefs), Time.deltaTime * coinsTextSpeed);
		coinsText.text = string.Empty + Mathf.RoundToInt(coins);
	}
}
