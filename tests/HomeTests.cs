// Home screen jobs (start, login bonus, settings, reset, pages, fields, heart, iPhone X) and the tutorials,
// played through the example's Game scene with typed commands.
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the example's home screen and tutorials through typed commands such as tap, swipe, wait
/// and look. Each test boots fresh, sets up state through Home, Boot and PlayerPrefs, and then
/// checks the look output, AppManager fields and saved keys, usually again after a restart.
/// </summary>
public class HomeTests : TestKit
{
    /// <summary>
    /// Each shortcut is expression-bodied, so it reads the singleton again on every access and
    /// still reaches the current instance after Restart or RestartHome replaces it.
    /// </summary>
    static AppManager App => AppManager.Instance;
    /// <summary>
    /// Looks up an AudioSource on the current Sound.instance by field name, for example "bgmSource"
    /// or "seSource".
    /// </summary>
    static AudioSource Source(string name) => Field<AudioSource>(Sound.instance, name);
    static AdfurikunUtility Ads => AdfurikunUtility.instance;

    /// <summary>
    /// Anything other than the "no such object" reply counts as shown, including an empty reply.
    /// </summary>
    bool Shows(string name) => !Run("look " + name).Contains("no such object");

    /// <summary>Seeds the engine's random draws so that the next Random.Range(0, 3) gives want.</summary>
    static void Draw(int want)
    {
        // Tries seeds 0, 1, 2, and so on: each one is seeded and drawn once with Range(0, 3),
        // whose values run from 0 to 2. There is no upper bound, so a want outside 0..2 never
        // returns. Callers must make no other draw before the one they want fixed.
        for (int s = 0; ; s++)
        {
            UnityEngine.Random.InitState(s);
            if (UnityEngine.Random.Range(0, 3) != want) continue;
            // The check above used up the matching draw, so the same seed is set again and the
            // next Range(0, 3) repeats that value instead of the sequence's second one.
            UnityEngine.Random.InitState(s);
            return;
        }
    }

    /// <summary>First run: title, puzzle tutorial to course 1 Easy 1, its how-to pages, then the stage solved.</summary>
    void ClearFirstStage()
    {
        Boot();
        // Tapping the title on a first run starts the puzzle tutorial, which PlayFirstStage
        // follows to course 1 Easy 1.
        Run("tap Title");
        PlayFirstStage();
        SolveFirstStage();
    }

    void BoxTutorial()
    {
        // The "wait 2" lets the box finish opening, because Next is refused while it opens. The
        // two Box/Close taps end the tutorial and leave the box page, so the make-over tutorial
        // can follow.
        Run("tap Menu/Build", "tap Next", "tap Menu/BoxOpen", "tap Next", "tap Select01", "wait 2", "tap Next", "tap Next",
            "tap Box/Close", "tap Box/Close");
    }

    // ---------------- home ----------------

    [Fact]
    public void Start_TitleThenLoadingThenPuzzleTutorial()
    {
        Boot();
        Assert.Contains("TitleScreen/Title: [button]", Run("look TitleScreen"));
        // global:: reaches the Look type past the inherited Look member of the same name. Tapping
        // directly, rather than through Run, lets the frames be stepped by hand and the
        // short-lived loading screen be caught.
        UICamera.Tap(global::Look.Find("Title")[0]);
        // Three frames are enough for the loading sprite to show but not for it to finish. After a
        // further second both it and the title are gone.
        Host.RunFrames(3);
        Assert.Contains("LoadingSP: sprite common_loading", Run("look Loading"));
        Host.RunSeconds(1);
        Assert.False(Shows("Loading"));
        Assert.False(Shows("TitleScreen"));
        Assert.Contains("パズルコース１をタップ", Run("look Tutorial"));
    }

