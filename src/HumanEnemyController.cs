/*
 * Drives a foot soldier that carries either a rocket launcher or a rifle with grenades. While
 * alive, each fixed step measures horizontal distance to a found TankController, keeps the soldier
 * inside a distance band and attacks on a random timer. A shot flag, set at the attack and cleared
 * by a delayed ShotEnd, stops walking during the shot animation. Death, FireDeath and GunDeath
 * each kill it once: they swap colliders, free rotation and schedule a thrown weapon and a coin.
 * The fire and bullet deaths keep firing the rifle until DeathAnimation resets the death state.
 */
using UnityEngine;

public class HumanEnemyController : MonoBehaviour {

    [Header("Rocket Enemy")]
    public Collider2D capsuleCollider;
    public Collider2D deathCollider;
    public Collider2D fireDeathCollider;
    public float moveSpeed;
    TankController player;
    public enum WeaponType
    {
        Rifle,
        Rocket
    }
    public WeaponType weaponType = WeaponType.Rocket;
    public Vector2 distLimits = new Vector2(10f, 30f);
    public float minDist = 50f;

    public float health = 80f;
    public float minCollisionVelocity = 5f;

    [Header("Shooting")]
    public Vector2 shotTime = new Vector2(3f, 4f);
    public AnimationClip shotClip;
    public Transform shotTransform;
    public GameObject rocket;
    public Vector2 bulletForce = new Vector2(6000f, 0f);
    /// <summary>
    /// Horizontal distance to the player, refreshed on each living fixed step and read by Move.
    /// </summary>
    float dist;
    Animation a;
    Rigidbody2D r;
    /// <summary>
    /// Absolute time of the next rocket or grenade attack.
    /// </summary>
    float ShotTime;
    /// <summary>
    /// True from an attack's start until ShotEnd runs one shotClip length later; Move is skipped
    /// meanwhile.
    /// </summary>
    bool shot;

    [Header ("Death")]
    public GameObject coin;
    public GameObject bloodExplosion;
    public Transform bloodTransform;
    public AnimationClip death1Clip;
    public AnimationClip death2Clip;
    public GameObject deathSound;
    public enum DeathAnim
    {
        Fall,
        BulletDeath,
        FireDeath,
        None
    }
    public float fireDefaultDuration = 25f;
    public float fireHitDuration = 3f;
    public AnimationClip fireDeathClip;
    public ParticleSystem[] fireParticles;
    public GameObject fireDeathSound;
    public float fireDeathTime;
    public Transform weapon;
    public GameObject weaponRigidbody;
    public Vector2 weaponForce = new Vector2(-250f, 25f);
    public float weaponTorque = 15f;
    [HideInInspector] public float hp;
    [HideInInspector] public bool dead;
    /// <summary>
    /// Starts as Fall. FireDeath and GunDeath set their own value, and DeathAnimation later sets
    /// None, which stops the dying fire.
    /// </summary>
    DeathAnim deathAnim;

    [Header("Rifle Enemy")]
    public float bulletShotTime;
    /// <summary>
    /// Absolute time of the next rifle bullet, shared by living and dying fire.
    /// </summary>
    float BulletShotTime;
    public AnimationClip bulletShotClip;
    public float grenadeTime;
    public GameObject grenade;
    public Transform grenadeTransform;
    public float distMultiple;
    public float velocityMultiple;
    public Vector2 grenadeForce = new Vector2(6000f, 0f);
    public Vector2 multipleLimits = new Vector2(1f, 2f);
    public LookAtTarget shotLookAt;
    public GameObject rifleBullet;
    public GameObject muzzleFlash;
    public Vector2 rifleBulletForce = new Vector2(6000f, 0f);

    [Header("Animations")]
    public AnimationClip aimLoopClip;
    public AnimationClip idleClip;
    public AnimationClip walkForwardClip;
    public AnimationClip walkBackClip;

    // Use this for initialization
    void Awake () {

        if (FindObjectOfType<TankController>())
            player = FindObjectOfType<TankController>();

        a = GetComponent<Animation>();
        r = GetComponent<Rigidbody2D>();

        a.Play(aimLoopClip.name);

        // Read as an absolute time, so the first attack waits only while Time.time is still below
        // it.
        ShotTime = Random.Range(shotTime.x, shotTime.y);

        hp = health;
    }
	
