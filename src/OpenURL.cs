/*
 * Opens the URL set in the inspector when URL is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenURL : MonoBehaviour
{
    public string url;

    void Start()
    {
    }

    public void URL()
    {
        Application.OpenURL(url);
    }
}
