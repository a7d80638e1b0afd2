using UnityEngine;

/// <summary>
/// Turns this object around z each frame, eased, so its x axis faces the target; with none set,
/// the target is the player's tank.
/// </summary>
public class LookAtTarget : MonoBehaviour
{
    public Transform target;
    public float smooth = 5f;

    void Update()
    {
        if (!target && FindObjectOfType<TankController>())
            target = FindObjectOfType<TankController>().transform;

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
