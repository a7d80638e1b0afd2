/*
 * Loads a scene in the background and shows progress on a slider and a text. It holds back
 * activation until the player presses a button. DoLoadScene starts the load, Update watches its
 * progress and calls Loaded once, and ActivateScene fades the screen and then lets the scene
 * switch in. The load, done and async fields carry this state between the steps.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadSceneASync : MonoBehaviour
{
    [Header("ASync Operation")]
    public MenuController controller;
    public float startTime;
    public Slider loadingBar;

    public Text loadText;
    public string loadString;
    public string loadEndString;

    public UIFade loadFade;
    public float loadTime;
    public GameObject activateSceneButton;

    [Header("Loading Icon")]
    public Animation loadingIconAnim;
    public AnimationClip loadingClip;
    public AnimationClip loadingFadeClip;

    public Animation loadedText;
    public AnimationClip loadedTextStartClip;
    public AnimationClip loadedTextLoopClip;

    private AsyncOperation async;
    private bool load;
    private string scene;
    private bool done;

    void Awake()
    {
        Time.timeScale = 1;
        loadingBar.value = 0;

        // The loading icon animation starts at once, and Loaded later crossfades it out.
        loadingIconAnim.Play(loadingClip.name);
    }

    public void DoLoadScene(string sceneName)
    {
        // The load flag makes every call after the first do nothing, so only one async load
        // starts.
        if(!load)
        {
            load = true;
            scene = sceneName;
            controller.SwitchMenu();
            async = SceneManager.LoadSceneAsync(scene);
            // With activation held back, Unity stops the reported progress at 0.9. That is why
            // Update treats 0.9 as finished.
            async.allowSceneActivation = false;
        }
    }

    void Update()
    {
        if (async != null)
        {
            // The done flag makes Loaded run once, even though this branch runs every frame after
            // loading.
            if (async.progress >= 0.9f)
            {
                loadingBar.value = 1;
                loadText.text = loadEndString;

                if (!done)
                {
                    done = true;
                    Loaded();
                }
            }
            else
            {
                loadingBar.value = async.progress;
                // Shows the percentage, rounded. For example, a progress of 0.456 appears as
                // loadString followed by " 46%".
                loadText.text = loadString + " " + Mathf.RoundToInt(async.progress * 100) + "%";
            }
        }
    }

    void Loaded()
    {
        activateSceneButton.SetActive(true);
        loadingIconAnim.CrossFade(loadingFadeClip.name);

        loadedText.Play(loadedTextStartClip.name);
        // Queues the looping clip to crossfade in after the start clip finishes.
        loadedText.CrossFadeQueued(loadedTextLoopClip.name);
    }

    public void ActivateScene()
    {
        // Before loading reaches 0.9, a press does nothing.
        if (done)
        {
            FadeASync();
            // Invoke uses scaled time, so LoadScene runs loadTime seconds after the fade begins.
            // Awake set the time scale to 1.
            Invoke("LoadScene", loadTime);
        }
    }

    void FadeASync()
    {
        loadFade.gameObject.SetActive(true);
        loadFade.InverseFade();
    }

    void LoadScene()
    {
        async.allowSceneActivation = true;
    }
}
