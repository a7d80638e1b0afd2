/*
 * Pauses and resumes the game by smoothly lowering or raising the time scale. It also fades,
 * scales and enables pause-screen elements. Escape or Pause flips paused, which moves
 * Time.timeScale and pauseMultiple toward 0 or 1. SwitchMenu flips Switch, which moves time along
 * the fade curves. Evaluate lerps the scale and every alpha toward values built from the curves at
 * time, multiplied by pauseMultiple, so it has to run every frame. The alpha and raycast arrays
 * run parallel to images and texts, and the context-menu methods fill them by index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PauseController : MonoBehaviour
{
    public RectTransform rect;
    public bool paused;

    public float defaultFixedTime = 0.02f;
    public bool evaluateOnStart = true;
    public bool raycastTargetOnStart;
    public float maxTime = 2;
    public float smooth = 5;
    public float speed;
    /// <summary>
    /// Goes to 1 while paused and to 0 otherwise. Every alpha is multiplied by it, so unpausing
    /// fades the whole screen out.
    /// </summary>
    private float pauseMultiple = 1;

    [Header("Scale Curve")]
    public AnimationCurve scaleCurve;
    public float scaleAmount;

    [Header("Images Fade")]
    public Image[] images;
    public float[] imagesAlpha;
    public bool[] imagesRaycast;
    /// <summary>
    /// A working copy of imagesRaycast. Evaluate toggles the copy and leaves the serialized flags
    /// unchanged.
    /// </summary>
    private List<bool> ImagesRaycast = new List<bool>();

    public Text[] texts;
    public float[] textsAlpha;
    public bool[] textsRaycast;
    private List<bool> TextsRaycast = new List<bool>();

    public Image blurImage;
    public AnimationCurve fadeCurve;
    public AnimationCurve blurCurve;

    [Header("Background Image")]
    public Image backgroundImage;
    public AnimationCurve backgroundCurve;

    private bool Switch;
    private float time;
    private bool check;
    private bool pauseCheck;

    void Awake()
    {
        // The copies must be made before Evaluate runs, because Evaluate indexes these lists.
        ImagesRaycast.AddRange(imagesRaycast);
        TextsRaycast.AddRange(textsRaycast);

        if (raycastTargetOnStart)
        {
            check = true;
        }

        if (evaluateOnStart)
        {
            Evaluate();
        }

        if (paused)
        {
            pauseMultiple = 1.0f;
            // Pauses at once instead of easing into the pause.
            Time.timeScale = 0;
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Pause();
        }

        if (paused)
        {
            // Lerp factors use unscaled time, so the easing continues as timeScale drops. With
            // smooth 5 at 60 fps, each frame closes about 8% of the remaining gap.
            pauseMultiple = Mathf.Lerp(pauseMultiple, 1, Time.unscaledDeltaTime * smooth);
            Time.timeScale = Mathf.Lerp(Time.timeScale, 0, Time.unscaledDeltaTime * smooth);
        }
        else
        {
            pauseMultiple = Mathf.Lerp(pauseMultiple, 0, Time.unscaledDeltaTime * smooth);
            Time.timeScale = Mathf.Lerp(Time.timeScale, 1, Time.unscaledDeltaTime * smooth);
        }

        // Keeps the number of physics steps per scaled second constant. At a time scale of 0.5 the
        // step becomes 0.01 with the default.
        Time.fixedDeltaTime = defaultFixedTime * Time.timeScale;

        if (Switch)
        {
            // Clamping keeps time between 0 and maxTime while the menu is switched on.
            time += Time.unscaledDeltaTime * speed;
            time = Mathf.Clamp(time, 0, maxTime);
            Evaluate();
            check = true;
        }
        else
        {
            if (time > 0)
            {
                time -= Time.unscaledDeltaTime * speed;
            }
            else
            {
                time = 0;
            }
            // Evaluate runs every frame in both states, because each call moves the values only
            // part of the way toward their targets.
            Evaluate();
            check = false;
        }
    }

    public void Pause()
    {
        paused = !paused;
        // This extra call only takes one more lerp step. The visible change comes from the
        // following Update calls.
        Evaluate();
    }

    void Evaluate()
    {
        float scale = scaleCurve.Evaluate(time) * scaleAmount;
        // Eases the scale toward the curve value times scaleAmount, so the panel grows and shrinks
        // smoothly.
        rect.localScale = Vector3.Lerp(rect.localScale, new Vector3(scale, scale, scale), Time.unscaledDeltaTime * smooth);

        for (int i = 0; i < images.Length; i++)
        {
            // imagesAlpha must be at least as long as images, because it is indexed by i.
            images[i].color = Color.Lerp(images[i].color, new Color(images[i].color.r, images[i].color.g, images[i].color.b, fadeCurve.Evaluate(time) * imagesAlpha[i] * pauseMultiple), Time.unscaledDeltaTime * smooth);

            if (Switch)
            {
                if (!check && imagesRaycast[i])
                {
                    ImagesRaycast[i] = !ImagesRaycast[i];
                }
            }
            else
            {
                if (check && imagesRaycast[i])
                {
                    ImagesRaycast[i] = !ImagesRaycast[i];
                }
            }
            if (paused)
            {
                // Elements can take raycasts only while paused, and then only when their working
                // flag is set.
                images[i].raycastTarget = ImagesRaycast[i];
            }
            else
            {
                images[i].raycastTarget = false;
            }
        }

        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].color = Color.Lerp(texts[i].color, new Color(texts[i].color.r, texts[i].color.g, texts[i].color.b, fadeCurve.Evaluate(time) * textsAlpha[i] * pauseMultiple), Time.unscaledDeltaTime * smooth);

            if (Switch)
            {
                if (!check && textsRaycast[i])
                {
                    TextsRaycast[i] = !TextsRaycast[i];
                }
            }
            else
            {
                if (check && textsRaycast[i])
                {
                    TextsRaycast[i] = !TextsRaycast[i];
                }
            }

            texts[i].raycastTarget = TextsRaycast[i];
            if (paused)
            {
                texts[i].raycastTarget = TextsRaycast[i];
            }
            else
            {
                texts[i].raycastTarget = false;
            }
        }

        // blurImage is required. backgroundImage below is optional.
        blurImage.color = Color.Lerp(blurImage.color, new Color(blurImage.color.r, blurImage.color.g, blurImage.color.b, blurCurve.Evaluate(time) * pauseMultiple), Time.unscaledDeltaTime * smooth);

        if (backgroundImage)
        {
            backgroundImage.color = Color.Lerp(backgroundImage.color, new Color(backgroundImage.color.r, backgroundImage.color.g, backgroundImage.color.b, backgroundCurve.Evaluate(time) * pauseMultiple), Time.unscaledDeltaTime * smooth);
        }
    }

    [ContextMenu("Get Images In Children")]
    public void GetImagesInChildren()
    {
        // This also includes an Image on this object itself. The parallel alpha and raycast arrays
        // are rebuilt to the same length.
        images = GetComponentsInChildren<Image>();

        imagesAlpha = new float[images.Length];
        imagesRaycast = new bool[images.Length];

        for (int i = 0; i < images.Length; i++)
        {
            imagesAlpha[i] = images[i].color.a;
            imagesRaycast[i] = images[i].raycastTarget;
        }
    }

    [ContextMenu("Get Texts In Children")]
    public void GetTextsInChildren()
    {
        texts = GetComponentsInChildren<Text>();

        textsAlpha = new float[texts.Length];
        textsRaycast = new bool[texts.Length];

        for (int i = 0; i < texts.Length; i++)
        {
            textsAlpha[i] = texts[i].color.a;
            textsRaycast[i] = texts[i].raycastTarget;
        }
    }

    public void SwitchMenu()
    {
        Switch = !Switch;
    }
}
