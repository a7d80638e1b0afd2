/*
 * Scales a RectTransform from a stored 0–1 value that is mapped linearly between sizeLerp.x and
 * sizeLerp.y, both on Awake and on each slider change.
 */
using UnityEngine;
using UnityEngine.UI;

public class SizePrefs : MonoBehaviour
{
	public string sizePrefs = "SizePrefs";
	public RectTransform sizeTarget;
	public Slider sizeSlider;
	public Vector2 sizeLerp = new Vector2(0.85f, 1.25f);
	private float newSize;

	private void Awake()
	{
		if (sizeSlider)
        {
			sizeSlider.value = PlayerPrefs.GetFloat(sizePrefs);
        }

		// Example: a stored 0.5 gives 0.85 + 0.5 × 0.4 = 1.05. An unset key reads 0 and gives
		// 0.85, and Mathf.Lerp clamps t to 0..1.
		newSize = Mathf.Lerp(sizeLerp.x, sizeLerp.y, PlayerPrefs.GetFloat(sizePrefs));
		sizeTarget.localScale = new Vector3(newSize, newSize, 1);
	}

	public void SetSizePrefs(float value)
	{
		PlayerPrefs.SetFloat(sizePrefs, value);
		newSize = Mathf.Lerp(sizeLerp.x, sizeLerp.y, value);
		sizeTarget.localScale = new Vector3(newSize, newSize, 1);
	}
}
