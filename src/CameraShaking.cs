/*
 * Shakes this object's local position. Shake schedules one RandomShakePosition call per shake,
 * spaced shakeInterval seconds apart, and each call picks a random target. Each fixed step eases
 * the position toward that target and pulls the target back to zero at shakeTime units per second.
 */
using UnityEngine;

public class CameraShaking : MonoBehaviour {

    [Header ("Shaking")]
    public float shakeMultiple;
    public float shakeSmooth;
    public float shakeTime;
    [Range (0, 1)]
    public float shakeInterval;
    Vector2 shakePosition;


    float ShakeAmount;

    private void FixedUpdate()
    {
        transform.localPosition = Vector3.Lerp(transform.localPosition, shakePosition, Time.deltaTime * shakeSmooth);
        shakePosition = Vector2.MoveTowards(shakePosition, new Vector2(0f, 0f), Time.deltaTime * shakeTime);
    }

    public void Shake (int shakes, float shakeAmount)
    {

        ShakeAmount = shakeAmount;

        for (int i = 0; i < shakes; i++)
        {
            // With 16 shakes and an interval of 0.05, the last target is set 0.75 seconds after
            // the call.
            Invoke("RandomShakePosition", shakeInterval * i);
        }
    }

    public void RandomShakePosition ()
    {
        // Each axis is uniform in plus or minus ShakeAmount times shakeMultiple.
        shakePosition = new Vector2(Random.Range(-ShakeAmount, ShakeAmount) * shakeMultiple, Random.Range(-ShakeAmount, ShakeAmount) * shakeMultiple);
    }
}
