/*
 * Mirrors a set of video textures according to a saved setting. SetVideoPrefs reads the setting
 * and applies it to every texture. It runs in Awake, and other code can call it again after the
 * setting changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideosManager : MonoBehaviour
{
    public string videoPrefs = "VideoFlipPrefs";
    public RectTransform[] videoTextures;
    public Vector2 normalSize = Vector2.one;
    public Vector2 flipSize = -Vector2.one;
    private int videoIndex;

    void Awake()
    {
        SetVideoPrefs();
    }

    public void SetVideoPrefs()
    {
        // A missing key reads as 0, which means normal orientation.
        videoIndex = PlayerPrefs.GetInt(videoPrefs);

        for(int i = 0; i < videoTextures.Length; i++)
        {
            if (videoIndex == 0)
            {
                videoTextures[i].localScale = normalSize;
            }
            else
            {
                // Any nonzero saved value applies flipSize. The default of -1 on both axes mirrors
                // the texture horizontally and vertically.
                videoTextures[i].localScale = flipSize;
            }
        }
    }
}
