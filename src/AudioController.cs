/*
 * Gives a sound object one randomly chosen clip from startClips and a random pitch, then can play
 * it at once and remove the object. All of this happens in Awake, so a spawned instance sets
 * itself up as soon as it exists.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
    public AudioClip[] startClips;
    private AudioSource source;
    public bool playOnAwake = true;
    public bool destroyOnEnd = true;
    public Vector2 startPitch = new Vector2(0.9f, 1f);

    void Awake()
    {
        source = GetComponent<AudioSource>();
        // startClips must hold at least one clip. The int overload of Random.Range excludes its
        // maximum, so any index from 0 to Length-1 can come out.
        source.clip = startClips[Random.Range(0, startClips.Length)];
        // The float overload includes both ends, so the default (0.9, 1) gives a pitch anywhere
        // from 0.9 up to 1.
        source.pitch = Random.Range(startPitch.x, startPitch.y);
        if (playOnAwake)
        {
            source.Play();

            if(destroyOnEnd)
            {
                // The delay is the clip length in seconds, so the object is removed about when the
                // clip ends.
                Destroy(gameObject, source.clip.length);
            }
        }
    }
}
