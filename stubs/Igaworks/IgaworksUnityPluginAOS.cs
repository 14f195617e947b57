// Stand-in for the IGAWorks Android plugin: each call prints a line.
using System;

namespace IgaworksUnityAOS
{
    public class IgaworksUnityPluginAOS
    {
        public static void InitPlugin() { Console.WriteLine("[igaworks] plugin started"); }

        public static class Common
        {
            public static void startApplication() { Console.WriteLine("[igaworks] application started"); }
            public static void startSession() { Console.WriteLine("[igaworks] session started"); }
        }
    }
}
