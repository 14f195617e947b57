// Stands in for the TapticPlugin haptics plugin (TapticPlugin.TapticTrigger): the stand-in device
// has a taptic engine, and firing it prints one "[taptic]" line.
using System;

namespace TapticPlugin
{
    public static class TapticTrigger
    {
        public enum ImpactStyle
        {
            Light
        }

        public static bool IsSupport()
        {
            return true;
        }

        public static void Impact(ImpactStyle style)
        {
            Console.WriteLine("[taptic] impact " + style);
        }
    }
}
