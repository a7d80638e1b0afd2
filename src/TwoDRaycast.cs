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
		// With no hit this object holds its place.
		hit = Physics2D.Raycast (rayPoint.position, rayDirection, Mathf.Infinity, rayMask);
		if (hit)
		{
			transform.position = hit.point;
		}
	}
}
