// Stand-in for Unity Ads (UnityEngine.Advertisements): a movie is ready once Initialize ran; Show plays it to the
// end and reports the result on the next frame. Each call prints a line to Host.Out.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>Tests: false switches the network off (no movie ready).</summary>
        public static bool Enabled = true;
        /// <summary>Tests: the next movie fails.</summary>
        public static bool FailNext;

        static bool initialized;
        static readonly List<Action> pending = new List<Action>();

        static Advertisement()
        {
            Host.OnTweenUpdate += () =>
            {
                Action[] due = pending.ToArray();
                pending.Clear();
                foreach (Action a in due) a();
            };
            Host.OnReset += () =>
            {
                Enabled = true;
                FailNext = false;
                initialized = false;
                pending.Clear();
            };
        }

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
            Host.Out.WriteLine("UnityAds Initialize " + gameId + " testMode=" + testMode);
        }

        public static bool IsReady(string placementId)
        {
            bool ready = Enabled && initialized;
            Host.Out.WriteLine("UnityAds IsReady " + placementId + " " + ready);
            return ready;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = Enabled && initialized && !FailNext ? ShowResult.Finished : ShowResult.Failed;
            FailNext = false;
            Host.Out.WriteLine("UnityAds Show " + placementId + " " + result);
            pending.Add(() => options?.resultCallback?.Invoke(result));
        }
    }
}
