// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): a placement is ready once the SDK
// is initialised; showing one prints a line and reports Finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get; internal set; }
        public static bool isShowing { get { return false; } }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            Console.WriteLine("[ads] Unity Ads initialised: " + gameId + (testMode ? " (test mode)" : ""));
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("[ads] Unity Ads " + placementId + " shown");
            options.resultCallback(ShowResult.Finished);
        }
    }
}
