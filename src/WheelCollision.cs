/*
 * Asks the tank for a fall sound when this wheel hits a Terrain-tagged collider at least
 * minFallVelocity fast.
 */
using UnityEngine;

public class WheelCollision : MonoBehaviour
{
	public TankController controller;
	void OnCollisionEnter2D(Collision2D collision)
	{
		if (collision.collider.tag == "Terrain")
		{
			if (collision.relativeVelocity.magnitude >= controller.minFallVelocity)
            {
				controller.FallCollision();
			}
		}
	}
}
