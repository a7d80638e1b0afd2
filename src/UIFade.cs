using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen Image whose alpha eases toward its target in unscaled time.
/// </summary>
public class UIFade : MonoBehaviour
{
    public Image image;
    public float speed = 3f;
    private float targetAlpha;

    void Awake()
    {
        if (!image)
        {
            image = GetComponent<Image>();
        }
        targetAlpha = image.color.a;
    }

    void Update()
    {
        image.color = new Color(image.color.r, image.color.g, image.color.b, Mathf.MoveTowards(image.color.a, targetAlpha, Time.unscaledDeltaTime * speed));
    }

    /// <summary>
    /// Turns the fade toward opaque, so the screen is covered.
    /// </summary>
    public void InverseFade()
    {
        targetAlpha = 1f;
    }
}