    [Fact]
    public void LoginBonus_LightsOnTheDayPaysOnceAndStampsIt()
    {
        Home();
        Assert.Contains("UI/Login: [button]", Run("look UI/Login"));
        RestartHome(); // not taken: still due after a restart
        Run("tap UI/Login");
        var look = Run("look Contents/Login");
        Assert.Contains("Get1: sprite login_get", look);
        Assert.DoesNotContain("Get2", look);
        // The first stamp of the cycle pays 100 coins. The label and AppManager must agree.
        Assert.Equal(100, App.Coins);
        Assert.Contains("CoinLB: \"100\"", Run("look CoinLB"));
        Run("tap Login/Close");
        Assert.False(Shows("Dialog/Background"));
        Assert.Contains("UI/Login: [button, disabled]", Run("look UI/Login"));
        // Going to the background and back must not switch the button on again.
        Run("pause", "resume");
        Assert.Contains("[button, disabled]", Run("look UI/Login"));
        // The stamp is saved, so a restart shows the button disabled and pays nothing more.
        RestartHome();
        Assert.Contains("[button, disabled]", Run("look UI/Login"));
        Assert.Equal(100, App.Coins);
        Assert.Contains("CoinLB: \"100\"", Run("look CoinLB"));
    }

    [Fact]
    public void LoginBonus_PaysByTheDayOfTheCycle()
    {
        Home();
        Run("tap UI/Login", "tap Login/Close");
        // the next day: day 2 of the cycle pays 100 coins and a hint; the hint stays after a restart
        PlayerPrefs.SetString("PLAYER_DAY", DateTime.Today.ToString());
        RestartHome();
        Run("tap UI/Login");
        var stamps = Run("look Contents/Login");
        Assert.Contains("Get1: sprite login_get", stamps);
        Assert.Contains("Get2: sprite login_get", stamps);
        // 200 coins are 100 from day 1 plus 100 from day 2. The one hint comes from day 2 only.
        Assert.Equal((200, 1), (App.Coins, App.Hints));
        RestartHome();
        Assert.Equal((200, 1), (App.Coins, App.Hints));
        // after day 7 the cycle starts again at day 1
        PlayerPrefs.SetInt("PLAYER_LOGIN", 7);
        // With PLAYER_LOGIN at 7 and the day made due again, the claim goes back to day 1: only
        // Get1 is stamped and 100 coins are added (200 to 300), with no new hint.
        PlayerPrefs.SetString("PLAYER_DAY", DateTime.Today.ToString());
        RestartHome();
        Run("tap UI/Login");
        var look = Run("look Contents/Login");
        Assert.Contains("Get1", look);
        Assert.DoesNotContain("Get2", look);
        Assert.Equal((300, 1), (App.Coins, App.Hints));
    }

    [Fact]
    public void Settings_SoundSwitchesAreSavedAndAppliedVersionAndScreenShown()
    {
        Home();
        var look = Run("tap Setting", "look Contents/Setting");
        Assert.Contains("Setting/BGM: [button] sprite switch_on", look);
        Assert.Contains("Version: \"ver1.0\"", look);
        // The default boot screen is 750 by 1334; the iPhone X test boots at 1125 by 2436 and
        // expects that size here.
        Assert.Contains("ScreenSize: \"X750 : Y1334\"", look);
        // Turning both switches off must change the sprites, the flags and both AudioSource mute
        // states together.
        Run("tap BGM", "tap SE");
        Assert.Contains("BGM: [button] sprite switch_off", Run("look Contents/Setting/BGM"));
        Assert.Contains("SE: [button] sprite switch_off", Run("look Contents/Setting/SE"));
        Assert.False(App.bgmFlag);
        Assert.True(Source("bgmSource").mute);
        Assert.True(Source("seSource").mute);
        // After a restart the saved switches are read back: both flags stay false and both sources
        // stay muted.
        RestartHome();
        Assert.False(App.bgmFlag || App.seFlag);
        Assert.True(Source("bgmSource").mute && Source("seSource").mute);
        Assert.Contains("BGM: [button] sprite switch_off", Run("tap Setting", "look Contents/Setting/BGM"));
        // Turning BGM back on unmutes only the BGM source, so each switch drives just its own
        // source.
        Run("tap BGM");
        Assert.True(App.bgmFlag);
        Assert.False(Source("bgmSource").mute);
        Assert.True(Source("seSource").mute);
    }

