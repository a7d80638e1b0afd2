/*
 * Fades groups of Image, RawImage and Text elements in and out along an animation curve. It can
 * also toggle whether those elements take raycasts and deactivate a parent object. SwitchMenu
 * flips the target state, and Update then moves time toward 0 or maxTime in unscaled time, so
 * fades still run while the game is paused. Evaluate applies the curve value at time to each
 * element's alpha, scaled by the alpha stored for it. The check flag records whether the shown
 * state's raycast toggle has already been applied, so each switch flips raycast targets once. The
 * context-menu methods fill the lists from this object's hierarchy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    public bool switchOnStart;
    public bool evaluateOnStart = true;
    public bool raycastTargetOnStart;
    public bool maxTimeOnStart;
    public float maxTime = 2;

    public GameObject disableParent;

    public float speed;
    public AnimationCurve fadeCurve;
    private bool Switch;
    /// <summary>
    /// Ranges from 0 (hidden end of the curve) to maxTime. It is public and can be set in the
    /// inspector.
    /// </summary>
    public float time;
    /// <summary>
    /// When true, the raycast toggle for the shown state has already been applied. Evaluate reads
    /// it before Update changes it.
    /// </summary>
    private bool check;

    [Header("Fade")]
    public List<Images> images = new List<Images>();
    public List<RawImages> rawImages = new List<RawImages>();
    public List<Texts> texts = new List<Texts>();

    void Awake()
    {
        if(raycastTargetOnStart)
        {
            check = true;
        }

        if(maxTimeOnStart)
        {
            // Starting at maxTime shows the menu fully, with no fade-in.
            time = maxTime;
        }

        if (evaluateOnStart)
        {
            Evaluate();
        }

        if (switchOnStart)
        {
            // Called after Evaluate, so the first evaluation uses the state before the switch.
            SwitchMenu();
        }
    }

    void Update()
    {
        if (Switch)
        {
            if (time < maxTime)
            {
                // For example, with speed 2 and maxTime 2, a full fade takes about one second of
                // unscaled time.
                time += Time.unscaledDeltaTime * speed;
                Evaluate();
            }

            // Set after Evaluate, so the Evaluate call in the first frame after switching on still
            // sees check as false and flips the raycast targets once.
            check = true;
            // Clamping makes time land exactly on maxTime. The disableParent test below depends on
            // that.
            time = Mathf.Clamp(time, 0, maxTime);
        }
        else
        {
            if (time > 0)
            {
                time -= Time.unscaledDeltaTime * speed;
                Evaluate();
            }
            else
            {
                time = 0;
            }

            // Cleared after the first fade-out Evaluate, which flipped the targets back while
            // check was still true.
            check = false;
        }

        if(disableParent)
        {
            // An exact comparison. Only the fully shown state, time equal to maxTime, deactivates
            // the parent.
            if(time == maxTime)
            {
                disableParent.SetActive(false);
            }
            else
            {
                disableParent.SetActive(true);
            }
        }
    }

    void Evaluate()
    {
        for (int i = 0; i < images.Count; i++)
        {
            // Keeps the RGB and sets alpha to the curve value times the alpha stored for this
            // entry. With a curve value of 0.5 and a stored alpha of 0.8, alpha becomes 0.4.
            images[i].image.color = new Color(images[i].image.color.r, images[i].image.color.g, images[i].image.color.b, fadeCurve.Evaluate(time) * images[i].imageAlpha);

            if (Switch)
            {
                // Only entries stored as raycast targets are flipped. Each flip inverts the
                // current value, so the switch-on flip and the switch-off flip cancel out.
                if (!check && images[i].imageRaycast)
                {
                    images[i].image.raycastTarget = !images[i].image.raycastTarget;
                }
            }
            else
            {
                if (check && images[i].imageRaycast)
                {
                    images[i].image.raycastTarget = !images[i].image.raycastTarget;
                }
            }
        }

        for (int i = 0; i < rawImages.Count; i++)
        {
            rawImages[i].image.color = new Color(rawImages[i].image.color.r, rawImages[i].image.color.g, rawImages[i].image.color.b, fadeCurve.Evaluate(time) * rawImages[i].imageAlpha);

            if (Switch)
            {
                if (!check && rawImages[i].imageRaycast)
                {
                    rawImages[i].image.raycastTarget = !rawImages[i].image.raycastTarget;
                }
            }
            else
            {
                if (check && rawImages[i].imageRaycast)
                {
                    rawImages[i].image.raycastTarget = !rawImages[i].image.raycastTarget;
                }
            }
        }

        for (int i = 0; i < texts.Count; i++)
        {
            texts[i].text.color = new Color(texts[i].text.color.r, texts[i].text.color.g, texts[i].text.color.b, fadeCurve.Evaluate(time) * texts[i].textAlpha);

            if (Switch)
            {
                if (!check && texts[i].textRaycast)
                {
                    texts[i].text.raycastTarget = !texts[i].text.raycastTarget;
                }
            }
            else
            {
                if (check && texts[i].textRaycast)
                {
                    texts[i].text.raycastTarget = !texts[i].text.raycastTarget;
                }
            }
        }
    }

    [ContextMenu("Get Components In Children")]
    public void GetComponentsInChildren()
    {
        GetImages();
        GetRawImages();
        GetTexts();
    }

    [ContextMenu("Get Images")]
    public void GetImages()
    {
        images.Clear();

        // This also returns an Image on this object itself. It snapshots each element's current
        // alpha and raycast setting as the values to fade toward.
        Image[] imageChildren = GetComponentsInChildren<Image>();

        for(int i = 0; i < imageChildren.Length; i++)
        {
            // Adds one empty entry per component found, so the second loop can fill the entries by
            // matching index.
            images.Add(new Images());
        }

        for(int i = 0; i < images.Count; i++)
        {
            images[i].image = imageChildren[i];
            images[i].imageAlpha = images[i].image.color.a;
            images[i].imageRaycast = images[i].image.raycastTarget;
        }
    }

    [ContextMenu("Get Raw Images")]
    public void GetRawImages()
    {
        rawImages.Clear();

        RawImage[] imageChildren = GetComponentsInChildren<RawImage>();

        for (int i = 0; i < imageChildren.Length; i++)
        {
            rawImages.Add(new RawImages());
        }

        for (int i = 0; i < rawImages.Count; i++)
        {
            rawImages[i].image = imageChildren[i];
            rawImages[i].imageAlpha = rawImages[i].image.color.a;
            rawImages[i].imageRaycast = rawImages[i].image.raycastTarget;
        }
    }

    [ContextMenu("Get Texts")]
    public void GetTexts()
    {
        texts.Clear();

        Text[] textChildren = GetComponentsInChildren<Text>();

        for (int i = 0; i < textChildren.Length; i++)
        {
            texts.Add(new Texts());
        }

        for (int i = 0; i < texts.Count; i++)
        {
            texts[i].text = textChildren[i];
            texts[i].textAlpha = texts[i].text.color.a;
            texts[i].textRaycast = texts[i].text.raycastTarget;
        }
    }

    /// <summary>
    /// Only flips the target. The fade itself happens over the following Update calls.
    /// </summary>
    public void SwitchMenu()
    {
        Switch = !Switch;
    }

    [System.Serializable]
    public class Images
    {
        public Image image;
        public float imageAlpha;
        public bool imageRaycast;
    }

    [System.Serializable]
    public class RawImages
    {
        public RawImage image;
        public float imageAlpha;
        public bool imageRaycast;
    }

    [System.Serializable]
    public class Texts
    {
        public Text text;
        public float textAlpha;
        public bool textRaycast;
    }
}
