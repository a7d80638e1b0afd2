/*
 * Builds, in code, the prefabs and scene builders the game runs on. Register names four project
 * layers first, then creates the sound, effect, bullet, coin and tank prefabs into static fields,
 * and registers three scene builders with Host. The Desert and Winter scenes share one builder.
 * The small helpers create a named object under a parent at a local offset, attach components,
 * wire button listeners and build curves, gradients and dropdown options. The menu helpers parent
 * graphics to a MenuController and register them so they fade with it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's scenes as Unity's scene files would hold them, built from the real classes: the
/// objects, the fields their code reads and the UI events. Art is blank.
/// </summary>
public static partial class Scenes
{
    static GameObject[] tanks;
    static GameObject tankBullet, machineGunBullet, enemyBullet, rocket, rifleBullet, grenade;
    static GameObject coin, weaponDrop, shotParticle, muzzleFlash, explosion, blood;
    static GameObject fallSound, pickupSound, deathSound, fireStartSound;

    /// <summary>Names the project's layers, makes the prefabs and registers the scenes.</summary>
    public static void Register()
    {
        // Slots 8 to 11 are left empty by Host.Reset, which names only Unity's built-in layers.
        // These names must be set before Tank runs, because it resolves the Player layer and its
        // ray masks by name.
        Host.layers[8] = "Ground";
        Host.layers[9] = "Player";
        Host.layers[10] = "Enemy";
        Host.layers[11] = "DestroyedEnemy";

        // Sounds, effects and bullets are made before the coin and the tanks, because those copy
        // references to them into their fields.
        fallSound = SoundPrefab("FallSound");
        pickupSound = SoundPrefab("PickupSound");
        deathSound = SoundPrefab("DeathSound");
        fireStartSound = SoundPrefab("FireStartSound");
        shotParticle = Effect("ShotParticle");
        muzzleFlash = Effect("MuzzleFlash");
        explosion = Effect("Explosion");
        blood = Effect("BloodExplosion");
        // The second argument is the damage BulletPhysics hands to whatever the bullet hits, so
        // the tank shell deals 0.
        tankBullet = Bullet("TankBullet", 0);
        machineGunBullet = Bullet("MachineGunBullet", 5);
        enemyBullet = Bullet("EnemyBullet", 20);
        rocket = Bullet("Rocket", 30);
        rifleBullet = Bullet("RifleBullet", 5);
        grenade = Bullet("Grenade", 25);
        weaponDrop = Host.Prefab(Make("WeaponDrop"));
        weaponDrop.AddComponent<Rigidbody2D>();

        // The coin's particle is a child of the coin. When Instantiate copies the coin, it copies
        // the particle too and repoints fadeParticle at the copy.
        coin = Host.Prefab(Make("Coin"));
        Coin c = coin.AddComponent<Coin>();
        c.r = coin.AddComponent<Rigidbody2D>();
        coin.AddComponent<CircleCollider2D>().radius = 0.3f;
        c.fadeParticle = Add<ParticleSystem>("CoinParticle", coin.transform);
        c.pickupSound = pickupSound;
        // A flat curve: two keys with value 0, at times 0 and 1.
        c.translateCurve = Curve(0, 0, 1, 0);
        c.twoDForce = new Vector4(-2, 2, 4, 6);

        tanks = new[] { Tank("T-34", new Vector2(700, 1000)), Tank("KV-2", new Vector2(500, 800)) };

        // Desert and Winter run the same builder. Host.LoadScene stores the name before calling
        // it, so the active scene's name is the only difference between them.
        Host.RegisterScene("Menu", Menu);
        Host.RegisterScene("Desert", Map);
        Host.RegisterScene("Winter", Map);
    }

    // Helpers

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject g = new GameObject(name);
        // The parent is set before localPosition, so x and y are an offset from the parent, or a
        // world position when parent is null.
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component => Make(name, parent, x, y).AddComponent<T>();

    static Text Label(string name, string text, Transform parent = null)
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Listeners are added in argument order, so a click calls them in that order.
    /// </summary>
    static Button Click(string name, Transform parent, params UnityAction[] actions)
    {
        Button button = Add<Button>(name, parent);
        foreach (UnityAction action in actions)
            button.onClick.AddListener(action);
        return button;
    }

    /// <summary>
    /// Values are read as time/value pairs: Curve(0, 0, 1, 1) gives keys (0,0) and (1,1), a rising
    /// ramp. An odd trailing value is dropped by the integer division.
    /// </summary>
    static AnimationCurve Curve(params float[] timesAndValues) =>
        new AnimationCurve(Enumerable.Range(0, timesAndValues.Length / 2).Select(i => new Keyframe(timesAndValues[2 * i], timesAndValues[2 * i + 1])).ToArray());

    static AnimationClip Clip(string name, float length) => new AnimationClip { name = name, length = length };

    /// <summary>
    /// Only colour keys are set, from the first colour at 0 to the second at 1.
    /// </summary>
    static Gradient Colors(Color from, Color to) => new Gradient { colorKeys = new[] { new GradientColorKey(from, 0), new GradientColorKey(to, 1) } };

    static Dropdown.OptionData[] Options(params string[] texts) => texts.Select(t => new Dropdown.OptionData { text = t }).ToArray();

    /// <summary>A hidden menu fading its own panel and the given graphics, which it takes as children.</summary>
    static MenuController Menu(string name, Transform parent, params Graphic[] graphics)
    {
        MenuController menu = Add<MenuController>(name, parent);
        menu.speed = 2;
        menu.maxTime = 1;
        menu.fadeCurve = Curve(0, 0, 1, 1);
        // The panel Image is created without a parent and put first, so it is registered before
        // the given graphics. Fade then moves it and every other graphic under the menu.
        foreach (Graphic g in graphics.Prepend(Add<Image>(name + "Panel")))
            Fade(menu, g);
        return menu;
    }

    /// <summary>A graphic the menu fades in and out; hidden, it takes no clicks.</summary>
    static void Fade(MenuController menu, Graphic g)
    {
        g.transform.parent = menu.transform;
        // Each graphic starts fully transparent and ignores raycasts. The registered entry holds
        // alpha 1 and raycast true, the values it should have when shown.
        g.color = new Color(1, 1, 1, 0);
        g.raycastTarget = false;
        // A graphic that is neither an Image nor a Text is still moved and hidden, but it is not
        // registered, so the menu never shows it again.
        if (g is Image image)
            menu.images.Add(new MenuController.Images { image = image, imageAlpha = 1, imageRaycast = true });
        if (g is Text text)
            menu.texts.Add(new MenuController.Texts { text = text, textAlpha = 1, textRaycast = true });
    }

    /// <summary>A button on a menu: its Image fades with the menu, so it takes clicks only while shown.</summary>
    static Button MenuClick(string name, MenuController menu, params UnityAction[] actions)
    {
        Button button = Click(name, menu.transform, actions);
        // Click makes the button without an Image. This adds one and registers it, so the button
        // shows and takes clicks only with the menu.
        Fade(menu, button.gameObject.AddComponent<Image>());
        return button;
    }

    static GameObject SoundPrefab(string name)
    {
        GameObject sound = Host.Prefab(Make(name));
        sound.AddComponent<AudioSource>();
        // Two clips named after the prefab with the suffixes 1 and 2, lasting 1 and 1.5 seconds.
        sound.AddComponent<AudioController>().startClips = new[] { new AudioClip { name = name + "1", length = 1 }, new AudioClip { name = name + "2", length = 1.5f } };
        return sound;
    }

    static GameObject Effect(string name)
    {
        GameObject effect = Host.Prefab(Make(name));
        effect.AddComponent<ParticleSystem>().Play();
        return effect;
    }

    static GameObject Bullet(string name, int damage)
    {
        GameObject bullet = Host.Prefab(Make(name));
        bullet.AddComponent<BulletPhysics>().damage = damage;
        bullet.AddComponent<Rigidbody2D>();
        bullet.AddComponent<CircleCollider2D>().radius = 0.2f;
        return bullet;
    }

    /// <summary>An empty whose forward points along +x, for the transforms that cast rays.</summary>
    static Transform Ray(string name, Transform parent, float x, float y)
    {
        Transform ray = Make(name, parent, x, y).transform;
        // A yaw of 90 degrees turns the local z axis onto +x. For example, (0,0,1) rotated by 90
        // degrees about y gives (1,0,0).
        ray.localRotation = Quaternion.Euler(0, 90, 0);
        return ray;
    }

    static GameObject Tank(string name, Vector2 speed)
    {
        GameObject tank = Host.Prefab(Make(name));
        // The layer is set before the wheels are made, because Wheel copies the controller's layer
        // onto each wheel.
        tank.layer = LayerMask.NameToLayer("Player");
        TankController t = tank.AddComponent<TankController>();
        tank.AddComponent<AudioSource>();
        tank.AddComponent<Rigidbody2D>().mass = 10;
        CircleCollider2D body = tank.AddComponent<CircleCollider2D>();
        body.radius = 1.5f;
        t.joints = new[] { tank.AddComponent<WheelJoint2D>(), tank.AddComponent<WheelJoint2D>() };
        // The body collider comes first, then the front wheel at x 1.2 and the back wheel at x
        // -1.2, both one unit below the tank's centre.
        t.colliders = new Collider2D[] { body, Wheel("WheelFront", t, 1.2f), Wheel("WheelBack", t, -1.2f) };

        t.tankName = name;
        t.speed = speed;
        t.startAmmo = 10;
        LookAtTarget turret = Add<LookAtTarget>("Turret", tank.transform, 0, 1);
        t.lookAtScript = new[] { turret };
        t.rayTransform = Ray("EnemyRay", tank.transform, 2, 1);
        t.enemyMask = LayerMask.GetMask("Enemy");
        t.defaultTarget = Make("TurretTarget", tank.transform, 20, 1).transform;

        t.fallAudioTime = 0.5f;
        t.fallAudioPrefab = fallSound;
        t.minFallVelocity = 5;
        t.sliderSmooth = 5;
        t.explosionPosition = Make("ExplosionPoint", tank.transform, 0, 1).transform;
        t.explosionParticle = explosion;
        t.gameOverSpeed = 1;
        t.maxTime = 1;
        t.blurCurve = Curve(0, 0, 1, 1);
        t.firstState = Add<ParticleSystem>("FirstSmoke", tank.transform);
        t.secondState = Add<ParticleSystem>("SecondSmoke", tank.transform);
        t.endState = Add<ParticleSystem>("EndSmoke", tank.transform);

        // The pivot sits under the turret, so the gun chain turns with it: Gun is 1 ahead of the
        // pivot, and ShotPoint is 1.5 ahead of Gun.
        Transform pivot = Make("GunPivot", turret.transform, 0.5f, 0).transform;
        t.gunPivot = new[] { pivot };
        t.rotationSpeed = 20;
        t.rotationSmooth = 5;
        t.rotationLimit = new Vector2(-10, 20);
        t.crosshairRaycast = Ray("CrosshairRay", tank.transform, 2, 1.2f);
        // One mask that covers both the Ground and the Enemy layers.
        t.crosshairMask = LayerMask.GetMask("Ground", "Enemy");
        t.crosshairDistance = 30;
        t.crosshairColor = Color.red;

        // The same material instance goes into the renderer's materials and into caterpillarMat,
        // so changes made through either reach the other.
        Material track = new Material { name = "Caterpillar" };
        t.caterpillar = Add<Renderer>("Caterpillar", tank.transform, 0, -1);
        t.caterpillar.materials = new[] { track };
        t.caterpillarMat = new[] { track };
        t.caterpillatSpeed = 0.001f;

        t.gun = Make("Gun", pivot, 1, 0).transform;
        t.bullet = tankBullet;
        t.shotParticle = shotParticle;
        t.shotTransform = Make("ShotPoint", t.gun, 1.5f, 0).transform;
        t.shotForce = new Vector3(-100, 0, 0);
        t.shotTime = 1;
        t.shotCurve = Curve(0, 0, 1, 1);
        t.startPos = new Vector3(1, 0, 0);
        t.shotOffset = new Vector3(0.6f, 0, 0);
        t.shotSpeed = 5;
        t.gunBullet = machineGunBullet;
        t.muzzleFlash = muzzleFlash;
        t.gunShotTransform = Make("MachineGunPoint", turret.transform, 1, -0.3f).transform;

        t.fireStartSound = fireStartSound;
        t.FireSound = Add<AudioSource>("FireSound", tank.transform);
        t.fireSoundCurve = Curve(0, 0, 1, 1);
        t.fireRayTransform = Ray("FireRay", tank.transform, 2, 0.5f);
        t.fireDist = 15;
        t.fireMask = LayerMask.GetMask("Enemy");
        t.firethrower = Add<ParticleSystem>("Flamethrower", tank.transform, 2, 0.5f);
        return tank;
    }

    static Collider2D Wheel(string name, TankController controller, float x)
    {
        // Each wheel is a child of the tank, one unit below its centre, at the given x.
        CircleCollider2D wheel = Add<CircleCollider2D>(name, controller.transform, x, -1);
        wheel.gameObject.layer = controller.gameObject.layer;
        // The wheel reports to the tank it is given here, not to one found at run time.
        wheel.gameObject.AddComponent<WheelCollision>().controller = controller;
        wheel.gameObject.AddComponent<WheelFollow>();
        return wheel;
    }
}
