/*
 * Empty MonoBehaviour with one inspector string; its Start and Update do nothing.
 */
using UnityEngine;

public class ControlsPrefs : MonoBehaviour
{
	public string sizePrefs;
	void Start () {
	
	}
	
	void Update () {
	
	}
}
