// Stand-in for Adfurikun (banners and rewarded movies): banners only record whether they show; a movie is always
// ready, plays to its end and, on the next frame, sends MovieRewardCallback (started, completed, closed) to the
// object given to setMovieRewardSrcObject. Each call prints a line to Host.Out.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdfurikunBannerAd
{
    public enum AndroidTransition { None }
}

public class AdfurikunUtility
{
    public enum AdSize { Normal }

    public static AdfurikunUtility instance { get; private set; } = new AdfurikunUtility();

    static AdfurikunUtility() { Host.OnReset += () => instance = new AdfurikunUtility(); }

    public bool bannerShown, customShown;

    static void Log(string line) { Host.Out.WriteLine("Adfurikun " + line); }

    /// <summary>Sets up the banner, which then shows.</summary>
    public void AdSetting() { bannerShown = true; Log("AdSetting"); }

    public void addCustomSizeAd(string id, int x, int y, AdSize size, AdfurikunBannerAd.AndroidTransition transition, bool show)
    {
        customShown = show;
        Log("addCustomSizeAd " + id + " " + x + "," + y);
    }

    public void showBannerAd() { bannerShown = true; Log("showBannerAd"); }
    public void hideBannerAd() { bannerShown = false; Log("hideBannerAd"); }
    public void showCustomSizeAd() { customShown = true; Log("showCustomSizeAd"); }
    public void hideCustomSizeAd() { customShown = false; Log("hideCustomSizeAd"); }
}

public class AdfurikunMovieRewardUtility
{
    public enum ADF_MovieStatus { AD_PREPARED, AD_STARTED, AD_COMPLETED, AD_ERROR, AD_CLOSE }

    /// <summary>Tests: false switches the network off (no movie ready).</summary>
    public static bool Enabled = true;
    /// <summary>Tests: the next movie fails (AD_ERROR).</summary>
    public static bool FailNext;

    public static AdfurikunMovieRewardUtility instance { get; private set; } = new AdfurikunMovieRewardUtility();

    static readonly List<ADF_MovieStatus> pending = new List<ADF_MovieStatus>();

    static AdfurikunMovieRewardUtility()
    {
        Host.OnTweenUpdate += () =>
        {
            ADF_MovieStatus[] due = pending.ToArray();
            pending.Clear();
            foreach (ADF_MovieStatus s in due)
            {
                GameObject go = instance.src;
                if (go != null) go.SendMessage("MovieRewardCallback", new ArrayList { (int)s, "madokaid", "zoneid" });
            }
        };
        Host.OnReset += () =>
        {
            Enabled = true;
            FailNext = false;
            pending.Clear();
            instance = new AdfurikunMovieRewardUtility();
        };
    }

    GameObject src;

    static void Log(string line) { Host.Out.WriteLine("Adfurikun " + line); }

    public void setMovieRewardSrcObject(GameObject go)
    {
        src = go;
        Log("setMovieRewardSrcObject " + go.name);
    }

    public bool isPreparedMovieReward()
    {
        Log("isPreparedMovieReward " + Enabled);
        return Enabled;
    }

    public void playMovieReward()
    {
        bool fail = !Enabled || FailNext;
        FailNext = false;
        Log("playMovieReward " + (fail ? "AD_ERROR" : "AD_COMPLETED"));
        if (fail) pending.AddRange(new[] { ADF_MovieStatus.AD_ERROR, ADF_MovieStatus.AD_CLOSE });
        else pending.AddRange(new[] { ADF_MovieStatus.AD_STARTED, ADF_MovieStatus.AD_COMPLETED, ADF_MovieStatus.AD_CLOSE });
    }
}
