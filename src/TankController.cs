/*
 * Drives the player's tank each frame from CnControls input: wheel motors, gun pitch, the main
 * gun, and a secondary machine gun or flamethrower. It also drives smoke effects, the crosshair,
 * tread scrolling and engine sound. Awake reads per-tank PlayerPrefs values in the 0–1 range and
 * maps each one onto a Vector2 range to get the speed, bullet damage and starting health.
 * FixedUpdate derives velocity from the change in position, and Update uses it for the sound, the
 * treads and the crosshair. ApplyDamage sets destroyed at zero hp, and the next Update then runs
 * the explosion, blur, game-over menu and a slowdown of time. The scene's GameManager supplies the
 * health slider, the crosshair and the game-over menu.
 */
using UnityEngine;

public class TankController : MonoBehaviour
{
	#region Private Variables

	private GameManager manager;

	/// <summary>
	/// Stored in PlayerPrefs as an int: 0 is MachineGun, 1 is Firethrower and 2 is None.
	/// </summary>
	public enum GunType
    {
		MachineGun,
		Firethrower,
		None
    }

	public GunType gunType;

	#endregion

	#region Properties

	[Header("Properties")]
	public string tankName = "T-34";
	/// <summary>
	/// Awake reads keys made of tankName followed by these suffixes, for example T-34GunType.
	/// </summary>
	public string gunTypePrefs = "GunType";
	/// <summary>
	/// Range for the wheel motor speed; the stored speed value (0–1) picks a point in it.
	/// </summary>
	public Vector2 speed = new Vector2(700,1000);
	public string speedPrefs = "TankSpeed";
	/// <summary>
	/// Range for main-gun damage; for example, a stored 0.5 gives round(18 + 0.5 × 6) = 21.
	/// </summary>
	public Vector2 bulletDamage = new Vector2(18, 24);
	public string damagePrefs = "TankDamage";

	#endregion

	#region Physics

	[Header("Physics")]
	public Collider2D[] colliders;
	public WheelJoint2D[] joints;
	public int startAmmo;
	#endregion

	#region Look At Enemy

	[Header("Look At Enemy")]
	[HideInInspector]
	RaycastHit2D enemyHit;
	public LookAtTarget[] lookAtScript;
	public Transform rayTransform;
	public LayerMask enemyMask;
	public Transform defaultTarget;
	public float lookAtRayRadius = 10f;
	public float lookAtRayDist = 50f;
	#endregion

	#region Audio

	[Header("Audio")]
	public float fallAudioTime;
	public GameObject fallAudioPrefab;
	public float minFallVelocity;
	public float audioVelocityMultiple = 0.25f;
	public float moveAudioSmooth = 2.5f;
	public float moveStayVolume = 0.3f;
	public float moveStayPitch = 0.8f;
	#endregion

	#region Health

	[Header("Health")]
	[HideInInspector]
	public int ammo;
	public float sliderSmooth;
	public string healthPrefs = "TankHealth";
	public Transform explosionPosition;
	public GameObject explosionParticle;
	/// <summary>
	/// Smoke thresholds: at or below 120 hp firstState plays, at or below 80 secondState, at or
	/// below 40 endState, and each stops the others.
	/// </summary>
	public int firstStatePoint = 120;
	public int secondStatePoint = 80;
	public int endStatePoint = 40;
	public float particlesTime = 0.1f;

	#endregion

	#region Game Over

	[Header("Game Over")]
	public float gameOverSpeed;
	public float maxTime;
	public Color blurFadeColor;
	public Color blurNormalColor;
	public AnimationCurve blurCurve;
	public Color textFadeColor;
	public Color textNormalColor;
	public AnimationCurve textCurve;

	#endregion

	#region State Particles

	[Header("State Particles")]
	public ParticleSystem firstState;
	public ParticleSystem secondState;
	public ParticleSystem endState;

	#endregion

	#region Gun Rotation

	[Header("Gun Rotation")]
	public Transform[] gunPivot;
	public float rotationSpeed;
	public float rotationSmooth;
	public Vector2 rotationLimit;

	#endregion

	#region Crosshair