    [Fact]
    public void Settings_TwitterYesOpensThePageNoGoesBack()
    {
        Home();
        Run("tap Setting", "tap Twitter");
        Assert.Contains("Twitterを開きますか", Run("look Contents"));
        // No returns to the settings page, which is why the BGM switch shows under Contents again.
        Run("tap Twitter/No");
        Assert.Contains("Contents/Setting/BGM", Run("look Contents"));
        Run("tap Twitter");
        // Yes reports the page it opens in the tap's own output.
        Assert.Contains("OpenURL: https://example.com/twitter", Run("tap Twitter/Yes"));
    }

    [Fact]
    public void Settings_CreditTermsBugAndMailDialogsOpenAndClose()
    {
        Home();
        // Each pair is a settings button and a text its dialog must show. OK must remove the
        // dialog background before the next pass opens settings again.
        foreach (var (btn, text) in new[] { ("Credit", "クレジット"), ("Term1", "利用規約"), ("Term2", "プライバシーポリシー"), ("Bug", "不具合報告") })
        {
            Run("tap Setting", "tap " + btn);
            Assert.Contains(text, Run("look Contents"));
            Run("tap " + btn + "/OK");
            Assert.False(Shows("Dialog/Background"));
        }
        // The mail dialog is only reached from inside the bug dialog.
        Run("tap Setting", "tap Bug", "tap Bug/Mail");
        Assert.Contains("メールを送りますか", Run("look Contents"));
        Run("tap Mail/OK");
        Assert.False(Shows("Dialog/Background"));
    }

    [Fact]
    public void Reset_ClearsSavedDataAndReloadsAtFirstRun()
    {
        Home(coins: 600);
        // Saved state is built up under several keys before Reset: a login stamp, the first
        // barricade removed for 500 of the 600 coins, and BGM turned off.
        Run("tap UI/Login", "tap Login/Close", "swipe Fields -400", "tap Barricade/Yes", "wait 1", "tap Setting", "tap BGM", "tap Reset");
        Assert.True(Shows("TitleScreen/Title"));
        // Reset brings back the defaults: no coins, no logins, and BGM on again even though it was
        // just switched off.
        Assert.Equal((0, 0, true), (App.Coins, App.Login, App.bgmFlag));
        Assert.False(PlayerPrefs.HasKey("PLAYER_COINS") || PlayerPrefs.HasKey("PAZZLE_TUTORIAL"));
        // The removed barricade is back on the field.
        Assert.Contains("Barricade0/Barricade", Run("look Fields"));
        Assert.Contains("PazzleTutoStart", Run("tap Title"));
        // The restart still counts as a first run: the puzzle tutorial starts again and the coins
        // stay at 0.
        RestartHome();
        Assert.Contains("PazzleTutoStart", Output);
        Assert.Equal(0, App.Coins);
    }

    [Fact]
    public void Pages_OpenWithoutTheBannerAndComeBackHomeWithIt()
    {
        // On the default screen size the boot output shows the standard banner being set up, and
        // the banner starts shown.
        Assert.Contains("Adfurikun AdSetting", Home());
        Assert.True(Ads.bannerShown);
        // Each triple is a button that opens a page, the page that must appear, and the button
        // that closes it. The page name is passed as the assert message, so a failure names the
        // page.
        foreach (var (open, page, back) in new[] { ("Menu/Challenge", "Pages/Challenge", "Challenge/Back"), ("Menu/Story", "Pages/Story", "Story/Back"),
            ("Menu/Shop", "Pages/ShopPage", "ShopPage/Back"), ("Menu/BoxOpen", "Pages/Box", "Box/Close"),
            ("Course1", "Pages/Stage", "Stage/Back"), ("Menu/Build", "Pages/MakeOver", "MakeOver/Close") })
        {
            Run("tap " + open);
            Assert.True(Shows(page), page);
            Assert.False(Shows("Home/Menu"), page);
            Assert.False(Ads.bannerShown, page);
            Run("tap " + back);
            Assert.False(Shows(page), page);
            Assert.True(Shows("Home/Menu/Build"), page);
            Assert.True(Ads.bannerShown, page);
        }
        // The custom-size banner is never used at the default screen size.
        Assert.False(Ads.customShown);
    }

