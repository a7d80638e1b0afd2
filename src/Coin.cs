/*
 * Drives a coin that is launched by a random impulse and then bobs and spins each frame. When a
 * tank touches it, the coin adds coins to a saved total and removes itself. Start must run before
 * Update so that the random z and y speeds are set. On pickup the fade particle is detached, a
 * sound prefab is spawned, and then the coin is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Coin : MonoBehaviour
{
    public string coinsPrefs = "CoinsCount";
    public int minAddCoins = 3;
    public int maxAddCoins = 6;
    public GameObject pickupSound;
    public ParticleSystem fadeParticle;
    public Rigidbody2D r;
    public AnimationCurve translateCurve;
    public Vector2 zForce;
    public Vector2 yTorque;
    private float z;
    private float y;
    /// <summary>
    /// x and y bound the horizontal impulse, and z and w bound the vertical one.
    /// </summary>
    public Vector4 twoDForce;
    public float speed = 1;
    private float t;

    void Start()
    {
        if(!r)
        {
            r = GetComponent<Rigidbody2D>();
        }

        // The impulse is applied once, at spawn. For example, with twoDForce = (-1, 1, 2, 4) the
        // coin gets a sideways push between -1 and 1 and an upward push between 2 and 4.
        r.AddForce(new Vector2(Random.Range(twoDForce.x, twoDForce.y), Random.Range(twoDForce.z, twoDForce.w)), ForceMode2D.Impulse);
        z = Random.Range(zForce.x, zForce.y);
        y = Random.Range(yTorque.x, yTorque.y);
    }

    void Update()
    {
        t += Time.deltaTime * speed;
        // Moves the coin along its local z by the curve value at t, scaled by the random z factor.
        // The coin has no other z motion.
        transform.Translate(0, 0, translateCurve.Evaluate(t) * z);
        // Spins about the local x axis at y degrees per second.
        transform.Rotate(y * Time.deltaTime, 0, 0);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Matches the tank's own collider and also any child collider under a TankController.
        if(collision.transform.GetComponentInParent<TankController>())
        {
            fadeParticle.Play();
            // The particle is unparented before the coin is destroyed, so it lives on and finishes
            // its fade.
            fadeParticle.transform.parent = null;

            // The int Random.Range excludes its maximum, so with 3 and 6 the player gains 3, 4 or
            // 5 coins. A missing key reads as 0.
            PlayerPrefs.SetInt(coinsPrefs, PlayerPrefs.GetInt(coinsPrefs) + Random.Range(minAddCoins, maxAddCoins));

            Instantiate(pickupSound, transform.position, transform.rotation);
            Destroy(gameObject);
            Destroy(fadeParticle.gameObject, 5);
        }
    }
}