	[Header("Crosshair")]
	public Transform crosshairRaycast;
	public LayerMask crosshairMask;
	public float crosshairDistance;
	public Color crosshairColor;
	public float crosshairSmooth = 5f;

	#endregion

	#region Caterpillar

	[Header("Caterpillar")]
	public Renderer caterpillar;
	public Material[] caterpillarMat;
	public float caterpillatSpeed;

	#endregion

	#region Shooting

	[Header("Shooting")]
	public GameObject bullet;
	public GameObject shotParticle;
	public Transform shotTransform;
	public Vector3 shotForce;
	public Vector2 bulletForce = new Vector2(6000,0);
	public float shotTime;

	#endregion

	#region Gun Animation

	[Header("Gun Animation")]
	public Transform gun;
	public AnimationCurve shotCurve;
	public Vector3 shotOffset;
	public Vector3 startPos;
	public float shotSpeed;
	private float shotAnimTime;

	#endregion

	#region Machine Gun

	[Header("Machine Gun")]
	public GameObject gunBullet;
	public GameObject muzzleFlash;
	public Transform gunShotTransform;
	public float gunShotTime = 0.2f;
	public Vector2 gunBulletForce = new Vector2(12000,0);
	public float fireStopTime = 0.5f;

	#endregion

	#region Firethrower

	[Header("Firethrower")]
	public GameObject fireStartSound;
	public AudioSource FireSound;
	public AnimationCurve fireSoundCurve;

	public Transform fireRayTransform;
	public float fireRadius = 5f;
	public float fireDist = 50f;

	public float fireDamage = 5f;
	public float fireTime = 0.25f;
	/// <summary>
	/// Next time the flame cast may deal damage, spaced by fireTime.
	/// </summary>
	private float FireDamageTime;

	public LayerMask fireMask;
	private RaycastHit2D fireHit;

	public ParticleSystem firethrower;
	/// <summary>
	/// True while the flamethrower is idle; holding Fire2 clears it and StopFirethrower sets it
	/// again.
	/// </summary>
	private bool fireCheck = true;
	#endregion

	#region Serialized Variables

	/// <summary>
	/// Earliest Time.time for the next main-gun shot; FireTime and GunShotTime below play the same
	/// role for flame particles and the machine gun.
	/// </summary>
	private float ShotTime;
	private float FireTime;
	private float GunShotTime;
	private RaycastHit2D hit;
	private RaycastHit2D hitBack;
	private Vector3 velocity;
	private Vector3 previousPosition;
	/// <summary>
	/// Running texture offset of the treads, built up from velocity in Update.
	/// </summary>
	private float currentOffset;
	private float gunXRot;
	private bool turn;
	private float turnDist;
	private float newZ;
	private bool check;
	#endregion

	#region Public Variables

	/// <summary>
	/// Current health, kept between 0 and startHealth in Update.
	/// </summary>
	[HideInInspector]
	public float hp;
	[HideInInspector]
	public bool destroyed;
	private bool destroy;
	private float ParticlesTime;
	/// <summary>
	/// Game-over progress, counted in unscaled seconds and capped at maxTime.
	/// </summary>
	private float time;
	private float FallAudioTime;
	private bool doFirethrower;
	private bool fireSound;
	private float fireCurveTime;

	#endregion

	#region Prefs

	private float SpeedPrefs;
	private float DamagePrefs;
	public float HealthPrefs;
	private int BulletDamage;

	/// <summary>
	/// Range for starting health; a stored 0.5 gives 200.
	/// </summary>
	public Vector2 StartHealth = new Vector2(180,220);
	public float startHealth;

	#endregion

