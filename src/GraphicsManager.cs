/*
 * Applies graphics options stored in PlayerPrefs to the main camera and scene at Awake. The public
 * methods can be called again after the stored values change. Each option is read with GetInt, so
 * a missing key gives 0: the first rendering path, antialiasing 0, and grass and flares off.
 */
using UnityEngine;

public class GraphicsManager : MonoBehaviour
{
    public RenderingPath[] lightingSettings;

    public string grassPrefs = "GrassEnable";
    public string antiAliasingPrefs = "AntiAliasingType";
    public string lightingPrefs = "LightingType";
    public string flarePrefs = "FlareEnable";

    Camera c;
    int flareEnable;
    FlareLayer flare;
    GameObject[] grass;
    int grassEnable;

    private void Awake()
    {
        c = Camera.main;
        flare = c.GetComponent<FlareLayer>();

        SetGrassEnable();
        SetFlareLayerEnable();
        ChangeLightingSettings();
        ChangeAntiAliasingSettings();
    }

    private void Start()
    {

    }
    public void ChangeLightingSettings()
    {
        // The stored value is an index into lightingSettings and must be within the array.
        c.renderingPath = lightingSettings[PlayerPrefs.GetInt(lightingPrefs)];
    }

    public void ChangeAntiAliasingSettings()
    {
        // The stored value goes straight to QualitySettings.antiAliasing, which takes a sample
        // count such as 0, 2, 4 or 8.
        QualitySettings.antiAliasing = PlayerPrefs.GetInt(antiAliasingPrefs);
    }

    public void SetGrassEnable()
    {
        grassEnable = PlayerPrefs.GetInt(grassPrefs);
        // Grass is looked up again on every call. Only the first child of each tagged object is
        // toggled, so each one needs at least one child.
        grass = GameObject.FindGameObjectsWithTag("Grass");

        if (grassEnable == 1)
        {
            for(int g = 0; g < grass.Length; g++)
            {
                grass[g].transform.GetChild(0).gameObject.SetActive(true);
            }
        }

        else
        {
            for(int g = 0; g < grass.Length; g++)
            {
                grass[g].transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    public void SetFlareLayerEnable()
    {
        // Does nothing if the main camera has no FlareLayer.
        if (flare)
        {
            flareEnable = PlayerPrefs.GetInt(flarePrefs);

            if (flareEnable == 1)
            {
                flare.enabled = true;
            }

            else
            {
                flare.enabled = false;
            }
        }
    }
}
