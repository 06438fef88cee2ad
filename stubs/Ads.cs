// Stand-ins for the outside SDKs the scripts call. Ad and analytics services can't be had here:
// Unity Ads (UnityEngine.Advertisements) prints the ad it would play and reports its result on a
// later frame; AppMetrica prints each event it would send; TapticPlugin is the namespace alone.
using System.Collections;
using System.Globalization;
using UnityEngine;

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
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static string gameId;

        public static bool isSupported
        {
            get { return true; }
        }

        public static bool UnityDeveloperInternalTestMode { get; set; }

        /// <summary>The result the next ads report; Finished unless a test asks for another.</summary>
        public static ShowResult NextResult { get; set; } = ShowResult.Finished;

        public static void Initialize(string appId, bool testMode)
        {
            gameId = appId;
        }

        public static bool IsReady(string zoneId)
        {
            return !string.IsNullOrEmpty(gameId);
        }

        public static void Show(string zoneId, ShowOptions options)
        {
            Engine.Print("[ad] " + zoneId + " plays");
            var result = NextResult;
            Engine.OnNextFrame(() => options?.resultCallback?.Invoke(result));
        }
    }
}

namespace TapticPlugin
{
    /// <summary>Only makes the namespace exist; the game calls nothing of the plug-in.</summary>
    internal static class TapticNamespace
    {
    }
}

public class AppMetrica
{
    public static AppMetrica Instance { get; } = new AppMetrica();

    public void ReportEvent(string message)
    {
        Engine.Print("[analytics] " + message);
    }

    public void ReportEvent(string message, Hashtable parameters)
    {
        var values = parameters.Keys.Cast<object>().Select(k => k + "=" + Convert.ToString(parameters[k], CultureInfo.InvariantCulture));
        Engine.Print("[analytics] " + message + " {" + string.Join(", ", values) + "}");
    }
}
