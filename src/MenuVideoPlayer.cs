using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

public class MenuVideoPlayer : MonoBehaviour
{
    public VideoPlayer firstPlayer;
    public VideoPlayer secondPlayer;

    public bool loopOnSecondClip;

    /// <summary>
    /// Plays the second clip once the first has reached its end, polled every physics step.
    /// </summary>
    void Start()
    {
        firstPlayer.Play();
    }

    void FixedUpdate()
    {
        if(firstPlayer.time >= firstPlayer.clip.length)
        {
            secondPlayer.Play();
        }
    }
}