    [Fact]
    public void Fields_CoinsRemoveTheBarricadeItStaysRemovedAndPastTheLastComesSoon()
    {
        Home(coins: 600);
        // A 400-unit pull to the left goes past the barricade and opens its dialog.
        Run("swipe Fields -400");
        Assert.Contains("Barricade/Yes: [button]", Run("look Contents/Barricade"));
        Run("tap Barricade/Yes", "wait 1");
        // Removing the barricade costs 500: 600 - 500 = 100. The field index then moves from 0 to
        // 1.
        Assert.Equal(100, App.Coins);
        Assert.Equal(1, HomeManager.Instance.fieldNum);
        var look = Run("look Fields");
        Assert.DoesNotContain("Barricade0", look);
        Assert.Contains("Fields/1/Course3", look);
        // The removal and the spent coins are saved, so after a restart field 1 is still open and
        // no refund is made.
        RestartHome();
        Assert.Equal(100, App.Coins);
        look = Run("look Fields");
        Assert.DoesNotContain("Barricade0", look);
        Assert.Contains("Fields/1/Course3", look);
        // The first pull from field 1 moves nothing and opens no dialog; only the next pull shows
        // COMING SOON.
        Run("swipe Fields -400");
        Assert.Equal(1, HomeManager.Instance.fieldNum);
        Assert.False(Shows("Dialog/Background"));
        Run("swipe Fields -400");
        Assert.Contains("COMING SOON", Run("look Contents"));
    }

    [Fact]
    public void Fields_ShortPullSnapsBackAndTooFewCoinsDisableYes()
    {
        // 499 coins is one short of the 500 the barricade costs.
        Home(coins: 499);
        // A 150-unit pull is too short: the field snaps back to 0 and no dialog opens.
        Run("swipe Fields -150");
        Assert.Equal(0, HomeManager.Instance.fieldNum);
        Assert.False(Shows("Dialog/Background"));
        Run("swipe Fields -400");
        Assert.Equal(0, HomeManager.Instance.fieldNum);
        Assert.Contains("Barricade/Yes: [button, disabled]", Run("look Contents/Barricade"));
        // The disabled Yes is refused, so the coins stay at 499 and the barricade stays.
        Assert.Contains("refused", Run("tap Barricade/Yes"));
        Run("tap Barricade/No");
        Assert.False(Shows("Dialog/Background"));
        Assert.Equal(499, App.Coins);
        Assert.Contains("Barricade0/Barricade", Run("look Fields"));
    }

    [Fact]
    public void Heart_AppearsAfterItsTimeAndATapPaysCoins()
    {
        Home();
        // The heart is not shown at 18 seconds but is at 20, so it appears between the two.
        Run("wait 18");
        Assert.False(Shows("HeartBtn"));
        Run("wait 2");
        Assert.True(Shows("HeartBtn"));
        // Fixes the tap's random draw at 0, the outcome that pays 50 coins; Draw(1) in the next
        // test gives the link dialog instead.
        Draw(0);
        Run("tap HeartBtn");
        Assert.Equal(50, App.Coins);
        Assert.Contains("CoinLB: \"50\"", Run("look CoinLB"));
        Assert.False(Shows("HeartBtn"));
        Assert.False(Shows("Dialog/Background"));
        // Taking the heart starts its wait again: another 20 seconds brings it back.
        Run("wait 20");
        Assert.True(Shows("HeartBtn"));
    }

