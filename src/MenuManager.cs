/*
 * Start and Update are empty, so this component does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    void Start ()
    {
		
	}
	void Update ()
    {
		
	}
}
