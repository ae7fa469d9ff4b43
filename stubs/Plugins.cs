// Stand-ins for two small plugins: TapticPlugin (device vibration: there is no device, so
// nothing happens) and Coffee.UIExtensions.UIEffect (a UI shader effect: keeps its factor).
using UnityEngine;

namespace TapticPlugin
{
    public enum ImpactFeedback
    {
        Light,
        Medium,
        Heavy
    }

    public static class TapticManager
    {
        public static void Impact(ImpactFeedback feedback)
        {
        }
    }
}

namespace Coffee.UIExtensions
{
    public class UIEffect : Behaviour
    {
        public float effectFactor;
    }
}
