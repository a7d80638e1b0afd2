using UnityEngine;

public class TwoDRaycast : MonoBehaviour
{
	public Transform rayPoint;
	public Vector2 rayDirection;
	public LayerMask rayMask;
	RaycastHit2D hit;

	void Start () 
	{
	
	}
	
	void Update () 
	{
		// With no hit the returned point is zero, so this object moves to the origin.
		hit = Physics2D.Raycast (rayPoint.position, rayDirection, Mathf.Infinity, rayMask);
		transform.position = hit.point;
	}
}
