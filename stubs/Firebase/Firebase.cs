// Stand-in for Firebase (Firebase, Firebase.Analytics): dependencies are always available; each analytics
// call prints what it would send to Host.Out.
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public static class FirebaseApp
    {
        public static DependencyStatus CheckDependencies() { return DependencyStatus.Available; }

        public static Task<DependencyStatus> FixDependenciesAsync() { return Task.FromResult(DependencyStatus.Available); }
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string name, value;

        /// <summary>
        /// This stub takes only string values, while Firebase's Parameter also has constructors for
        /// long and double values.
        /// </summary>
        public Parameter(string name, string value)
        {
            this.name = name;
            this.value = value;
        }

        public override string ToString() { return name + "=" + value; }
    }

    public static class FirebaseAnalytics
    {
        public const string UserPropertySignUpMethod = "sign_up_method";
        public const string ParameterContentType = "content_type";
        public const string ParameterValue = "value";
        public const string ParameterLevel = "level";

        static void Send(string line) { Host.Out.WriteLine("Firebase " + line); }

        public static void SetAnalyticsCollectionEnabled(bool enabled) { Send("SetAnalyticsCollectionEnabled " + enabled); }
        public static void SetUserProperty(string name, string property) { Send("SetUserProperty " + name + "=" + property); }
        public static void SetUserId(string userId) { Send("SetUserId " + userId); }
        public static void SetCurrentScreen(string screenName, string screenClass) { Send("SetCurrentScreen " + screenName + " " + screenClass); }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Send("LogEvent " + name + string.Concat(parameters.Select(p => " " + p)));
        }
    }
}
