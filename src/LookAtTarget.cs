using UnityEngine;

/// <summary>
/// Turns this object around z each frame, eased, so its x axis faces the target.
/// </summary>
public class LookAtTarget : MonoBehaviour
{
    public Transform target;
    public float smooth = 5f;

    void Update()
    {
        if (target)
        {
            Vector3 direction = target.position - transform.position;
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, angle), Time.deltaTime * smooth);
        }
    }

    public void ChangeTarget(Transform newTarget)
    {
        target = newTarget;
    }
}
