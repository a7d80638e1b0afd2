/*
 * Makes the Image on this object, or otherwise its Text, follow the colour of a chosen source: a
 * button's normal or disabled colour, a text colour or an image colour. Start decides which
 * component is driven, and Update lerps its colour toward the source every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIColorTarget : MonoBehaviour
{
    public ColorTarget colorTarget;
    public Button button;
    public Text text;
    public Image image;
    /// <summary>
    /// The component that gets recoloured. The public image and text fields are the sources to copy
    /// from.
    /// </summary>
    private Image Image;
    private Text Text;
    private bool isImage;
    public float smooth = 10;

    void Start()
    {
        if(GetComponent<Image>())
        {
            Image = GetComponent<Image>();
            // An Image takes priority. If both are present, the Text is never driven.
            isImage = true;
        }
        else
        {
            // With no Image, the code assumes a Text is present, and Update then uses the Text
            // field.
            isImage = false;
        }

        if(GetComponent<Text>())
        {
            Text = GetComponent<Text>();
        }
    }

    void Update()
    {
        if(isImage)
        {
            // Only the field matching colorTarget has to be assigned.
            if (colorTarget == ColorTarget.Button)
            {
                if (button.interactable)
                {
                    // Follows the button's interactable state. For example, disabling the button
                    // fades the image toward disabledColor.
                    Image.color = Color.Lerp(Image.color, button.colors.normalColor, Time.deltaTime * smooth);
                }
                else
                {
                    Image.color = Color.Lerp(Image.color, button.colors.disabledColor, Time.deltaTime * smooth);
                }
            }

            if (colorTarget == ColorTarget.Text)
            {
                // With smooth 10 at 60 fps, each frame closes about a sixth of the gap to the
                // target colour.
                Image.color = Color.Lerp(Image.color, text.color, Time.deltaTime * smooth);
            }

            if (colorTarget == ColorTarget.Image)
            {
                Image.color = Color.Lerp(Image.color, image.color, Time.deltaTime * smooth);
            }
        }
        else
        {
            if (colorTarget == ColorTarget.Button)
            {
                if (button.interactable)
                {
                    Text.color = Color.Lerp(Text.color, button.colors.normalColor, Time.deltaTime * smooth);
                }
                else
                {
                    Text.color = Color.Lerp(Text.color, button.colors.disabledColor, Time.deltaTime * smooth);
                }
            }

            if (colorTarget == ColorTarget.Text)
            {
                Text.color = Color.Lerp(Text.color, text.color, Time.deltaTime * smooth);
            }

            if (colorTarget == ColorTarget.Image)
            {
                Text.color = Color.Lerp(Text.color, image.color, Time.deltaTime * smooth);
            }
        }
    }

    public enum ColorTarget
    {
        Button,
        Text,
        Image
    }
}