	private void Awake()
    {
		// An unset key reads 0, so the machine gun is the default. Values other than 0–2 leave the
		// inspector's gunType.
		int temp = PlayerPrefs.GetInt(tankName + gunTypePrefs);
		if (temp == 0)
        {
			gunType = TankController.GunType.MachineGun;
        }
		if (temp == 1)
        {
			gunType = TankController.GunType.Firethrower;
		}
		if (temp == 2)
        {
			gunType = TankController.GunType.None;
		}
		// Only the machine-gun type gets fresh tread materials here. The renderer needs at least
		// caterpillarMat.Length materials, because the loop indexes them by that count.
		if (temp == 0)
		{
			// materials returns a copy, so the filled array is assigned back.
			Material[] materials = caterpillar.materials;
			for (var i = 0; i < caterpillarMat.Length; i++)
			{
				materials[i] = new Material(caterpillarMat[i]);
				materials[i].SetTextureOffset("_MainTex", new Vector2(0, 0));
			}
			caterpillar.materials = materials;
		}
		if (firethrower)
        {
			firethrower.Stop();
        }
		if (!manager && FindObjectOfType<GameManager>())
		{
			manager = FindObjectOfType<GameManager>();
		}
		// The blur stays off during play; Update turns it on when the tank is destroyed.
		Camera.main.GetComponent<UnityStandardAssets.ImageEffects.Blur>().enabled = false;
		// Starting the recoil animation at its end keeps the gun at startPos.
		shotAnimTime = 1;
		ammo = startAmmo;
		SpeedPrefs = PlayerPrefs.GetFloat(tankName + speedPrefs);
		DamagePrefs = PlayerPrefs.GetFloat(tankName + damagePrefs);
		HealthPrefs = PlayerPrefs.GetFloat(tankName + healthPrefs);
		// Example: a HealthPrefs value of 0.5 gives round(Lerp(180, 220, 0.5)) = 200, and unset
		// prefs give the low end of each range.
		startHealth = Mathf.RoundToInt(Mathf.Lerp(StartHealth.x, StartHealth.y, HealthPrefs));
		BulletDamage = Mathf.RoundToInt(Mathf.Lerp(bulletDamage.x, bulletDamage.y, DamagePrefs));
		hp = startHealth;
	}
	private void FixedUpdate()
	{
		// Velocity is the position change over one physics step. previousPosition starts at zero,
		// so the first step measures from the origin.
		velocity = (transform.position - previousPosition) / Time.fixedDeltaTime;
		previousPosition = transform.position;

		if (!destroyed)
		{
			// The Vertical axis times rotationSpeed gives the target pitch, clamped to
			// rotationLimit. After destruction the last pitch is kept.
			gunXRot = CnControls.CnInputManager.GetAxis("Vertical") * rotationSpeed;
			gunXRot = Mathf.Clamp(gunXRot, rotationLimit.x, rotationLimit.y);
		}

		for (var i = 0; i < gunPivot.Length; i++)
		{
			// Each pivot eases toward that pitch and keeps its own y and z angles.
			gunPivot[i].localRotation = Quaternion.Lerp(gunPivot[i].localRotation, Quaternion.Euler(gunXRot, gunPivot[i].localEulerAngles.y, gunPivot[i].localEulerAngles.z), Time.fixedDeltaTime * rotationSmooth);
		}
	}

	public Vector3 GetVelocity()
	{
		return velocity;
	}

	public Vector3 GetAbsoluteVelocity()
    {
		return new Vector3(Mathf.Abs(velocity.x), Mathf.Abs(velocity.y) ,Mathf.Abs(velocity.z));
    }

