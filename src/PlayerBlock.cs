/*
 * Places this object at the tank's position plus an offset and afterwards moves it only forward
 * along x. The target updates only while the tank moves right, and the object moves only when that
 * target lies further right than it does. The tank is searched for in Awake and again in each
 * Update until it is found.
 */
using UnityEngine;

public class PlayerBlock : MonoBehaviour
{
	Transform player;
	public Vector3 offset;
	private float prevX;
	private Vector3 newPos;
	private bool awaked = false;

	void Awake ()
	{
		if (!player && FindObjectOfType<TankController>())
		{
			player = FindObjectOfType<TankController>().transform;
		}
		if (player)
		{
			prevX = player.position.x;
			newPos = player.position + offset;
			transform.position = player.position + offset;
			awaked = true;
		}
	}

	void Update ()
	{
		if (!player && FindObjectOfType<TankController>())
		{
			player = FindObjectOfType<TankController>().transform;
		}
		if (player)
		{
			if (!awaked)
			{
				awaked = true;
				prevX = player.position.x;
				newPos = player.position + offset;
				transform.position = player.position + offset;
			}
			else
			{
				// Example: if the tank backs from x 10 to x 8, newPos stays at 10 plus the offset,
				// so the object holds still.
				if (player.position.x > prevX)
				{
					newPos = player.position + offset;
				}
				if (newPos.x > transform.position.x)
				{
					transform.position = newPos;
				}
				prevX = player.position.x;
			}
		}
		
	}
}
