// Stand-in for the Firebase SDK (not Firebase): it answers that the dependencies are available and writes
// analytics events to the log. It sends nothing anywhere.
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    public sealed class FirebaseApp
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
        public const string EventLogin = "login";

        public static void LogEvent(string name)
        {
            Debug.Log("Firebase event: " + name);
        }
    }
}