	private void Update()
	{
		#region Look At Enemy

		// A circle cast along rayTransform.forward looks for an enemy. On a hit, every look-at
		// script aims at the EnemyController or HumanEnemyController parent, and with no hit at
		// defaultTarget. A hit with neither controller leaves the targets unchanged.
		if (lookAtScript != null)
        {
			enemyHit = Physics2D.CircleCast(rayTransform.position, lookAtRayRadius, rayTransform.forward, lookAtRayDist, enemyMask);
			if (enemyHit)
            {
				if (enemyHit.transform.GetComponentInParent<EnemyController>())
                {
					for (var i = 0; i < lookAtScript.Length; i++)
                    {
						lookAtScript[i].ChangeTarget(enemyHit.transform.GetComponentInParent<EnemyController>().transform);
                    }
                }
				// If both controllers are found, the human one is set last and takes effect.
				if (enemyHit.transform.GetComponentInParent<HumanEnemyController>())
				{
					for (var i = 0; i < lookAtScript.Length; i++)
					{
						lookAtScript[i].ChangeTarget(enemyHit.transform.GetComponentInParent<HumanEnemyController>().transform);
					}
				}
			}
            else
            {
				for (var i = 0; i < lookAtScript.Length; i++)
				{
					lookAtScript[i].ChangeTarget(defaultTarget);
				}
			}
		}

		#endregion

		// Pitch and volume ease toward |velocity.x| × audioVelocityMultiple, clamped between the
		// idle value and 1. For example, speed 2 × 0.25 = 0.5, which is raised to the idle pitch
		// of 0.8.
		GetComponent<AudioSource>().pitch = Mathf.Lerp(GetComponent<AudioSource>().pitch, Mathf.Clamp(Mathf.Abs(velocity.x * audioVelocityMultiple), moveStayPitch, 1), Time.fixedDeltaTime * moveAudioSmooth);
		GetComponent<AudioSource>().volume = Mathf.Lerp(GetComponent<AudioSource>().volume, Mathf.Clamp(Mathf.Abs(velocity.x * audioVelocityMultiple), moveStayVolume, 1), Time.fixedDeltaTime * moveAudioSmooth);

		// This clamp caps any healing from AddHealth that goes past startHealth.
		hp = Mathf.Clamp(hp, 0, startHealth);

		if (!manager && FindObjectOfType<GameManager>())
		{
			manager = FindObjectOfType<GameManager>();
		}

		// The slider eases toward the health fraction, for example 100/200 = 0.5, and the bar
		// color comes from the gradient at the slider's value.
		manager.healthSlider.value = Mathf.Lerp(manager.healthSlider.value, hp / startHealth, Time.fixedDeltaTime * sliderSmooth);
		manager.healthImage.color = manager.healthGradient.Evaluate(manager.healthSlider.value);

		if (!destroyed)
		{
			// Smoke states update every particlesTime seconds. Above firstStatePoint no branch
			// runs, so whatever played last keeps playing.
			if (Time.time >= ParticlesTime)
			{
				ParticlesTime = Time.time + particlesTime;

				if (hp <= firstStatePoint && hp > secondStatePoint)
				{
					firstState.Play();
					secondState.Stop();
					endState.Stop();
				}

				if (hp <= secondStatePoint && hp > endStatePoint)
				{
					firstState.Stop();
					secondState.Play();
					endState.Stop();
				}

				if (hp <= endStatePoint)
				{
					firstState.Stop();
					secondState.Stop();
					endState.Play();
				}
			}
		}
		else
		{
			// destroy limits the one-time death effects to the first frame after destroyed is set.
			if (!destroy)
			{
				destroy = true;
				firstState.Stop();
				secondState.Stop();
				endState.Play();
				GameObject Instance = Instantiate(explosionParticle, explosionPosition.transform.position, explosionPosition.transform.rotation);
				Instance.transform.parent = explosionPosition.transform;
				Camera.main.GetComponent<UnityStandardAssets.ImageEffects.Blur>().enabled = true;
				manager.gameOverMenu.SwitchMenu();
			}
			// Unscaled time is used because timeScale itself is being driven toward 0. The blur
			// curve at that time sets how far each frame pulls timeScale down.
			time += Time.unscaledDeltaTime * gameOverSpeed;
			time = Mathf.Clamp(time, 0, maxTime);
			Time.timeScale = Mathf.Lerp(Time.timeScale, 0, blurCurve.Evaluate(time));
		}

		// With a hit and a living tank, the crosshair eases to the hit point and toward
		// crosshairColor. Otherwise it eases to the ray's far end and fades to alpha 0.
		hit = Physics2D.Raycast(crosshairRaycast.position, crosshairRaycast.forward, crosshairDistance, crosshairMask);
		// The tread scroll grows by velocity.x × caterpillatSpeed each frame and is written into
		// each material's main-texture offset.
		currentOffset += velocity.x * caterpillatSpeed;

		for (var i = 0; i < caterpillarMat.Length; i++)
		{
			caterpillar.materials[i].SetTextureOffset("_MainTex", new Vector2(currentOffset, 0));
		}
		if (hit && !destroyed)
		{
			manager.crosshair.transform.position = Vector2.Lerp(manager.crosshair.transform.position, hit.point, Time.fixedDeltaTime * crosshairSmooth);
			manager.crosshair.color = Color.Lerp(manager.crosshair.color, crosshairColor, Time.fixedDeltaTime * crosshairSmooth);
		}
		else
		{
			manager.crosshair.transform.position = Vector2.Lerp(manager.crosshair.transform.position, crosshairRaycast.transform.position + crosshairRaycast.forward * crosshairDistance, Time.fixedDeltaTime * crosshairSmooth);
			manager.crosshair.color = Color.Lerp(manager.crosshair.color, new Color(crosshairColor.r, crosshairColor.g, crosshairColor.b, 0), Time.fixedDeltaTime * crosshairSmooth);
		}

		// A shot needs ammo, a new press of Fire1 and shotTime elapsed. It spawns a muzzle effect
		// parented to the barrel and a bullet that carries BulletDamage and is pushed by
		// bulletForce in its local space. The tank is pushed by shotForce.
		if (ammo > 0 && CnControls.CnInputManager.GetButtonDown("Fire1") && !destroyed && (Time.time >= ShotTime))
		{
			ammo--;
			ShotTime = Time.time + shotTime;
			shotAnimTime = 0;
			GameObject Instance = Instantiate(shotParticle, shotTransform.position, shotTransform.rotation);
			Instance.transform.parent = shotTransform;
			GameObject instance2 = Instantiate(bullet, shotTransform.position, shotTransform.rotation);
			instance2.GetComponent<BulletPhysics>().damage = BulletDamage;
			instance2.GetComponent<Rigidbody2D>().AddForce(instance2.transform.TransformVector(bulletForce));
			GetComponent<Rigidbody2D>().AddForce(transform.TransformVector(shotForce));
		}

		// Recoil animation: after a shot resets it to 0, the gun jumps to shotOffset and eases
		// back to startPos at shotSpeed per second.
		shotAnimTime += Time.deltaTime * shotSpeed;
		shotAnimTime = Mathf.Clamp(shotAnimTime, 0, 1);
		gun.localPosition = Vector3.Lerp(shotOffset, startPos, shotAnimTime);

		if (gunType == GunType.MachineGun)
        {
			// While Fire3 is held, this fires every gunShotTime seconds; no damage value is set on
			// these bullets here.
			if (CnControls.CnInputManager.GetButton("Fire3") && !destroyed && Time.time >= GunShotTime)
			{
				GunShotTime = Time.time + gunShotTime;
				GameObject Instance = Instantiate(muzzleFlash, gunShotTransform.position, gunShotTransform.rotation);
				Instance.transform.parent = gunShotTransform;
				GameObject instance = Instantiate(gunBullet, gunShotTransform.position, gunShotTransform.rotation);
				instance.GetComponent<Rigidbody2D>().AddForce(instance.transform.TransformVector(gunBulletForce));
			}
		}
			
		// Holding Fire2 starts the flame and plays the start sound once per burst. On release,
		// StopFirethrower is scheduled fireStopTime later to end the burst.
		if (firethrower && gunType == GunType.Firethrower)
        {
			if (!destroyed)
			{
				if (CnControls.CnInputManager.GetButton("Fire2"))
				{
					doFirethrower = true;
					fireCheck = false;
					if (!fireSound)
					{
						fireSound = true;
						GameObject instance2 = Instantiate(fireStartSound, transform.position, transform.rotation);
						instance2.transform.parent = transform;
					}
				}
				else
				{
					// fireSound clears only once the flamethrower is idle, so the start sound can
					// play again on the next burst.
					if (fireCurveTime <= 1 && fireCheck)
					{
						fireSound = false;
					}
					if (!fireCheck)
					{
						Invoke("StopFirethrower", fireStopTime);
					}
				}
			}
			// The curve's duration is the time of its last key.
			float fireCurveDuration = fireSoundCurve.keys[fireSoundCurve.length - 1].time;
			if (doFirethrower)
			{
				// While burning, fireCurveTime rises in real time, so the volume follows
				// fireSoundCurve up to its last key.
				fireCurveTime += Time.deltaTime;
				if (Time.time >= FireDamageTime)
				{
					FireDamageTime = Time.time + fireTime;
					// Every fireTime seconds, a living HumanEnemyController in the cast either
					// dies by fire if its hp is at or below fireDamage, or takes fireDamage and
					// plays a hit.
					hit = Physics2D.CircleCast(fireRayTransform.position, fireRadius, fireRayTransform.forward, fireDist, fireMask);
					if (hit)
					{
						if (hit.collider.GetComponentInParent<HumanEnemyController>())
						{
							HumanEnemyController enemy = hit.collider.GetComponentInParent<HumanEnemyController>();
							if (!enemy.dead)
							{
								if (enemy.hp <= fireDamage)
								{
									enemy.FireDeath();
								}
								else
								{
									enemy.ApplyDamage(fireDamage);
									enemy.FireHit();
								}
							}
						}
					}
				}
				if (Time.time >= FireTime)
				{
					// While burning, the particles are restarted every particlesTime seconds.
					FireTime = Time.time + particlesTime;
					firethrower.Play();
				}
			}
			else
			{
				// Fading runs at the curve's duration per second, so the sound dies out within one
				// second; the clamp below keeps the time inside the curve.
				fireCurveTime -= Time.deltaTime * fireCurveDuration;
				firethrower.Stop();
			}
			fireCurveTime = Mathf.Clamp(fireCurveTime, 0, fireCurveDuration);
			FireSound.volume = fireSoundCurve.Evaluate(fireCurveTime);
		}

		#region Movement

		// With Horizontal input on a living tank, every wheel motor runs at input × the speed
		// chosen by SpeedPrefs, negated. For example, pref 0.5 and full input give −850. Otherwise
		// the motors are off and the wheels roll freely.
		for (var i = 0; i <= joints.Length - 1; i++)
		{
			if (CnControls.CnInputManager.GetAxis("Horizontal") != 0 && !destroyed)
			{
				JointMotor2D wheelSpeed = joints[i].motor;
				joints[i].useMotor = true;
				wheelSpeed.motorSpeed = CnControls.CnInputManager.GetAxis("Horizontal") * Mathf.Lerp(speed.x, speed.y, SpeedPrefs) * -1;
				joints[i].motor = wheelSpeed;

			}
			else
			{
				JointMotor2D wheelSpeed = joints[i].motor;
				joints[i].useMotor = false;
				wheelSpeed.motorSpeed = 0;
				joints[i].motor = wheelSpeed;
			}
		}

	#endregion
	}