    [Fact]
    public void Heart_LinkDialogYesOpensTheStorePage()
    {
        Home();
        Run("wait 20");
        Draw(1);
        Run("tap HeartBtn");
        Assert.Equal(0, App.Coins);
        // The trailing digit of the app sprite is read from the dialog. Yes must open the store
        // page ending in that same digit, and the failure message shows the whole output.
        var app = Regex.Match(Run("look Contents/Link"), @"AppSP: sprite dialog_seecapp(\d)");
        Assert.True(app.Success, Output);
        Assert.Contains("OpenURL: https://example.com/app" + app.Groups[1].Value, Run("tap Link/Yes"));
        Run("tap Link/No");
        Assert.False(Shows("Dialog/Background"));
    }

    [Fact]
    public void IPhoneX_MovesTheAnchorsAndUsesTheCustomSizeBanner()
    {
        var boot = Home(width: 1125, height: 2436);
        // At 1125 by 2436 the custom-size banner is added and the standard banner setup never
        // runs.
        Assert.Contains("Adfurikun addCustomSizeAd example-banner 30,725", boot);
        Assert.DoesNotContain("AdSetting", boot);
        Assert.True(Ads.customShown);
        // The top anchors are moved down to -90 and the menu bar's bottom anchor up to 60.
        Assert.Equal(-90, global::Look.Find("CoinFrame")[0].GetComponent<UISprite>().topAnchor.absolute);
        Assert.Equal(-90, global::Look.Find("UI/Setting")[0].GetComponent<UISprite>().topAnchor.absolute);
        Assert.Equal(60, global::Look.Find("MenuBar")[0].GetComponent<UISprite>().bottomAnchor.absolute);
        Run("tap Menu/Shop");
        // Pages hide the custom banner just as they hide the standard one, and going back shows it
        // again; the standard banner stays off throughout.
        Assert.False(Ads.customShown);
        Run("tap ShopPage/Back");
        Assert.True(Ads.customShown);
        Assert.False(Ads.bannerShown);
        Assert.Contains("X1125 : Y2436", Run("tap Setting", "look ScreenSize"));
    }

    // ---------------- tutorials ----------------

    [Fact]
    public void PuzzleTutorial_LeadsToCourse1Easy1AndOtherButtonsDoNothing()
    {
        Boot();
        Run("tap Title");
        // During the puzzle tutorial, taps off its path open no page and no dialog.
        Run("tap Course2", "tap Setting", "tap Menu/Shop");
        Assert.False(Shows("Pages/Stage"));
        Assert.False(Shows("Pages/ShopPage"));
        Assert.False(Shows("Dialog/Background"));
        Run("tap Course1");
        Assert.Contains("Easy1を選択", Run("look Tutorial"));
        // Easy2 is ignored; only Easy1 loads Stage1.
        Run("tap Easy2");
        Assert.Contains("loadedScene:Stage1 ", Run("tap Easy1"));
        Assert.Contains("コース 1 EASY  1", Run("look StageLB"));
        // An empty reply means no tutorial text is left once the stage loads.
        Assert.Equal("", Run("look Tutorial"));
        // left before the first clear: the tutorial comes back
        Restart();
        Assert.Contains("PazzleTutoStart", Run("tap Title"));
    }

