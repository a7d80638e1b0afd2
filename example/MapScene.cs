/*
 * Builds a map level in Map and the two helpers it calls, EnemyTank and Soldier. Map creates, in
 * order, the camera rig, graphics and grass, volume, resizable controls, tank spawner, the HUD on
 * a GameManager, the player block, the ground with a downward raycast marker, the enemies, and the
 * pause and game-over menus. Each helper adds one enemy, with colliders, shot points, clips and
 * prefabs taken from fields shared across Scenes. Keys such as "ControlsSizePrefs" tie objects
 * here to settings the menu scene saves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static partial class Scenes
{
    /// <summary>The map scenes "Desert" and "Winter": the chosen tank, the enemies and the HUD.</summary>
    static void Map()
    {
        // The camera is a child of the rig, so whatever moves the rig carries the camera with it,
        // while the shake and image effects sit on the camera object itself.
        CameraController cameraRig = Add<CameraController>("CameraRig");
        cameraRig.offset = new Vector3(0, 2, -10);
        cameraRig.smooth = 5;
        GameObject mainCamera = Make("Main Camera", cameraRig.transform);
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        CameraShaking shaking = mainCamera.AddComponent<CameraShaking>();
        shaking.shakeMultiple = 1;
        shaking.shakeSmooth = 10;
        shaking.shakeTime = 5;
        shaking.shakeInterval = 0.05f;
        mainCamera.AddComponent<FlareLayer>();
        mainCamera.AddComponent<Blur>();

        // The paths follow the order of the menu scene's lighting dropdown (Forward, Deferred,
        // Vertex lit), whose chosen index that scene saves under "LightingType".
        Add<GraphicsManager>("Graphics").lightingSettings = new[] { RenderingPath.Forward, RenderingPath.DeferredShading, RenderingPath.VertexLit };
        // Runs for g = 1 and 2: Grass1 gets 10 and Grass2 gets 20 as Make's first number, and each
        // is tagged "Grass" with a Blades child.
        for (int g = 1; g <= 2; g++)
        {
            GameObject grass = Make("Grass" + g, null, 10 * g, 0);
            grass.tag = "Grass";
            Make("Blades", grass.transform);
        }

        Volume();
        RectTransform controls = Add<RectTransform>("Controls");
        // Both components here read "ControlsSizePrefs", the key the menu's ControlsSizeSlider
        // saves through SliderPref, so that slider sets this panel's size.
        SizePrefs controlsSize = controls.gameObject.AddComponent<SizePrefs>();
        controlsSize.sizePrefs = "ControlsSizePrefs";
        controlsSize.sizeTarget = controls;
        controls.gameObject.AddComponent<ControlsPrefs>().sizePrefs = "ControlsSizePrefs";

        Add<TankSpawner>("Spawn", null, 0, 1).tanks = tanks;

        // The HUD parts are made under the manager's transform, except the crosshair, which has no
        // parent, and the health fill, which is parented to the slider.
        GameManager manager = Add<GameManager>("HUD");
        manager.distText = Label("Distance", "", manager.transform);
        manager.distString = "Distance: ";
        manager.distSecondString = " m";
        manager.coinsText = Label("HudCoins", "", manager.transform);
        manager.coinsTextSpeed = 1000;
        manager.ammoText = Label("Ammo", "", manager.transform);
        manager.emptyAmmoAnim = Add<Animation>("AmmoEmpty", manager.transform);
        manager.emptyAmmoClip = Clip("AmmoEmpty", 0.5f);
        manager.buttonsMachineGun = Make("MachineGunButtons", manager.transform);
        manager.buttonsFire = Make("FireButtons", manager.transform);
        manager.buttonsOnlyShot = Make("ShotButtons", manager.transform);
        manager.healthGradient = Colors(Color.red, Color.green);
        manager.crosshair = Add<SpriteRenderer>("Crosshair");
        manager.healthSlider = Add<Slider>("HealthBar", manager.transform);
        manager.healthImage = Add<Image>("HealthFill", manager.healthSlider.transform);

        PlayerBlock block = Add<PlayerBlock>("PlayerBlock", null, -10, 1);
        block.offset = new Vector3(-10, 0, 0);
        block.gameObject.AddComponent<CircleCollider2D>();

        // If the last two numbers place the object, a circle of radius 10000 centred at depth
        // -10000 has its top at y 0, so the ground's surface passes through the origin.
        CircleCollider2D ground = Add<CircleCollider2D>("Ground", null, 0, -10000);
        ground.radius = 10000;
        ground.tag = "Terrain";
        // The marker's rayMask below selects only this layer, so of the objects built here its
        // downward ray can hit only the ground.
        ground.gameObject.layer = LayerMask.NameToLayer("Ground");
        TwoDRaycast marker = Add<TwoDRaycast>("Marker");
        marker.rayPoint = Make("MarkerPoint", null, 5, 10).transform;
        marker.rayDirection = new Vector2(0, -1);
        marker.rayMask = LayerMask.GetMask("Ground");

        EnemyTank();
        Soldier("RocketSoldier", 60, HumanEnemyController.WeaponType.Rocket);
        Soldier("RifleSoldier", 80, HumanEnemyController.WeaponType.Rifle);

        RectTransform pauseMenu = Add<RectTransform>("PauseMenu");
        PauseController pause = pauseMenu.gameObject.AddComponent<PauseController>();
        pause.rect = pauseMenu;
        // images pairs by index with imagesAlpha and imagesRaycast, and texts pairs with
        // textsAlpha and textsRaycast, so each group must keep one length: two for the images and
        // one for the text.
        pause.images = new[] { Add<Image>("PausePanel", pauseMenu), Add<Image>("PauseIcon", pauseMenu) };
        pause.imagesAlpha = new[] { 1f, 1f };
        pause.imagesRaycast = new[] { true, true };
        pause.texts = new[] { Label("PauseTitle", "Pause", pauseMenu) };
        pause.textsAlpha = new[] { 1f };
        pause.textsRaycast = new[] { true };
        // The three graphics start fully transparent, so the pause menu stays hidden until the
        // controller changes them.
        foreach (Graphic graphic in new Graphic[] { pause.images[0], pause.images[1], pause.texts[0] })
            graphic.color = new Color(1, 1, 1, 0);
        pause.blurImage = Add<Image>("PauseBlur");
        pause.backgroundImage = Add<Image>("PauseBackground");
        pause.fadeCurve = Curve(0, 1, 1, 1);
        pause.blurCurve = Curve(0, 1, 1, 1);
        pause.backgroundCurve = Curve(0, 1, 1, 1);
        pause.scaleCurve = Curve(0, 1, 1, 1.1f);
        pause.scaleAmount = 1;
        pause.speed = 2;
        pause.maxTime = 1;
        // The menu switches before the pause evaluates, so its raycast flags follow the pause.
        Click("PauseButton", null, pause.SwitchMenu, pause.Pause);

        // The game-over menu is stored on the manager first, and the restart and menu buttons are
        // then placed inside that same menu.
        manager.gameOverMenu = Menu("GameOverMenu", null, Label("GameOverTitle", "Game over"));
        LoadScene loader = Add<LoadScene>("SceneLoader");
        MenuClick("RestartButton", manager.gameOverMenu, loader.RestartScene);
        MenuClick("MenuButton", manager.gameOverMenu, () => loader.DoLoadScene("Menu"));
    }

    /// <summary>
    /// Builds the enemy tank in three stages. First comes a body on the Enemy layer with two wheel
    /// colliders. Then come the turret, gun, barrel and shot point, each a child of the one before.
    /// Last come the prefabs it uses to fire and to be destroyed.
    /// </summary>
    static void EnemyTank()
    {
        // The layer is looked up once so that the body and both wheels share the Enemy layer.
        int enemyLayer = LayerMask.NameToLayer("Enemy");
        EnemyController enemy = Add<EnemyController>("EnemyTank", null, 40, 1);
        enemy.gameObject.layer = enemyLayer;
        enemy.gameObject.AddComponent<AudioSource>();
        enemy.gameObject.AddComponent<Rigidbody2D>().mass = 10;
        CircleCollider2D body = enemy.gameObject.AddComponent<CircleCollider2D>();
        body.radius = 1.5f;
        CircleCollider2D front = Add<CircleCollider2D>("EnemyWheelFront", enemy.transform, -1.2f, -1);
        CircleCollider2D back = Add<CircleCollider2D>("EnemyWheelBack", enemy.transform, 1.2f, -1);
        front.gameObject.layer = back.gameObject.layer = enemyLayer;
        // The order is body, front wheel, back wheel; only the wheels get rigidbodies of their
        // own.
        enemy.colliders = new Collider2D[] { body, front, back };
        enemy.rigidbodies = new[] { front.gameObject.AddComponent<Rigidbody2D>(), back.gameObject.AddComponent<Rigidbody2D>() };
        enemy.joints = new[] { enemy.gameObject.AddComponent<WheelJoint2D>(), enemy.gameObject.AddComponent<WheelJoint2D>() };
        enemy.physicsTime = 3;
        enemy.playerBlock = Add<CircleCollider2D>("EnemyBlock", enemy.transform, -3, 0);
        enemy.health = 50;
        enemy.minDist = 20;

        enemy.tankGun = Make("EnemyTurret", enemy.transform, 0, 1);
        enemy.tankGunMass = 5;
        LookAtTarget look = Add<LookAtTarget>("EnemyGun", enemy.tankGun.transform);
        enemy.lookAtScripts = new[] { look };
        // As a child of the tank, the default aim point at -20 on x moves with the tank.
        enemy.defaultTarget = Make("EnemyGunTarget", enemy.transform, -20, 1).transform;
        // The barrel and shot point lie along the gun's x axis, which turns to face the player.
        enemy.gun = Make("EnemyBarrel", look.transform, 1, 0).transform;
        enemy.shotCurve = Curve(0, 0, 1, 1);
        enemy.startPos = new Vector3(1, 0, 0);
        enemy.shotOffset = new Vector3(0.6f, 0, 0);
        enemy.shotSpeed = 5;
        enemy.shotTransform = Make("EnemyShotPoint", enemy.gun, 1, 0).transform;
        enemy.bullet = enemyBullet;
        enemy.shotParticle = shotParticle;
        enemy.coin = coin;
        enemy.destroyParticle = explosion;
        enemy.destroyForce = new Vector2(0, 500);
        enemy.destroyTorqueForce = 50;
    }

    /// <summary>
    /// Map calls this twice, for RocketSoldier at 60 and RifleSoldier at 80. Apart from the name, x
    /// and weapon type, both soldiers get the same settings.
    /// </summary>
    static void Soldier(string name, float x, HumanEnemyController.WeaponType weaponType)
    {
        int enemyLayer = LayerMask.NameToLayer("Enemy");
        HumanEnemyController soldier = Add<HumanEnemyController>(name, null, x, 0.5f);
        // The model is turned half around y to face the player on its left, as its moves and shots expect.
        soldier.transform.localRotation = Quaternion.Euler(0, 180, 0);
        soldier.gameObject.layer = enemyLayer;
        Animation animation = soldier.gameObject.AddComponent<Animation>();
        soldier.gameObject.AddComponent<Rigidbody2D>().freezeRotation = true;
        soldier.capsuleCollider = Add<CircleCollider2D>("Capsule", soldier.transform);
        soldier.deathCollider = Add<CircleCollider2D>("DeathCollider", soldier.transform);
        soldier.fireDeathCollider = Add<CircleCollider2D>("FireDeathCollider", soldier.transform);
        soldier.capsuleCollider.gameObject.layer = soldier.deathCollider.gameObject.layer = soldier.fireDeathCollider.gameObject.layer = enemyLayer;
        // The death and fire-death colliders start inactive. All three colliders share the Enemy
        // layer, so whichever one is switched on collides as Enemy.
        soldier.deathCollider.gameObject.SetActive(false);
        soldier.fireDeathCollider.gameObject.SetActive(false);

        soldier.weaponType = weaponType;
        soldier.moveSpeed = 2;
        soldier.shotClip = Clip("Shot", 1);
        soldier.shotTransform = Make("ShotPoint", soldier.transform, 0, 1).transform;
        // With the soldier turned 180° about y, an identity local rotation makes the shot point
        // face the soldier's way, whatever rotation Make gave it; the grenade point below is reset
        // the same way.
        soldier.shotTransform.localRotation = Quaternion.identity;
        soldier.grenadeTransform = Make("GrenadePoint", soldier.transform, 0, 1.5f).transform;
        soldier.grenadeTransform.localRotation = Quaternion.identity;
        soldier.rocket = rocket;
        soldier.rifleBullet = rifleBullet;
        soldier.grenade = grenade;
        soldier.muzzleFlash = muzzleFlash;
        soldier.bulletShotTime = 0.5f;
        soldier.bulletShotClip = Clip("RifleShot", 0.3f);
        soldier.grenadeTime = 0.5f;
        soldier.distMultiple = 0.05f;
        soldier.velocityMultiple = 0.01f;
        soldier.shotLookAt = Add<LookAtTarget>("SoldierAim", soldier.transform, 0, 1);

        soldier.coin = coin;
        soldier.bloodExplosion = blood;
        soldier.bloodTransform = Make("BloodPoint", soldier.transform, 0, 1).transform;
        soldier.death1Clip = Clip("Death1", 1.5f);
        soldier.death2Clip = Clip("Death2", 1);
        soldier.deathSound = deathSound;
        soldier.fireDeathClip = Clip("FireDeath", 2);
        soldier.fireParticles = new[] { Add<ParticleSystem>("FireParticle", soldier.transform, 0, 1) };
        soldier.fireDeathSound = fireStartSound;
        soldier.fireDeathTime = 1;
        soldier.weapon = Make("Weapon", soldier.transform, 0, 1).transform;
        soldier.weaponRigidbody = weaponDrop;

        soldier.aimLoopClip = Clip("AimLoop", 1);
        soldier.idleClip = Clip("Idle", 1);
        soldier.walkForwardClip = Clip("WalkForward", 1);
        soldier.walkBackClip = Clip("WalkBack", 1);
    }
}