	void FixedUpdate ()
    {

        if (!player && FindObjectOfType<TankController>())
            player = FindObjectOfType<TankController>();

        if (player)
        {
            if (!dead)
            {
                // Takes the player's x at this object's own y, so only horizontal separation
                // counts.
                dist = Vector2.Distance(transform.position, new Vector2(player.transform.position.x, transform.position.y));

                if (weaponType == WeaponType.Rocket)
                {
                    if (dist < minDist)
                    {
                        if (Time.time >= ShotTime)
                        {
                            // Adding the clip length keeps the next attack from starting before
                            // this one's animation ends; with defaults and a 1 second clip the gap
                            // is 4 to 5 seconds.
                            ShotTime = Time.time + Random.Range(shotTime.x, shotTime.y) + shotClip.length;
                            shot = true;
                                                        
                            RocketShot();

                            Invoke("ShotEnd", shotClip.length);

                            a.CrossFade(shotClip.name);
                        }
                        
                        if (!shot)
                        {
                            Move();
                        }
                    }
                    else
                    {
                        // Outside range an expired timer is pushed forward, so entering range does
                        // not fire at once on a long-expired timer.
                        if (Time.time >= ShotTime)
                            ShotTime = Time.time + Random.Range(shotTime.x, shotTime.y);

                        a.CrossFade(aimLoopClip.name);
                    }
                }else
                {
                    if (dist < minDist)
                    {
                        if (Time.time >= ShotTime)
                        {
                            ShotTime = Time.time + Random.Range(shotTime.x, shotTime.y) + shotClip.length;
                            shot = true;

                            // The grenade leaves grenadeTime seconds after the throw animation
                            // starts.
                            Invoke("GrenadeThrow", grenadeTime);

                            Invoke("ShotEnd", shotClip.length);

                            a.CrossFade(shotClip.name);
                        }

                        if (!shot)
                        {
                            Move();
                        }
                    }
                    else
                    {
                        a.CrossFade(aimLoopClip.name);
                    }
                }
            }
            else
            {
                if (deathAnim == DeathAnim.FireDeath)
                {
                    shotLookAt.enabled = false;

                    // A burning soldier walks along its local right at moveSpeed, firing the rifle
                    // every bulletShotTime seconds, until DeathAnimation changes deathAnim.
                    transform.Translate(Vector3.right * moveSpeed * Time.deltaTime);

                    if (Time.time >= BulletShotTime)
                    {
                        BulletShotTime = Time.time + bulletShotTime;

                        RifleShot();
                        MuzzleFlash();
                    }
                }

                // A bullet death fires in place the same way, whatever weaponType is.
                if (deathAnim == DeathAnim.BulletDeath)
                {

                    shotLookAt.enabled = false;

                    if (Time.time >= BulletShotTime)
                    {
                        BulletShotTime = Time.time + bulletShotTime;

                        RifleShot();
                        MuzzleFlash();
                    }
                }
            }
        }

    }

    /// <summary>
    /// Runs only while in range and not attacking. With the default limits of 10 and 30, at
    /// distance 8 it steps along local left with the walk-back clip, and at 35 along local right
    /// with walk-forward. Between the limits it stands, and a rifle soldier fires every
    /// bulletShotTime seconds.
    /// </summary>
    void Move()
    {
        if (dist < distLimits.x)
        {
            transform.Translate(Vector2.left * moveSpeed * Time.deltaTime);

            a.CrossFade(walkBackClip.name);
        }

        if (dist > distLimits.y)
        {
            transform.Translate(Vector2.right * moveSpeed * Time.deltaTime);

            a.CrossFade(walkForwardClip.name);
        }

        if (weaponType == WeaponType.Rifle && dist > distLimits.x && dist < distLimits.y)
        {
            if (Time.time >= BulletShotTime)
            {

                BulletShotTime = Time.time + bulletShotTime;

                RifleShot();
                MuzzleFlash();

                a.Play(bulletShotClip.name);
            }
        }
    }

    void RocketShot ()
    {
        GameObject r = Instantiate(rocket, shotTransform.position, shotTransform.rotation);
        // The force is given in the projectile's local space and rotated by its spawn rotation.
        r.GetComponent<Rigidbody2D>().AddForce(r.transform.TransformVector(bulletForce));
    }

    void RifleShot ()
    {
        GameObject r = Instantiate(rifleBullet, shotTransform.position, shotTransform.rotation);
        r.GetComponent<Rigidbody2D>().AddForce(r.transform.TransformVector(rifleBulletForce));
    }

    void GrenadeThrow ()
    {
        GameObject r = Instantiate(grenade, grenadeTransform.position, grenadeTransform.rotation);
        // Scales the throw by distance and player speed. With distMultiple 0.05 and
        // velocityMultiple 0.1, a 20 unit distance and an x velocity of 5 give 1.5, inside the
        // default 1 to 2 clamp. This distance is full 2D, unlike dist.
        float multi = Mathf.Clamp(Vector2.Distance(transform.position, player.transform.position) * distMultiple + player.GetVelocity().x * velocityMultiple, multipleLimits.x, multipleLimits.y);
        r.GetComponent<Rigidbody2D>().AddForce(r.transform.TransformVector(grenadeForce* multi));
    }

    void MuzzleFlash ()
    {
        // Parents the flash to the muzzle so it follows the gun.
        Instantiate(muzzleFlash, shotTransform.position, shotTransform.rotation, shotTransform);
    }

    void ShotEnd ()
    {
        shot = false;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Any hit faster than minCollisionVelocity, 5 by default, from an object under a
        // TankController kills through Death.
        if (collision.relativeVelocity.magnitude > minCollisionVelocity && collision.transform.GetComponentInParent<TankController>())
        {
            Death();
        }
    }