    [Fact]
    public void FirstClearTutorial_Pays1000AndTheClearCoinsAndDoesNotComeBack()
    {
        ClearFirstStage();
        // The first clear gives a 1000-coin gift before the clear coins are added.
        Assert.Contains("1000コインプレゼント", Run("look Tutorial"));
        Assert.Equal(1000, App.Coins);
        // Back is refused before its tutorial step, so the clear screen and its Back button stay.
        Run("tap Clear/Btns/Back");
        Assert.Contains("Clear/Btns/Back", Run("look Clear"));
        Run("tap Next");
        // The next tutorial step adds the stage's 10 clear coins: 1000 + 10 = 1010.
        Assert.Equal(1010, App.Coins);
        Run("tap Next", "tap Clear/Btns/NextStage");
        Assert.Contains("loadedScene:Stage2 ", Output);
        Assert.Equal("", Run("look Tutorial"));
        // a replay of the only stage cleared pays its clear coins, not the gift again
        Run("wait 2", "tap Stage/Btns/Back", "wait 1", "tap Easy1", "wait 2");
        SolveFirstStage();
        Assert.Equal("", Run("look Tutorial"));
        Assert.Contains("Clear/Coin/CoinLB: \"+10\"", Run("look Clear"));
        // The replay pays only the 10 clear coins: 1010 + 10 = 1020.
        Assert.Equal(1020, App.Coins);
        RestartHome();
        // The first clear is saved, so the puzzle tutorial does not start after the restart and
        // Easy1 keeps its clear mark.
        Assert.DoesNotContain("PazzleTutoStart", Output);
        Assert.Equal(1020, App.Coins);
        Assert.Contains("Easy1/ClearSP", Run("tap Course1", "look Pages/Stage"));
    }

    [Fact]
    public void FirstClearTutorial_ClearScreensNextDoesNothingBeforeItsStep()
    {
        ClearFirstStage();
        // The next-stage button is refused before its step: the gift text stays and no new stage
        // loads.
        Run("tap Clear/Btns/NextStage");
        Assert.Contains("1000コインプレゼント", Run("look Tutorial"));
        Assert.Contains("コース 1 EASY  1", Run("look StageLB"));
    }

    [Fact]
    public void BoxTutorial_OpensAFreeBox()
    {
        // Marking the puzzle tutorial done makes the home screen start at the box tutorial.
        Home(done: "PAZZLE_TUTORIAL");
        Run("tap Menu/Build");
        Assert.Contains("ボックスオープンで", Run("tap Next", "look Tutorial"));
        // Other menu buttons are refused during the box tutorial.
        Run("tap Menu/Challenge");
        Assert.False(Shows("Pages/Challenge"));
        Run("tap Menu/BoxOpen", "tap Next");
        Assert.Contains("Select01: [button]", Run("look Box/Select01"));
        Run("tap Select01");
        Assert.Contains("OnPress : Next", Run("tap Next")); // refused while the box opens
        Run("wait 2");
        Assert.Contains("アイテムをゲットしました", Run("look Tutorial"));
        Assert.Contains("ItemSP: sprite top_plant1", Run("look Box/Box"));
        Run("tap Next", "tap Next", "tap Box/Close", "tap Box/Close");
        Assert.Equal("", Run("look Tutorial"));
        // The tutorial box is free, so the coins stay at 0.
        Assert.Equal(0, App.Coins);
        RestartHome();
        Run("tap Menu/BoxOpen");
        Assert.Equal("", Run("look Tutorial"));
        // After a restart the tutorial does not come back and the free Select01 box can't be
        // picked again.
        Assert.Contains("Select01: [button, disabled]", Run("look Box/Select01"));
    }

    [Fact]
    public void BoxTutorial_FromTheBoxButtonStartsAtTheBoxThenBuildStartsTheMakeOver()
    {
        Home(done: "PAZZLE_TUTORIAL");
        Run("tap Menu/BoxOpen");
        // Starting from the box button skips the build step and begins at the box text.
        Assert.Contains("あつめたコインで", Run("look Tutorial"));
        Run("tap Next", "tap Select01", "wait 2", "tap Next", "tap Next", "tap Box/Close", "tap Box/Close");
        Assert.Equal("", Run("look Tutorial"));
        Run("tap Menu/Build");
        // Once the box tutorial is done, Build starts the make-over tutorial.
        Assert.Contains("「おく」をタップ", Run("look Tutorial"));
    }

