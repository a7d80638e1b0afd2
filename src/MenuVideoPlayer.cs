/*
 * Starts the first video at scene start. Once its playback time reaches the clip length, it plays
 * the second video. The check runs on each physics step.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

public class MenuVideoPlayer : MonoBehaviour
{
    public VideoPlayer firstPlayer;
    public VideoPlayer secondPlayer;

    public bool loopOnSecondClip;

    void Start()
    {
        firstPlayer.Play();
    }

    void FixedUpdate()
    {
        // Needs a clip assigned on firstPlayer. The condition stays true after the end, so Play is
        // called on every later step.
        if(firstPlayer.time >= firstPlayer.clip.length)
        {
            secondPlayer.Play();
        }
    }
}