    /// <summary>
    /// Collision death: the weapon is thrown at once through DeathAnimation, and a coin drops after
    /// death1Clip finishes.
    /// </summary>
    public void Death ()
    {
        if (!dead)
        {
            hp = 0;
            dead = true;

            DeathAnimation();

            Instantiate(deathSound, transform.position, transform.rotation, transform);

            // Swaps the standing capsule for the death collider; unfreezing rotation lets the body
            // tumble.
            capsuleCollider.gameObject.SetActive(false);
            deathCollider.gameObject.SetActive(true);

            r.freezeRotation = false;

            a.CrossFade(death1Clip.name);

            Invoke("Coin", death1Clip.length);

            IgnoreCollision();
        }
    }

    public void BloodExplosion ()
    {
        Instantiate(bloodExplosion, bloodTransform.position, bloodTransform.rotation, bloodTransform);
    }

    /// <summary>
    /// While alive, restarts each fire effect with the short fireHitDuration, 3 seconds by default.
    /// </summary>
    public void FireHit ()
    {
        if (!dead)
        {
            for (int i = 0; i < fireParticles.Length; i++)
            {
                fireParticles[i].Pause();
                ParticleSystem.MainModule main = fireParticles[i].main;
                main.duration = fireHitDuration;
                fireParticles[i].Play();
            }
        }
    }

    /// <summary>
    /// Burning death: fire effects restart with the long fireDefaultDuration. The weapon drops
    /// after fireDeathTime, ending the burning walk and fire, and a coin appears after
    /// fireDeathClip.
    /// </summary>
    public void FireDeath ()
    {
        if (!dead)
        {
            hp = 0;
            dead = true;

            deathAnim = DeathAnim.FireDeath;

            Instantiate(fireDeathSound, transform.position, transform.rotation, transform);

            Invoke("DeathAnimation", fireDeathTime);
            Invoke("Coin", fireDeathClip.length);

            a.CrossFade(fireDeathClip.name);

            for (int i = 0; i < fireParticles.Length; i++)
            {
                ParticleSystem.MainModule main = fireParticles[i].main;
                main.duration = fireDefaultDuration;
                fireParticles[i].Play();
            }

            r.freezeRotation = false;

            capsuleCollider.gameObject.SetActive(false);

            fireDeathCollider.gameObject.SetActive(true);

            IgnoreCollision();
        }
        
    }

    /// <summary>
    /// Shot death: the soldier keeps firing until death2Clip ends, when the weapon is thrown and
    /// the coin spawned together.
    /// </summary>
    public void GunDeath ()
    {
        if (!dead)
        {
            hp = 0;
            dead = true;

            deathAnim = DeathAnim.BulletDeath;

            Instantiate(deathSound, transform.position, transform.rotation, transform);

            Invoke("DeathAnimation", death2Clip.length);
            Invoke("Coin", death2Clip.length);

            a.CrossFade(death2Clip.name);

            r.freezeRotation = false;

            capsuleCollider.gameObject.SetActive(false);
            deathCollider.gameObject.SetActive(true);

            IgnoreCollision();
        }
    }

    /// <summary>
    /// Needs player to be set. Each of the three colliders ignores every player collider and moves
    /// to the DestroyedEnemy layer.
    /// </summary>
    void IgnoreCollision ()
    {
        for (int j = 0; j < player.colliders.Length; j++)
        {
            Physics2D.IgnoreCollision(capsuleCollider, player.colliders[j]);
            Physics2D.IgnoreCollision(deathCollider, player.colliders[j]);
            Physics2D.IgnoreCollision(fireDeathCollider, player.colliders[j]);
        }
        capsuleCollider.gameObject.layer = LayerMask.NameToLayer("DestroyedEnemy");
        deathCollider.gameObject.layer = LayerMask.NameToLayer("DestroyedEnemy");
        fireDeathCollider.gameObject.layer = LayerMask.NameToLayer("DestroyedEnemy");
    }

    /// <summary>
    /// Resetting deathAnim ends the dying fire in FixedUpdate. The weapon prefab is then pushed by
    /// weaponForce in its local space, by default along negative x and slightly up, and spun by
    /// weaponTorque.
    /// </summary>
    void DeathAnimation ()
    {
        deathAnim = DeathAnim.None;

        GameObject w = Instantiate(weaponRigidbody, weapon.position, weapon.rotation);
        w.GetComponent<Rigidbody2D>().AddForce(w.transform.TransformVector(weaponForce));
        w.GetComponent<Rigidbody2D>().AddTorque(weaponTorque);
    }

    void Coin ()
    {
        // Spawns at this soldier's x and y but keeps the prefab's z.
        Instantiate(coin, new Vector3(transform.position.x, transform.position.y, coin.transform.position.z), coin.transform.rotation);
    }

    /// <summary>
    /// Only lowers hp while alive; it neither clamps hp nor starts a death.
    /// </summary>
    public void ApplyDamage(float damage)
    {
        if (!dead)
        {
            hp -= damage;
        }
    }

}