    [Fact]
    public void MakeOverTutorial_CopiesForFreeThenPays5HintsAnd500Coins()
    {
        Home(done: "PAZZLE_TUTORIAL");
        // The make-over tutorial only follows a finished box tutorial, which also supplies Item1.
        BoxTutorial();
        Run("tap Menu/Build", "tap Menu/Move");
        Assert.Contains("「おく」をタップ", Run("look Tutorial"));
        // Puts Item1 on Place0, moves it to Place1, and then picks Item1 to copy, following the
        // tutorial's steps in order.
        Run("tap Menu/Put", "tap Item1", "tap Place0/Place0Btn", "tap MakeOver/Close", "tap Menu/Move", "tap Place0/Place0Btn", "tap Place1/Place1Btn",
            "tap MakeOver/Close", "tap Menu/Copy", "tap Item1");
        // The tutorial copy costs 0 while the tutorial text names the 200-coin price, which
        // COIN_ITEMCOPY below must still hold.
        Assert.Contains("0コイン消費", Run("look Contents/Copy"));
        Assert.Contains("200コインを消費", Run("look Tutorial"));
        // Cleaning Place1 and saving with Yes ends the tutorial.
        Run("tap Copy/Yes", "tap MakeOver/Close", "tap Menu/Clean", "tap Place1/Place1Btn", "tap MakeOver/Close", "tap MakeOver/Close", "tap Save/Yes");
        Assert.Contains("ヒント5個と500コイン", Run("look Contents/TutoEnd"));
        // The tutorial pays 5 hints and 500 coins on its end, and both are kept after the restart.
        Assert.Equal((500, 5), (App.Coins, App.Hints));
        Assert.Equal(200, AppValue.Instance.COIN_ITEMCOPY);
        Run("tap TutoEnd/OK");
        // Closing the reward brings in the rock tutorial's character.
        Assert.True(Shows("RockTuto/Character"));
        RestartHome();
        Assert.Equal((500, 5), (App.Coins, App.Hints));
        Assert.DoesNotContain("MakeOverTutoStart", Run("tap Menu/Build"));
        Assert.Equal("", Run("look Tutorial"));
        Assert.True(Shows("Pages/MakeOver"));
    }

    [Fact]
    public void RockTutorial_BreaksARockForFreeThenThePriceIsBack()
    {
        // Marking all three earlier tutorials done makes the home screen start at the rock
        // tutorial.
        Home(done: "PAZZLE_TUTORIAL BOXOPEN_TUTORIAL MAKEOVER_TUTORIAL");
        Run("tap Character");
        Assert.Contains("この岩をこわさなきゃ", Run("look RockTuto"));
        Run("tap Rock0/Rock0Btn");
        // The rock costs 0 during the tutorial.
        Assert.Contains("Rock/Coin/LB: \"0コインでこわす\"", Run("look Contents/Rock"));
        Run("tap Rock/Close");
        // Close is refused during the tutorial, so the rock dialog stays open.
        Assert.True(Shows("Contents/Rock"));
        // The five seconds let the breaking finish before the field is read.
        Run("tap Rock/Coin", "wait 5");
        Assert.DoesNotContain("Rock0/Rock0Btn/Item: sprite top_rock", Run("look Fields"));
        Assert.DoesNotContain("Character", Run("look RockTuto"));
        // Nothing is paid for the tutorial rock, and COIN_REMOVEROCK still holds the 100-coin
        // price for later rocks.
        Assert.Equal(0, App.Coins);
        Assert.Equal(100, AppValue.Instance.COIN_REMOVEROCK);
        RestartHome();
        // After a restart the character is gone and the broken rock stays broken.
        Assert.False(Shows("RockTuto/Character"));
        Assert.DoesNotContain("Rock0/Rock0Btn/Item: sprite top_rock", Run("look Fields"));
    }
}
