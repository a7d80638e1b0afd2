/*
 * Runs one tank enemy: it fires at a found TankController on a random timer while in range and
 * animates gun recoil. ApplyDamage only sets the destroyed flag at zero health; Update then does
 * the destruction work once, guarded by a second flag. From then on it keeps its colliders out of
 * contact with the living player. When destroyPhysics is on, a delayed call strips joints and
 * rigidbodies after physicsTime.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour {

    [Header("Main")]
    public bool destroyPhysics = true;
    public float physicsTime;
    public Collider2D[] colliders;
    public Rigidbody2D[] rigidbodies;
    public WheelJoint2D[] joints;
    public Collider2D playerBlock;

    public float health;
    /// <summary>
    /// Current health, copied from health in Awake and clamped at zero by ApplyDamage.
    /// </summary>
    float hp;

    [Header("Shooting")]
    public float minDist = 20f;
    public Vector2 shotTime = new Vector2(2f, 2.8f);
    [Header("Shooting")]
    public GameObject bullet;
    public GameObject shotParticle;
    public Transform shotTransform;
    public Vector2 bulletForce = new Vector2(6000f, 0f);
    TankController player;
    /// <summary>
    /// Absolute Time.time at which the next shot is allowed.
    /// </summary>
    float ShotTime;

    [Header("Look At Player")]
    public LookAtTarget[] lookAtScripts;
    public Transform defaultTarget;

    [Header("Gun Animation")]
    public Transform gun;
    public AnimationCurve shotCurve;
    public Vector3 shotOffset;
    public Vector3 startPos;
    public float shotSpeed;
    /// <summary>
    /// Recoil progress, from 0 with the gun at shotOffset to 1 with the gun back at startPos.
    /// </summary>
    float shotAnimTime;

    [Header("Destroying")]
    public int minCoinsSpawn = 9;
    public int maxCoinsSpawn = 12;
    public bool destroyGun = true;
    public GameObject coin;

    public GameObject tankGun;
    public float tankGunMass;
    public GameObject destroyParticle;
    public Vector2 destroyForce;
    public float destroyTorqueForce;

    [HideInInspector]
    public bool destroyed;
    float currentOffset;

    Vector2 velocity;

    /// <summary>
    /// Set on the first frame Update sees destroyed, so the destruction effects happen once.
    /// </summary>
    bool destroy;

    PlayerBlock block;

    CameraShaking cameraShaking;

    AudioSource source;

    void Awake () {

        if (destroyPhysics)
        {
            // Uses the physicsTime value present at Awake.
            Invoke("DisablePhysics", physicsTime);
        }

        block = FindObjectOfType<PlayerBlock>();

        hp = health;
        // Delays the first shot by a random time within shotTime, 2 to 2.8 seconds by default.
        ShotTime = Time.time + Random.Range(shotTime.x, shotTime.y);

        if (!player && FindObjectOfType<TankController>())
            player = FindObjectOfType<TankController>();

        cameraShaking = FindObjectOfType<CameraShaking>();

        source = GetComponent<AudioSource>();

        // Detaches the block from this object's hierarchy, so it no longer moves with the tank.
        playerBlock.transform.parent = null;

        // Starts the recoil as finished, so the gun rests at startPos until the first shot.
        shotAnimTime = 1f;
    }
	
	void Update ()
    {

        if (!player && FindObjectOfType<TankController>())
            player = FindObjectOfType<TankController>();

        for (int i = 0; i < colliders.Length; i++)
        {
            Physics2D.IgnoreCollision(colliders[i], colliders[i]);
        }

        if (!destroyed)
        {

            // Fires only within minDist of the player once the timer is due. Rescheduling first
            // keeps shots 2 to 2.8 seconds apart by default.
            if (Vector2.Distance(transform.position, player.transform.position) < minDist && Time.time >= ShotTime)
            {
                ShotTime = Time.time + Random.Range(shotTime.x, shotTime.y);
                                
                shotAnimTime = 0f;
                GameObject particle = Instantiate(shotParticle, shotTransform.position, shotTransform.rotation);
                particle.transform.parent = shotTransform;

                GameObject b = Instantiate(bullet, shotTransform.position, shotTransform.rotation);
                // bulletForce is in the bullet's local space, so it is turned by the spawn
                // rotation before it is applied.
                b.GetComponent<Rigidbody2D>().AddForce(b.transform.TransformVector(bulletForce));
            }
        }
        else
        {
            if (!destroy)
            {
                destroy = true;

                if (destroyGun)
                {
                    // Adds a new body so the gun can be thrown off by destroyForce and
                    // destroyTorqueForce.
                    Rigidbody2D r = tankGun.AddComponent<Rigidbody2D>();
                    r.mass = tankGunMass;
                    r.AddForce(tankGun.transform.TransformVector(destroyForce));
                    r.AddTorque(destroyTorqueForce);
                }

                GameObject deathParticle = Instantiate(destroyParticle, tankGun.transform.position, tankGun.transform.rotation);
                deathParticle.transform.parent = tankGun.transform;

                Collider2D[] col = GetComponentsInChildren<Collider2D>();
                for (int i = 0; i < col.Length; i++)
                {
                    // Moves every child collider, and then this object, to the DestroyedEnemy
                    // layer.
                    col[i].gameObject.layer = LayerMask.NameToLayer("DestroyedEnemy");
                }
                gameObject.layer = LayerMask.NameToLayer("DestroyedEnemy");

                cameraShaking.Shake(16, 1f);

                source.Play();

                for (int i = 0; i < lookAtScripts.Length; i++)
                {
                    lookAtScripts[i].ChangeTarget(defaultTarget);
                }

                playerBlock.enabled = false;

                // The integer Random.Range excludes its maximum, so the defaults 9 and 12 give 9,
                // 10 or 11 coins.
                int coinsCount = Random.Range(minCoinsSpawn, maxCoinsSpawn);
                for (int i = 0; i < coinsCount; i++)
                {
                    // Coins appear at the gun's x and y but keep the prefab's own z.
                    Instantiate(coin, new Vector3(tankGun.transform.position.x, tankGun.transform.position.y, coin.transform.position.z), coin.transform.rotation);
                }
                    
            }

            // Repeated every frame after destruction. Contacts with the player's colliders are
            // ignored while the player lives and restored once it is destroyed, and the block's
            // collider is always ignored.
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = 0; j < player.colliders.Length; j++)
                {
                    if (!player.destroyed)
                    {
                        Physics2D.IgnoreCollision(colliders[i], player.colliders[j]);
                    }
                    else
                    {
                        Physics2D.IgnoreCollision(colliders[i], player.colliders[j], false);
                    }
                }

                Physics2D.IgnoreCollision(colliders[i], block.GetComponent<Collider2D>());
            }
        }

        // With shotSpeed 4, the gun returns from shotOffset to startPos in 0.25 seconds; clamping
        // then holds it at 1.
        shotAnimTime += Time.deltaTime * shotSpeed;
        shotAnimTime = Mathf.Clamp(shotAnimTime, 0f, 1f);
        gun.localPosition = Vector3.Lerp(shotOffset, startPos, shotAnimTime);

    }

    public void ApplyDamage (float damage)
    {
        if (!destroyed)
        {
            // Damage after destruction is ignored, so hp only falls while alive.
            hp -= damage;
        }

        if (hp <= 0)
        {
            // A drop below zero is clamped; for example, 10 hp hit for 25 ends at 0 with destroyed
            // set.
            hp = 0;
            destroyed = true;
        }
    }

    [ContextMenu("Get Colliders")]
    void GetColliders()
    {
        colliders = GetComponentsInChildren<Collider2D>();
    }

    [ContextMenu("Get Physic Components")]
    void GetPhysicComponents()
    {
        rigidbodies = GetComponentsInChildren<Rigidbody2D>();
        joints = GetComponents<WheelJoint2D>();
    }

    void DisablePhysics()
    {
        // Destroys the listed joints and bodies, then this object's own Rigidbody2D if it has one.
        for (int i = 0; i < joints.Length; i++)
        {
            Destroy(joints[i]);
        }
        for (int i = 0; i < rigidbodies.Length; i++)
        {
            Destroy(rigidbodies[i]);
        }
        Destroy(GetComponent<Rigidbody2D>());
    }

}
