// Stand-in for the Standard Assets' CrossPlatformInputManager: virtual axes and buttons that the start
// sets as a player's taps and keys.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>
    /// Returns only what the Set calls stored, in static tables emptied on engine reset; unset
    /// names give 0 or false.
    /// </summary>
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        static readonly HashSet<string> Buttons = new HashSet<string>();

        public static float GetAxis(string name) => Axes.TryGetValue(name, out var v) ? v : 0;
        public static float GetAxisRaw(string name) => GetAxis(name);
        public static bool GetButton(string name) => Buttons.Contains(name);
        public static void SetAxis(string name, float value) => Axes[name] = value;
        public static void SetAxisZero(string name) => Axes[name] = 0;
        public static void SetButtonDown(string name) => Buttons.Add(name);
        public static void SetButtonUp(string name) => Buttons.Remove(name);

        static CrossPlatformInputManager() => Headless.Engine.OnReset += () => { Axes.Clear(); Buttons.Clear(); };
    }
}
