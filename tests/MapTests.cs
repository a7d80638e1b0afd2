/*
 * Plays the map scene through Session scripts, which are newline-separated commands such as
 * frames, axis, hold, release, move, hit, call, press and key. Each test then reads component
 * members back by path, as text with Get or as a number with Number. Session.Map starts a map with
 * name=value presets, the same form the menu tests read back with Pref. The tests that go through
 * the menu build a Session and run Session.StartMap instead. A test keeps one session, so each
 * assertion depends on every frame played before it, and Session.Find and Session.Count look
 * objects up by name in the running scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 10 to 18: the map scene, started from the menu.</summary>
public class MapTests
{
    /// <summary>Main gun shots a cooldown apart, each hitting the target when one is named.</summary>
    static string Shoot(int times, string target = null) =>
        string.Concat(Enumerable.Repeat("hold Fire1\nframes 1\n" + (target == null ? "" : "hit TankBullet(Clone) " + target + " 50\n") + "release Fire1\nframes 50\n", times));

    /// <summary>
    /// Speed level 3 must show up as a wheel motor speed of -850 after two frames of Horizontal 1,
    /// a negative speed for a positive axis. With the axis back at 0 the motor is switched off and
    /// its speed reset to 0, while Vertical tilts the gun pivot.
    /// </summary>
    [Fact]
    public void TheAxesDriveTheWheelsAtTheUpgradedSpeedAndTiltTheGun()
    {
        Session s = Session.Map("T-34SpeedLevel=3", "T-34TankSpeed=0.5");
        s.Run("axis Horizontal 1\nframes 2");
        Assert.Equal(("-850", "True"), (s.Get("T-34(Clone) WheelJoint2D motor.motorSpeed"), s.Get("T-34(Clone) WheelJoint2D useMotor")));
        s.Run("axis Horizontal 0\naxis Vertical 0.5\nframes 100");
        Assert.Equal(("0", "False"), (s.Get("T-34(Clone) WheelJoint2D motor.motorSpeed"), s.Get("T-34(Clone) WheelJoint2D useMotor")));
        // localRotation.x is the quaternion's x component, which for a turn about x alone is the
        // sine of half the angle: 0.087 is about sin 5°, a 10° tilt, and 0.174 below is about sin
        // 10°, a 20° tilt.
        Assert.Equal(0.087f, s.Number("GunPivot Transform localRotation.x"), 3);
        // A tenfold axis over the same 100 frames only doubles the tilt.
        s.Run("axis Vertical 5\nframes 100");
        Assert.Equal(0.174f, s.Number("GunPivot Transform localRotation.x"), 3);
        // The rotation is written straight onto the pivot with 30° about z. Fifty frames later z
        // must still read 30 to one decimal, so the tilt handling is expected to keep z as it
        // finds it.
        Session.Find("GunPivot").transform.localRotation = Quaternion.Euler(20, 0, 30);
        s.Run("frames 50");
        Assert.Equal(30f, s.Number("GunPivot Transform localEulerAngles.z"), 1);
    }

    /// <summary>
    /// Idle for 100 frames, the engine pitch is 0.8; moving the tank one unit a frame out to x 30
    /// must raise it above 0.9.
    /// </summary>
    [Fact]
    public void DistanceBlockAndCameraFollowTheFurthestPointReached()
    {
        Session s = Session.Map();
        s.Run("frames 100");
        Assert.Equal(0.8f, s.Number("T-34(Clone) AudioSource pitch"), 2);
        for (int x = 1; x <= 30; x++)
            s.Run("move T-34(Clone) " + x + " 1\nframes 1");
        Assert.True(s.Number("T-34(Clone) AudioSource pitch") > 0.9f);
        Assert.Equal("Distance: 30 m", s.Run("frames 1\nget Distance Text text").Trim());
        // PlayerBlock stands at x 20, 10 units short of the furthest x of 30. Driving back to x 10
        // leaves it and the 30 m text unchanged, while the camera rig follows the tank back to x
        // 10.
        Assert.Equal("(20.00, 1.00, 0.00)", s.Get("PlayerBlock Transform position"));
        s.Run("move T-34(Clone) 10 1\nframes 100");
        Assert.Equal("Distance: 30 m", s.Get("Distance Text text"));
        Assert.Equal("(20.00, 1.00, 0.00)", s.Get("PlayerBlock Transform position"));
        Assert.Equal(10, s.Number("CameraRig Transform position.x"), 1);
        // Marker sits at x 5 and y 0, and it stays at x 5 even after MarkerPoint is moved out to x
        // 30000.
        Assert.Equal(5f, s.Number("Marker Transform position.x"));
        Assert.Equal(0f, s.Number("Marker Transform position.y"), 2);
        s.Run("move MarkerPoint 30000 10\nframes 1");
        Assert.Equal(5f, s.Number("Marker Transform position.x"));
    }

    /// <summary>
    /// Raising the tank 0.1 a frame, from y 1.1 at i = 1 to y 6 at i = 50, must leave the camera
    /// rig more than 2 above that final y. InvariantCulture keeps the decimal separator a dot on
    /// any machine culture.
    /// </summary>
    [Fact]
    public void TheCameraLeadsAClimbingTank()
    {
        Session s = Session.Map();
        for (int i = 1; i <= 50; i++)
            s.Run("move T-34(Clone) 0 " + (1 + i * 0.1f).ToString(System.Globalization.CultureInfo.InvariantCulture) + "\nframes 1");
        Assert.True(s.Number("CameraRig Transform position.y") > 6 + 2);
    }

    /// <summary>
    /// A hit of 2 on the front wheel plays no FallSound, while hits of 20 on both wheels in one
    /// frame must make exactly one FallSound clone, which plays and is gone within 100 frames. The
    /// turret aims at EnemyTank, and moving the tank to (30, -5) must turn it until rotation.z
    /// exceeds 0.1.
    /// </summary>
    [Fact]
    public void AHardLandingPlaysItsSoundOnceAndTheTurretTurnsToTheEnemy()
    {
        Session s = Session.Map();
        s.Run("hit WheelFront Ground 2\nframes 1");
        Assert.Equal(0, Session.Count("FallSound(Clone)"));
        s.Run("hit WheelFront Ground 20\nhit WheelBack Ground 20\nframes 1");
        Assert.Equal(1, Session.Count("FallSound(Clone)"));
        Assert.Equal("True", s.Get("FallSound(Clone) AudioSource isPlaying"));
        s.Run("frames 100");
        Assert.Equal(0, Session.Count("FallSound(Clone)"));
        Assert.Equal("EnemyTank", s.Get("Turret LookAtTarget target"));
        s.Run("move T-34(Clone) 30 -5\nframes 200");
        Assert.True(s.Number("Turret Transform rotation.z") > 0.1f);
    }

    /// <summary>
    /// Damage level 6 with TankDamage 1.0 gives main-gun bullets 24 damage. The first hold fires at
    /// once, drops ammo to 9 and pulls the gun back below x 0.7. Releasing and holding again within
    /// three frames fires nothing, so each shot needs the cooldown that Shoot waits out.
    /// </summary>
    [Fact]
    public void Fire1ShootsTheMainGunUntilTheAmmoRunsOutAndFire3TheMachineGun()
    {
        Session s = Session.Map("T-34DamageLevel=6", "T-34TankDamage=1.0");
        s.Run("hold Fire1\nframes 1");
        Assert.Equal(("9", "24"), (s.Get("T-34(Clone) TankController ammo"), s.Get("TankBullet(Clone) BulletPhysics damage")));
        Assert.True(s.Number("Gun Transform localPosition.x") < 0.7f);
        s.Run("release Fire1\nhold Fire1\nframes 3");
        Assert.Equal("9", s.Get("T-34(Clone) TankController ammo"));
        // The bullet flies toward +x while the tank's own velocity turns negative.
        Assert.True(s.Number("TankBullet(Clone) Rigidbody2D velocity.x") > 0);
        Assert.True(s.Number("T-34(Clone) Rigidbody2D velocity.x") < 0);
        Assert.Equal("9", s.Shown("Ammo"));
        // Ammo started at 10: one shot left 9 and Shoot(9) spends the rest, so the last hold finds
        // the gun empty, the AmmoEmpty animation plays and the Ammo display reads 0.
        s.Run("release Fire1\nframes 50\n" + Shoot(9) + "hold Fire1\nframes 5");
        Assert.Equal(("0", "0"), (s.Get("T-34(Clone) TankController ammo"), s.Shown("Ammo")));
        Assert.Equal("AmmoEmpty", s.Get("AmmoEmpty Animation playing"));

        // The default gun shows the machine-gun buttons and not the fire ones. Holding Fire3 for
        // 50 frames must spawn 4 to 6 machine-gun bullets, about one per 10 frames.
        Assert.Equal((1, 0), (Session.Count("MachineGunButtons"), Session.Count("FireButtons")));
        s.Run("hold Fire3\nframes 50");
        Assert.InRange(Session.Count("MachineGunBullet(Clone)"), 4, 6);
    }

    /// <summary>
    /// With the flamethrower bought and chosen, gunType reads Firethrower, the fire buttons replace
    /// the machine-gun ones and Fire3 spawns no bullets. Holding Fire2 at x 48 plays the start
    /// sound once and, after 20 frames, has burned RocketSoldier to 60..75 hp, still alive, with
    /// FireParticle lasting 3. Two hundred frames later the soldier is dead with FireDeath,
    /// FireParticle lasts 25 and one FireDeathCollider exists.
    /// </summary>
    [Fact]
    public void TheBoughtFlamethrowerBurnsSoldiersAhead()
    {
        Session s = Session.Map("T-34FireBuy=1", "T-34GunType=1");
        Assert.Equal("Firethrower", s.Get("T-34(Clone) TankController gunType"));
        Assert.Equal((0, 1), (Session.Count("MachineGunButtons"), Session.Count("FireButtons")));
        s.Run("hold Fire3\nframes 20");
        Assert.Equal(0, Session.Count("MachineGunBullet(Clone)"));
        s.Run("move T-34(Clone) 48 1\nhold Fire2\nframes 20");
        Assert.Equal(1, Session.Count("FireStartSound(Clone)"));
        Assert.InRange(s.Number("RocketSoldier HumanEnemyController hp"), 60, 75);
        Assert.Equal(("False", "3"), (s.Get("RocketSoldier HumanEnemyController dead"), s.Get("FireParticle ParticleSystem main.duration")));
        s.Run("frames 200");
        Assert.Equal(("True", "FireDeath", "25"), (s.Get("RocketSoldier HumanEnemyController dead"), s.Get("RocketSoldier Animation playing"), s.Get("FireParticle ParticleSystem main.duration")));
        Assert.Equal(1, Session.Count("FireDeathCollider"));
        s.Run("release Fire2\nframes 50");
        // Releasing Fire2 must stop the flamethrower's particles within 50 frames.
        Assert.Equal("False", s.Get("Flamethrower ParticleSystem isPlaying"));
    }

    /// <summary>
    /// With both tanks owned, TankLeft in the menu picks KV-2, and that tank must show only the
    /// ShotButtons.
    /// </summary>
    [Fact]
    public void AnUnarmedTankShowsOnlyTheShotButtons()
    {
        Session s = new Session("GameStartPrefs=2", "T-34=1", "KV-2=1");
        s.Run("frames 2\npress TankLeft\n" + Session.StartMap);
        Assert.Equal(1, Session.Count("KV-2(Clone)"));
        Assert.Equal((0, 0, 1), (Session.Count("MachineGunButtons"), Session.Count("FireButtons"), Session.Count("ShotButtons")));
    }

    /// <summary>
    /// Parked at the start for 150 frames, the tank draws no enemy fire; at x 25 the enemy gun
    /// targets it and shoots toward -x. Each main-gun hit is a one-frame hold of Fire1 followed by
    /// a hit of 50 on EnemyTank. The first hit leaves 32 hp and removes the bullet, and three hits
    /// bring hp to 0.
    /// </summary>
    [Fact]
    public void TheEnemyTankFiresInRangeAndDiesOnceWhenWornDown()
    {
        Session s = Session.Map();
        s.Run("frames 150");
        Assert.Equal(0, Session.Count("EnemyBullet(Clone)"));
        s.Run("move T-34(Clone) 25 1\nframes 150");
        Assert.Equal("T-34(Clone)", s.Get("EnemyGun LookAtTarget target"));
        Assert.True(Session.Count("EnemyBullet(Clone)") > 0);
        Assert.True(s.Number("EnemyBullet(Clone) Rigidbody2D velocity.x") < 0);
        s.Run("hold Fire1\nframes 1\nhit TankBullet(Clone) EnemyTank 50\nframes 1");
        Assert.Equal(("32", "False"), (s.Get("EnemyTank EnemyController hp"), s.Get("EnemyTank EnemyController destroyed")));
        Assert.Equal(0, Session.Count("TankBullet(Clone)"));
        // Two more shots, each fired after the 50-frame cooldown and each with one hit.
        s.Run("release Fire1\nframes 50\nhold Fire1\nframes 1\nhit TankBullet(Clone) EnemyTank 50\nrelease Fire1\nframes 50\nhold Fire1\nframes 1\nhit TankBullet(Clone) EnemyTank 50\nframes 3");
        Assert.Equal(("0", "True"), (s.Get("EnemyTank EnemyController hp"), s.Get("EnemyTank EnemyController destroyed")));
        // Destruction must show 9 to 11 coins, the turret thrown upward, the camera's local
        // position off zero, the block collider disabled, the enemy gun retargeted to
        // EnemyGunTarget and the wheel moved to layer 11.
        int coins = Session.Count("Coin(Clone)");
        Assert.InRange(coins, 9, 11);
        Assert.True(s.Number("EnemyTurret Rigidbody2D velocity.y") > 0);
        Assert.NotEqual(Vector3.zero.ToString(), Session.Find("Main Camera").transform.localPosition.ToString());
        Assert.Equal(("False", "EnemyGunTarget", "11"), (s.Get("EnemyBlock CircleCollider2D enabled"), s.Get("EnemyGun LookAtTarget target"), s.Get("EnemyWheelFront Transform gameObject.layer")));
        // A fourth hit on the wreck must add no coins and keep hp at 0, so destruction runs only
        // once.
        s.Run("release Fire1\nframes 50\nhold Fire1\nframes 1\nhit TankBullet(Clone) EnemyTank 50\nframes 3");
        Assert.Equal(coins, Session.Count("Coin(Clone)"));
        Assert.Equal("0", s.Get("EnemyTank EnemyController hp"));
    }

    /// <summary>
    /// With the tank at x 20, within 250 frames a rocket flies toward -x and RocketSoldier has
    /// moved below x 59, while RifleSoldier stays at 80. At x 55, rifle bullets and grenades thrown
    /// toward -x appear. Once the tank reaches 75, the rifle soldier must move back past 80.
    /// </summary>
    [Fact]
    public void SoldiersKeepTheirDistanceAndFire()
    {
        Session s = Session.Map();
        s.Run("move T-34(Clone) 20 1\nframes 250");
        Assert.True(Session.Count("Rocket(Clone)") > 0);
        Assert.True(s.Number("Rocket(Clone) Rigidbody2D velocity.x") < 0);
        Assert.True(s.Number("RocketSoldier Transform position.x") < 59);
        Assert.Equal("80", s.Get("RifleSoldier Transform position.x"));
        s.Run("move T-34(Clone) 55 1\nframes 100");
        Assert.True(Session.Count("RifleBullet(Clone)") > 0);
        Assert.True(Session.Count("Grenade(Clone)") > 0);
        Assert.True(s.Number("Grenade(Clone) Rigidbody2D velocity.x") < 0);
        s.Run("move T-34(Clone) 75 1\nframes 10");
        Assert.True(s.Number("RifleSoldier Transform position.x") > 80);
    }

    /// <summary>
    /// A run-over hit of 2 leaves RocketSoldier alive, while one of 10 kills it with Death1 and
    /// makes one each of DeathCollider, WeaponDrop and DeathSound. A main-gun hit on the body
    /// afterwards must not count as a second death: there is one coin in all and hp stays 0.
    /// </summary>
    [Fact]
    public void SoldiersDieOnceWhenRunOverOrShot()
    {
        Session s = Session.Map();
        s.Run("hit T-34(Clone) RocketSoldier 2\nframes 1");
        Assert.Equal("False", s.Get("RocketSoldier HumanEnemyController dead"));
        s.Run("hit T-34(Clone) RocketSoldier 10\nframes 1");
        Assert.Equal(("True", "Death1"), (s.Get("RocketSoldier HumanEnemyController dead"), s.Get("RocketSoldier Animation playing")));
        Assert.Equal((1, 1, 1), (Session.Count("DeathCollider"), Session.Count("WeaponDrop(Clone)"), Session.Count("DeathSound(Clone)")));
        s.Run("frames 80\nhold Fire1\nframes 1\nhit TankBullet(Clone) RocketSoldier 50\nframes 80");
        Assert.Equal(1, Session.Count("Coin(Clone)"));
        Assert.Equal("0", s.Get("RocketSoldier HumanEnemyController hp"));

        // Four hits leave RifleSoldier alive at 8 hp, and the fifth kills it with Death2.
        s.Run("release Fire1\nframes 50\n" + Shoot(4, "RifleSoldier"));
        Assert.Equal(("8", "False"), (s.Get("RifleSoldier HumanEnemyController hp"), s.Get("RifleSoldier HumanEnemyController dead")));
        s.Run("hold Fire1\nframes 1\nhit TankBullet(Clone) RifleSoldier 50\nframes 1");
        Assert.Equal(("True", "Death2"), (s.Get("RifleSoldier HumanEnemyController dead"), s.Get("RifleSoldier Animation playing")));
    }

    /// <summary>
    /// A killed soldier's coin has nonzero velocity after 80 frames. Touching it with the tank puts
    /// the saved CoinsCount between 1003 and 1005, removes the coin and plays one pickup sound, and
    /// 30 frames later HudCoins shows that saved count.
    /// </summary>
    [Fact]
    public void ACoinFliesOffAndTouchingItAddsSavedCoins()
    {
        Session s = Session.Map();
        s.Run("hit T-34(Clone) RocketSoldier 10\nframes 80");
        Assert.NotEqual(Vector2.zero.ToString(), s.Get("Coin(Clone) Rigidbody2D velocity"));
        s.Run("hit Coin(Clone) T-34(Clone) 1\nframes 1");
        Assert.InRange(s.Pref("CoinsCount"), 1003, 1005);
        Assert.Equal((0, 1), (Session.Count("Coin(Clone)"), Session.Count("PickupSound(Clone)")));
        s.Run("frames 30");
        Assert.Equal(s.Pref("CoinsCount").ToString(), s.Shown("HudCoins"));
    }

    /// <summary>
    /// Health level 6 with TankHealth 1.0 gives 220 hp, and the blur starts off. One enemy bullet
    /// hit leaves 200 hp, a bar value of 200 / 220. Direct damage then steps the smoke: 90 brings
    /// hp to 110 and FirstSmoke, 40 more to 70 and SecondSmoke, 40 more to 30 and EndSmoke, each
    /// one replacing the one before.
    /// </summary>
    [Fact]
    public void DamageShowsOnTheBarAndSmokeAndZeroHealthEndsTheGame()
    {
        Session s = Session.Map("T-34HealthLevel=6", "T-34TankHealth=1.0");
        UnityStandardAssets.ImageEffects.Blur blur = Session.Find("Main Camera").GetComponent<UnityStandardAssets.ImageEffects.Blur>();
        Assert.False(blur.enabled);
        s.Run("move T-34(Clone) 25 1\nframes 150\nhit EnemyBullet(Clone) T-34(Clone) 10\nframes 100");
        Assert.Equal("200", s.Get("T-34(Clone) TankController hp"));
        Assert.Equal(200 / 220f, s.Number("HealthBar Slider value"), 2);
        Assert.Equal("False", s.Get("FirstSmoke ParticleSystem isPlaying"));
        s.Run("call T-34(Clone) ApplyDamage 90\nframes 10");
        Assert.Equal("True", s.Get("FirstSmoke ParticleSystem isPlaying"));
        s.Run("call T-34(Clone) ApplyDamage 40\nframes 10");
        Assert.Equal(("False", "True"), (s.Get("FirstSmoke ParticleSystem isPlaying"), s.Get("SecondSmoke ParticleSystem isPlaying")));
        s.Run("call T-34(Clone) ApplyDamage 40\nframes 10");
        Assert.Equal(("False", "True"), (s.Get("SecondSmoke ParticleSystem isPlaying"), s.Get("EndSmoke ParticleSystem isPlaying")));
        // AddHealth 500 stops at the 220 maximum, and AddAmmo 5 takes ammo from 10 to 15.
        s.Run("call T-34(Clone) AddHealth 500\ncall T-34(Clone) AddAmmo 5\nframes 1");
        Assert.Equal(("220", "15"), (s.Get("T-34(Clone) TankController hp"), s.Get("T-34(Clone) TankController ammo")));

        // Damage of 500 destroys the tank at 0 hp, and a later AddHealth does not revive it. The
        // result is one explosion, the game-over menu's time at 1, a time scale near 0 and the
        // blur on.
        s.Run("call T-34(Clone) ApplyDamage 500\nframes 60\ncall T-34(Clone) AddHealth 50\nframes 1");
        Assert.Equal(("0", "True"), (s.Get("T-34(Clone) TankController hp"), s.Get("T-34(Clone) TankController destroyed")));
        Assert.Equal((1, "1"), (Session.Count("Explosion(Clone)"), s.Get("GameOverMenu MenuController time")));
        Assert.True(Time.timeScale < 0.01f && blur.enabled);
        // RestartButton reloads Desert with time scale 1 and a full 220 hp; MenuButton, pressed
        // after a second game over, returns to the Menu scene.
        s.Run("press RestartButton\nframes 2");
        Assert.Equal(("Desert", 1f, "220"), (Host.ActiveScene.name, Time.timeScale, s.Get("T-34(Clone) TankController hp")));
        s.Run("call T-34(Clone) ApplyDamage 500\nframes 60\npress MenuButton\nframes 1");
        Assert.Equal("Menu", Host.ActiveScene.name);
    }

    /// <summary>
    /// Escape and PauseButton each toggle the pause. Paused for 100 frames, the time scale is below
    /// 0.01 and the panel is opaque and takes clicks. Resumed for 100 frames, the time scale is
    /// above 0.99 and the panel is transparent and lets clicks through. PauseButton also grows
    /// PauseMenu to 1.1 and turns PauseIcon's raycast target on.
    /// </summary>
    [Fact]
    public void EscapeOrThePauseButtonEasesTimeToAStopAndShowsTheMenu()
    {
        Session s = Session.Map();
        s.Run("frames 5\nkey Escape\nframes 100");
        Assert.True(Time.timeScale < 0.01f);
        Assert.Equal("True", s.Get("PausePanel Image raycastTarget"));
        Assert.Equal(1f, s.Number("PausePanel Image color.a"), 2);
        s.Run("key Escape\nframes 100");
        Assert.True(Time.timeScale > 0.99f);
        Assert.Equal("False", s.Get("PausePanel Image raycastTarget"));
        Assert.Equal(0f, s.Number("PausePanel Image color.a"), 2);
        s.Run("press PauseButton\nframes 100");
        Assert.True(Time.timeScale < 0.01f);
        Assert.Equal("True", s.Get("PauseIcon Image raycastTarget"));
        Assert.Equal(1.1f, s.Number("PauseMenu RectTransform localScale.x"), 2);
        s.Run("press PauseButton\nframes 100");
        Assert.True(Time.timeScale > 0.99f);
        Assert.Equal("False", s.Get("PauseIcon Image raycastTarget"));
        Assert.Equal(1f, s.Number("PauseMenu RectTransform localScale.x"), 2);
    }

    /// <summary>
    /// After the TankBuyMenu images list is cleared, GetComponentsInChildren must refill it with 2
    /// images, no raw images and 3 texts. In the map, the PauseMenu helpers fill 2 alpha entries, 2
    /// raycast entries and 1 text entry. The tank's and enemy's arrays are emptied before their Get
    /// helpers run, so the counts prove a refill: 3 colliders and 2 joints for T-34; 3 colliders, 3
    /// bodies and 2 joints for EnemyTank.
    /// </summary>
    [Fact]
    public void EditorHelpersFillListsFromChildren()
    {
        Session menu = new Session();
        menu.Run("frames 2");
        Session.Find("TankBuyMenu").GetComponent<MenuController>().images.Clear();
        menu.Run("call TankBuyMenu GetComponentsInChildren");
        Assert.Equal(("2", "0", "3"), (menu.Get("TankBuyMenu MenuController images.Count"), menu.Get("TankBuyMenu MenuController rawImages.Count"), menu.Get("TankBuyMenu MenuController texts.Count")));

        Session s = Session.Map();
        s.Run("call PauseMenu GetImagesInChildren\ncall PauseMenu GetTextsInChildren\nkey Escape\nframes 5");
        Assert.Equal(("2", "2", "1"), (s.Get("PauseMenu PauseController imagesAlpha.Length"), s.Get("PauseMenu PauseController imagesRaycast.Length"), s.Get("PauseMenu PauseController textsAlpha.Length")));
        TankController tank = Session.Find("T-34(Clone)").GetComponent<TankController>();
        EnemyController enemy = Session.Find("EnemyTank").GetComponent<EnemyController>();
        tank.colliders = enemy.colliders = new Collider2D[0];
        tank.joints = enemy.joints = new WheelJoint2D[0];
        s.Run("call T-34(Clone) GetColliders\ncall T-34(Clone) GetJoints\ncall EnemyTank GetColliders\ncall EnemyTank GetPhysicComponents");
        Assert.Equal(("3", "2"), (s.Get("T-34(Clone) TankController colliders.Length"), s.Get("T-34(Clone) TankController joints.Length")));
        Assert.Equal(("3", "3", "2"), (s.Get("EnemyTank EnemyController colliders.Length"), s.Get("EnemyTank EnemyController rigidbodies.Length"), s.Get("EnemyTank EnemyController joints.Length")));
    }

    /// <summary>
    /// Settings made in the menu (grass on, flare on, lighting choice 1, antialiasing choice 2,
    /// controls size 1) must show in the map as 2 Blades objects, deferred rendering, antialiasing
    /// 2, an enabled FlareLayer and a controls scale of 1.25.
    /// </summary>
    [Fact]
    public void TheMenusGraphicsAndControlsSettingsApplyInTheMap()
    {
        Session s = new Session("T-34=1");
        s.Run("frames 5\ntoggle GrassToggle\ntoggle FlareToggle\nchoose LightingDropdown 1\nchoose AntiAliasingDropdown 2\nslide ControlsSizeSlider 1");
        s.Run(Session.StartMap);
        Camera camera = Session.Find("Main Camera").GetComponent<Camera>();
        Assert.Equal((2, RenderingPath.DeferredShading, 2, true), (Session.Count("Blades"), camera.renderingPath, QualitySettings.antiAliasing, camera.GetComponent<FlareLayer>().enabled));
        Assert.Equal(1.25f, s.Number("Controls RectTransform localScale.x"));

        // A new Session.Map, started without those settings, gives no blades, forward rendering,
        // no antialiasing and no flare.
        Session.Map();
        camera = Session.Find("Main Camera").GetComponent<Camera>();
        Assert.Equal((0, RenderingPath.Forward, 0, false), (Session.Count("Blades"), camera.renderingPath, QualitySettings.antiAliasing, camera.GetComponent<FlareLayer>().enabled));
    }
}
