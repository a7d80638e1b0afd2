/*
 * Moves this object each fixed step toward a point derived from a followed transform, first
 * looking up a TankController when none is assigned. The point is the target's position scaled per
 * axis, plus its measured velocity scaled per axis, plus offset.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

    public Transform player;
    public Vector3 offset;

    public Vector3 followMultiple = Vector3.one;
    /// <summary>
    /// The default leads by the full horizontal velocity and a quarter of the vertical one, so a
    /// velocity of (5, 2) adds (5, 0.5).
    /// </summary>
    public Vector3 velocityMultiple = new Vector3(1f, 0.25f, 0f);
    public float smooth;

    Vector3 velocity;
    Vector3 previousPosition;

    void Start()
    {
        if (!player && FindObjectOfType<TankController>())
            player = FindObjectOfType<TankController>().transform;
    }

    void FixedUpdate () {

        if (!player && FindObjectOfType<TankController>())
            player = FindObjectOfType<TankController>().transform;

        if (player) 
        {
            // World units per second since the last fixed step; e.g. a 0.1 move over a 0.02 step
            // gives 5.
            velocity = (player.position - previousPosition) / Time.fixedDeltaTime;
            previousPosition = player.position;

            // Closes a fraction deltaTime times smooth of the gap each step. Inside FixedUpdate
            // deltaTime equals the fixed step, so smooth 5 at 0.02 closes 10 percent.
            transform.position = Vector3.Lerp(transform.position, 
                new Vector3(player.position.x * followMultiple.x, player.position.y * followMultiple.y, player.position.z * followMultiple.z) +
                new Vector3(velocity.x * velocityMultiple.x, velocity.y * velocityMultiple.y, velocity.z * velocityMultiple.z) + offset,
                Time.deltaTime * smooth);
        }
    }
}
