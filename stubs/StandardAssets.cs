// Stand-in for Unity's Standard Assets, not the real package: input axes are set by the host.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class FirstPersonController : MonoBehaviour
    {
        public bool m_UseHeadBob = true;
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
        public static void SetAxis(string name, float value) => axes[name] = value;
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class BloomOptimized : MonoBehaviour { }
    public class BlurOptimized : MonoBehaviour { }
}