	private void FireSoundTime()
    {
		fireSound = true;
    }

	/// <summary>
	/// Invoked by name from Update after Fire2 is released; it ends the burst and marks the
	/// flamethrower idle.
	/// </summary>
	private void StopFirethrower()
    {
		doFirethrower = false;
		fireCheck = true;
    }

	/// <summary>
	/// Plays at most one fall sound every fallAudioTime seconds; WheelCollision calls it on hard
	/// landings.
	/// </summary>
	public void FallCollision()
    {
		if (Time.time >= FallAudioTime)
        {
			FallAudioTime = fallAudioTime + Time.time;
			Instantiate(fallAudioPrefab, transform.position, transform.rotation);
		}
	}

	#region Variable Changes

	/// <summary>
	/// Editor menu helpers: this one collects all child colliders, and the one below collects this
	/// object's wheel joints.
	/// </summary>
	[ContextMenu("Get Colliders")]
	private void GetColliders()
	{
		colliders = GetComponentsInChildren<Collider2D>();
	}

	[ContextMenu("Get Joints")]
	private void GetJoints()
	{
		joints = GetComponents<WheelJoint2D>();
	}

	#endregion

	#region Other Functions
	/// <summary>
	/// Damage is ignored once the tank is destroyed. Reaching 0 sets destroyed, which the next
	/// Update turns into the death sequence.
	/// </summary>
	public void ApplyDamage(int damage)
	{
		if (!destroyed)
		{
			hp -= damage;
		}

		if (hp <= 0)
		{
			hp = 0;
			destroyed = true;
		}
	}

	/// <summary>
	/// Heals only a tank with hp above zero; Update then clamps the total to startHealth.
	/// </summary>
	public void AddHealth(float health)
	{
		if (hp > 0)
		{
			hp += health;
		}
	}

	/// <summary>
	/// Ammo is added with no upper limit.
	/// </summary>
	public void AddAmmo(int Ammo)
	{
		ammo += Ammo;
	}
	#endregion
}
