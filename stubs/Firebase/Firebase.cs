// Stand-in for the Firebase SDK: the dependency check answers Available, and analytics calls
// print a line.
using System;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    public class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string UserPropertySignUpMethod = "sign_up_method";

        public static void SetAnalyticsCollectionEnabled(bool enabled) { Console.WriteLine("[analytics] collection " + (enabled ? "on" : "off")); }
        public static void SetUserProperty(string name, string property) { Console.WriteLine("[analytics] " + name + " = " + property); }
        public static void SetUserId(string userId) { Console.WriteLine("[analytics] user " + userId); }
        public static void LogEvent(string name, string parameterName, string parameterValue) { Console.WriteLine("[analytics] " + name + " " + parameterName + "=" + parameterValue); }
        public static void LogEvent(string name, string parameterName, int parameterValue) { Console.WriteLine("[analytics] " + name + " " + parameterName + "=" + parameterValue); }
    }
}
