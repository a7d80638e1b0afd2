// Stand-in for Unity's standard-assets Blur camera image effect: a component whose enabled the
// game sets; no image is rendered here.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Blur : MonoBehaviour
    {
    }
}
