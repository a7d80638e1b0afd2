// Stand-in for the CnControls on-screen input package: it reads the stand-in engine's Input,
// which the host feeds (the package's on-screen sticks and buttons are not part of this project).
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        public static float GetAxis(string axisName) => Input.GetAxis(axisName);
        public static bool GetButton(string buttonName) => Input.GetButton(buttonName);
        public static bool GetButtonDown(string buttonName) => Input.GetButtonDown(buttonName);
    }
}
