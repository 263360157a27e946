// The "Game" scene (build index 0): the objects the engine's scene would hold, with their inspector values and
// button wiring. Paths other helpers use:
//   UI Root/Home (HomeManager), UI Root/Home/Objs (homeObjs), UI Root/Home/Objs/Fields (UIScrollView) with "0", "0/1", "0/2",
//   UI Root/Home/UI (HomeUI: CoinFrame, Setting, Login), UI Root/Home/Menu (menu bar: Build, Challenge, Story, Shop, BoxOpen),
//   UI Root/Home/Pages (the pages of HomeManager.HomeMenu), UI Root/Dialog (Common: Background, Frame, Contents/<Contents name>),
//   UI Root/Tutorial (Tutorial; Common/Finger, Common/Balloon, Common/Next), UI Root/Loading, UI Root/TitleScreen/Title.
using UnityEngine;
using static SceneKit;

public static class GameScene
{
    /// <summary>
    /// Passes Build to the host as the builder for the scene named "Game" at build index 0.
    /// </summary>
    public static void Register() { Host.RegisterScene("Game", 0, Build); }

    /// <summary>
    /// The order matters: objects are created first, and fields are linked later with Set once
    /// their targets exist. Areas.Finish and WireTutorial come last because T looks objects up by
    /// path and throws for any that have not been built yet.
    /// </summary>
    static void Build()
    {
        // Managers first: their Awakes (AppManager.Instance, AppValue.Instance) run before the UI's.
        var mgo = Obj("Managers");
        // app is kept as the target of the Login, Title and Reset buttons, and it gets its title,
        // tutorial and particles at the end of Build.
        var app = mgo.AddComponent<AppManager>();
        // The values come in name and value pairs. itemData comes from Items(). The two login
        // bonus arrays each have seven entries, the same number as the Get sprites the login
        // dialog builds.
        Add<AppValue>(mgo,
            "itemData", Items(),
            "LevelByStageCount", new int[3], "PAZZLE_CLEAR_COIN", new int[3], "itemTypeMaxCount", new int[4],
            "ITEM_PLANT", 2, "ITEM_SWEETS", 2, "ITEM_ORNAMENT", 2, "ITEM_CHARACTER", 2,
            "LEVEL_EASY", 3, "LEVEL_NORMAL", 3, "LEVEL_HARD", 3,
            "LOGIN_BONUS_COIN", new[] { 100, 100, 200, 100, 100, 200, 500 },
            "LOGIN_BONUS_HINT", new[] { 0, 1, 0, 0, 1, 0, 3 },
            "PAZZLE_BONUS_RETRY_PERCENT", new[] { 30, 30, 30 },
            "SHOW_HEAT_TIME", 20, "SHOW_GUST_TIME", 30,
            "BLUE", new Color(0.2f, 0.4f, 1f), "YELLOW", new Color(1f, 0.9f, 0.2f), "RED", new Color(1f, 0.2f, 0.2f),
            "ORANGE", new Color(1f, 0.6f, 0.1f), "STAR_ORANGE", new Color(1f, 0.7f, 0.3f), "GREEN", new Color(0.2f, 0.8f, 0.3f),
            "STAR_GREEN", new Color(0.4f, 0.9f, 0.5f), "VIOLET", new Color(0.6f, 0.3f, 0.9f), "STAR_VIOLET", new Color(0.7f, 0.5f, 1f),
            "STAGE_BACK", new[] { new Color(0.8f, 0.95f, 0.8f), new Color(0.8f, 0.9f, 1f), new Color(1f, 0.9f, 0.8f) },
            "APP_LINKS_APPLE", new[] { "https://example.com/app0", "https://example.com/app1" },
            "APP_LINKS_GOOGLE", new[] { "https://example.com/app0", "https://example.com/app1" });
        var gm = mgo.AddComponent<GameManager>();
        var sound = mgo.AddComponent<Sound>();
        // Two separate AudioSources on the same object, one for Sound's music field and one for
        // its effects field, so the two can be muted on their own.
        Set(sound, "bgmSource", mgo.AddComponent<AudioSource>(), "seSource", mgo.AddComponent<AudioSource>());
        // Each name is an AudioClip field of Sound, and each is filled with a new empty clip.
        foreach (var f in new[] { "topBgm", "selectBgm", "pazzleBgm", "resultBgm", "boxOpenBgm", "coinSE", "heartSE", "errorSE", "getSE",
            "stageSE", "pieceSE", "clearSE", "compSE", "doneSE", "openSE", "twinsSE", "itemSE", "closeSE", "decisionSE" })
            Host.Set(sound, f, new AudioClip());
        // Kept so that its loadingObj can be set once the Loading object under UI Root has been
        // built.
        var loading = mgo.AddComponent<Loading>();
        Add<Utilities>(mgo, "twitterURL", "https://example.com/twitter");
        mgo.AddComponent<MovieAds>();
        Add<BannerManager>(mgo, "iphoneID", "example-banner");
        mgo.AddComponent<Analytics>();

        var cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        var camera = cam.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 5;
        // world is only passed to Areas.BuildPazzle.
        var world = Obj("World").transform;

        var root = Obj("UI Root").transform;
        Obj("Camera", root).AddComponent<UICamera>();

        // ---- Home ----
        var home = Obj("Home", root);
        var hm = home.AddComponent<HomeManager>();
        var objs = Obj("Objs", home.transform).transform;
        var fieldsGo = Obj("Fields", objs);
        var fieldView = fieldsGo.AddComponent<UIScrollView>();
        fieldsGo.AddComponent<UIPanel>();
        var center = fieldsGo.AddComponent<UICenterOnChild>();
        // Fields 1 and 2 are children of field 0, placed 720 and 1440 along from it, so paths such
        // as "Fields/0/Place0" reach field 0's own children only.
        var field0 = Obj("0", fieldsGo.transform).transform;
        var field1 = Obj("1", field0, 720).transform;
        var field2 = Obj("2", field0, 1440).transform;
        Sprite("Garden", field0, "top_field0"); Sprite("Garden", field1, "top_field1"); Sprite("Garden", field2, "top_field2");
        var barricades = new Barricade[2];
        var barricadeBtns = new UIButton[2];
        // Barricade 0 sits on field 0 and barricade 1 on field 1. Each button calls its own
        // Barricade's OnSelect, and rockFlag is true only for index 1.
        for (int i = 0; i < 2; i++)
        {
            var b = Obj("Barricade" + i, i == 0 ? field0 : field1, 330);
            barricades[i] = b.AddComponent<Barricade>();
            barricadeBtns[i] = Button("Barricade", b.transform, barricades[i], "OnSelect");
            Set(barricades[i], "btn", barricadeBtns[i], "rockFlag", i == 1);
        }
        // The heart starts inactive. Its particle is a sibling under Objs, not a child, so it
        // stays active.
        var heartGo = Obj("Heart", objs, active: false);
        var heart = Add<Heart>(heartGo, "particle", Particle("HeartParticle", objs));
        var heartBtn = Button("HeartBtn", heartGo.transform, heart, "GetHeart");

        // The coin and settings group sits at y 600 and the menu bar at y -600.
        var ui = Obj("UI", home.transform, 0, 600);
        var homeUI = ui.AddComponent<HomeUI>();
        var coinFrame = Sprite("CoinFrame", ui.transform, "common_coin_frame", -200);
        var coinLB = Label("CoinLB", coinFrame.transform, "0");
        // This button has no target yet; showSettingDialog is added to its onClick once Common
        // exists.
        var settingBtn = Button("Setting", ui.transform, null, null, 300);
        var loginBtn = Button("Login", ui.transform, app, "LoginBonus", 200, -120);
        loginBtn.isEnabled = false; // AppManager.OnCheckLogin enables it when the day's bonus is due
        var loginSP = Sprite("LoginSP", loginBtn.transform, "top_login");
        Set(homeUI, "coinFrame", coinFrame.gameObject, "settingBtn", settingBtn.gameObject, "coinFrameSP", coinFrame,
            "loginBtn", loginBtn, "loginBtnSPTrans", loginSP.transform, "coinLB", coinLB, "itemAddParticle", Particle("ItemAddParticle", ui.transform));
        // The top elements get marginT -90 and the menu bar marginB 60.
        Add<iPhoneX>(coinFrame.gameObject, "anchor", coinFrame, "marginT", -90);
        Add<iPhoneX>(settingBtn.gameObject, "anchor", settingBtn.GetComponent<UISprite>(), "marginT", -90);

        var menu = Obj("Menu", home.transform, 0, -600);
        var menuBar = Sprite("MenuBar", menu.transform, "top_menu_bar");
        Add<iPhoneX>(menuBar.gameObject, "anchor", menuBar, "marginB", 60);
        // Build and BoxOpen are kept because HomeManager receives them as makeOverBtn and
        // boxOpenBtn.
        var build = Button("Build", menu.transform, hm, "OnBuild", -280);
        Button("Challenge", menu.transform, hm, "OnChallenge", -140);
        Button("Story", menu.transform, hm, "OnStory", 0);
        Button("Shop", menu.transform, hm, "OnShop", 140);
        var boxOpen = Button("BoxOpen", menu.transform, hm, "OnBoxOpen", 280);

        var pages = Obj("Pages", home.transform).transform;
        var makeOverPage = Areas.BuildMakeOverPage(pages);
        var challengePage = Areas.BuildChallengePage(pages);
        var storyPage = Areas.BuildStoryPage(pages);
        var stagePage = Areas.BuildStagePage(pages);
        // The shop page is the only page built here rather than in Areas. It starts inactive, and
        // its Back button calls OnBackHome.
        var shopPage = Obj("ShopPage", pages, active: false);
        shopPage.AddComponent<Shop>();
        Label("ShopLB", shopPage.transform, "ショップ");
        Button("Back", shopPage.transform, hm, "OnBackHome", -300, 560);
        var boxPage = Areas.BuildBoxPage(pages);

        // Places are added per field index; WireTutorial later looks up Place0Btn and Place1Btn
        // under field 0.
        Areas.AddPlaces(field0, 0);
        Areas.AddPlaces(field1, 1);
        Areas.AddPlaces(field2, 2);
        // Course 2 is the only one on field 1 and the only one built with the true flag.
        // courses[0] becomes the first pazzle tutorial target.
        var courses = new[] {
            Areas.BuildCourseButton(field0, 0, false, -150, 100),
            Areas.BuildCourseButton(field0, 1, false, 150, -150),
            Areas.BuildCourseButton(field1, 2, true, 0, 100) };

        // Rock tutorial character, beside the rocks of field 0.
        var rockObj = Obj("RockTuto", field0, 0, -300, false);
        // The character's click is wired to RockTutoStart further down, once the Tutorial
        // component exists.
        var character = Obj("Character", rockObj.transform);
        character.AddComponent<UISprite>().spriteName = "tuto_chara";
        var characterBtn = character.AddComponent<UIButton>();
        var charBalloon = Sprite("CharaBalloon", character.transform, "tuto_balloon", 0, 150, false);
        var characterLB = Label("CharaLB", charBalloon.transform);
        var emotion = Sprite("Emotion", character.transform, "tuto_emotion", 60, 80).gameObject;

        // ---- Pazzle ----
        var pazzle = Areas.BuildPazzle(root, world);

        // ---- Dialogs ----
        var dialog = Obj("Dialog", root);
        var common = dialog.AddComponent<Common>();
        // The background and the frame start hidden until a dialog is shown.
        var background = Sprite("Background", dialog.transform, "common_black", active: false);
        var dFrame = Sprite("Frame", dialog.transform, "dialog_frame", active: false);
        var contents = Obj("Contents", dialog.transform).transform;
        // Fills contents before it is handed to Common as dContents.
        BuildDialogs(contents, common, app, pazzle);
        settingBtn.onClick.Add(new EventDelegate(common, "showSettingDialog"));
        // Old is inactive, so the objects made under it for Common's fields never show.
        var old = Obj("Old", dialog.transform, active: false).transform;
        Set(common, "dContents", contents, "dFrame", dFrame, "background", background.gameObject,
            "pc", Obj("PC", old), "clearUI", Obj("ClearUI", old), "stageClearUI", Obj("StageClearUI", old),
            "clearBottom", Obj("ClearBottom", old), "bonus", Obj("Bonus", old), "bonusCoin", Obj("BonusCoin", old),
            "stageClear", new[] { Obj("StageClear0", old), Obj("StageClear1", old), Obj("StageClear2", old) },
            "coinFrame", coinFrame.gameObject, "backBtn", Obj("BackBtn", old), "retryBtn", Obj("RetryBtn", old),
            "loginBtnObj", loginBtn.gameObject, "coinLB", coinLB, "hintLB", Label("HintLB", old), "stageLB", Label("StageLB", old),
            "clearCoinLB", Label("ClearCoinLB", old), "loginBtn", loginBtn, "settingBtn", settingBtn, "hintBtn", Button("HintBtn", old, null, null),
            "coinParticle", Particle("CoinParticle", dialog.transform), "hintParticle", Particle("HintParticle", dialog.transform),
            "itemAddParticle", Particle("ItemParticle", dialog.transform), "startCutIn", Host.Get(pazzle, "cutIn"));

        // ---- Tutorial ----
        var tutoGo = Obj("Tutorial", root);
        var tuto = tutoGo.AddComponent<Tutorial>();
        // The tutorial overlay (cover, finger, balloon, Next) starts inactive as one group under
        // Common.
        var tcommon = Obj("Common", tutoGo.transform, active: false);
        Sprite("Cover", tcommon.transform, "common_black");
        var finger = Obj("Finger", tcommon.transform).transform;
        var fingerFlip = Sprite("FingerFlip", finger, "tuto_finger").transform;
        var balloon = Sprite("Balloon", tcommon.transform, "tuto_balloon", 0, -300).transform;
        var balloonLB = Label("BalloonLB", balloon);
        var next = Button("Next", tcommon.transform, tuto, "OnNext", 250, -450, false);
        characterBtn.onClick.Add(new EventDelegate(tuto, "RockTutoStart"));
        Set(tuto, "Finger", finger, "FingerFlip", fingerFlip, "Balloon", balloon, "BalloonLB", balloonLB, "common", tcommon,
            "nextBtn", next.gameObject, "character", character.transform, "characterLB", characterLB, "rockObj", rockObj,
            "emotion", emotion, "balloon", charBalloon.gameObject, "characterBtn", characterBtn);

        // ---- Loading, title ----
        var loadingObj = Obj("Loading", root, active: false);
        Sprite("LoadingSP", loadingObj.transform, "common_loading");
        Set(loading, "loadingObj", loadingObj);
        var title = Obj("TitleScreen", root);
        Sprite("TitleSP", title.transform, "title");
        Button("Title", title.transform, app, "OnStart", 0, -400);
        // Coins and hints start at 0. These particles hang under the home UI, apart from the
        // dialog's own coin and hint particles.
        Set(app, "title", title, "tutorial", tuto, "_coin", 0, "_hint", 0,
            "coinParticle", Particle("CoinParticle", ui.transform), "hintParticle", Particle("HintParticle", ui.transform));

        Set(gm, "common", common);
        // menuObjs lists the menu bar first, then the pages. stopBarricadeNum is 1.
        Set(hm, "homeObjs", objs.gameObject, "homeUI", homeUI, "menuBtnsTrans", menu.transform,
            "menuObjs", new[] { menu, makeOverPage, challengePage, storyPage, stagePage, shopPage, boxPage },
            "courceBtns", courses, "barricadeBtns", barricadeBtns, "barricades", barricades, "stopBarricadeNum", 1,
            "fieldView", fieldView, "center", center, "makeOverBtn", build, "boxOpenBtn", boxOpen,
            "heartBtn", heartBtn, "heart", heartGo);

        // WireTutorial runs last because it needs every object Areas builds, including the
        // MakeOver, Stage and Box pages.
        Areas.Finish();
        WireTutorial(tuto, courses[0]);
    }

    /// <summary>
    /// Index 0 is a default ItemData. For i from 1 to 8, type is (i-1)/2 and num is (i-1)%2+1; for
    /// example i=5 gives type 2, num 1 and i=6 gives type 2, num 2. That makes four types with two
    /// items each.
    /// </summary>
    static ItemData[] Items()
    {
        var items = new ItemData[9];
        items[0] = new ItemData();
        for (int i = 1; i < 9; i++) items[i] = new ItemData { id = i, type = (i - 1) / 2, num = (i - 1) % 2 + 1 };
        return items;
    }

    /// <summary>
    /// Throws with the path in the message, so a renamed object stops the build here instead of
    /// leaving a null in a tutorial array.
    /// </summary>
    static Transform T(string path)
    {
        var go = Find(path);
        if (go == null) throw new System.Exception("GameScene: no object " + path);
        return go.transform;
    }

    /// <summary>Tutorial steps: the Transform each balloon asks the player to tap, null where it waits for Next.</summary>
    static void WireTutorial(Tutorial tuto, UIButton course1)
    {
        // f, mo, d and box are path prefixes for field 0, the MakeOver page, the dialog contents
        // and the Box page.
        const string f = "UI Root/Home/Objs/Fields/0", mo = "UI Root/Home/Pages/MakeOver", d = "UI Root/Dialog/Contents", box = "UI Root/Home/Pages/Box";
        // close, item, place0 and place1 are looked up once and reused across several steps.
        Transform close = T(mo + "/Close"), item = T(mo + "/Put/Select/Plant/0/Item1"), place0 = T(f + "/Place0/Place0Btn"), place1 = T(f + "/Place1/Place1Btn");
        // The arrays are indexed by step. pazzleClearTutoBtns waits for Next twice before
        // NextStage. The 17 MakeOver steps cover Put, Move, Copy and Clean, then save. The rock
        // steps are the rock button, the Rock dialog's Coin button, and then two Next waits.
        Set(tuto,
            "pazzleTutoBtns", new[] { course1.transform, T("UI Root/Home/Pages/Stage/Levels/0/Easy1") },
            "pazzleClearTutoBtns", new[] { null, null, T("UI Root/Pazzle UI/Clear/Btns/NextStage") },
            // close steps: the first close only puts the chosen item down, step 4 closes the menu itself (MakeOver.OnClose)
            "maekTutoBtns", new[] {
                T(mo + "/Menu/Put"), item, place0, close,
                T(mo + "/Menu/Move"), place0, place1, close,
                T(mo + "/Menu/Copy"), item, T(d + "/Copy/Yes"), close,
                T(mo + "/Menu/Clean"), place1, close,
                close, T(d + "/Save/Yes") },
            "boxOpenTutoBtns", new[] { null, T("UI Root/Home/Menu/BoxOpen"), null, T(box + "/Select01"), null, null, T(box + "/Close"), T(box + "/Close") },
            "rockTutoBtns", new[] { T(f + "/Rock0/Rock0Btn"), T(d + "/Rock/Coin"), null, null });
    }

    // ---- the dialog contents, children of dContents in the order of Common.Contents ----
    static void BuildDialogs(Transform c, Common common, AppManager app, Pazzle pazzle)
    {
        // "None" is the first child, so the dialogs that follow keep their positions; inserting a
        // child anywhere shifts every later dialog.
        Obj("None", c, active: false);

        var copy = Dlg("Copy", c);
        var cd = copy.AddComponent<CopyDialog>();
        Set(cd, "itemSP", Sprite("ItemSP", copy.transform), "valueLB", Label("ValueLB", copy.transform),
            "yesBtn", Button("Yes", copy.transform, cd, "copy", 100, -150));
        // Yes is at x 100 and No at x -100, the same layout the other two-button dialogs use.
        Button("No", copy.transform, cd, "hide", -100, -150);

        var save = Dlg("Save", c);
        var sd = save.AddComponent<BuildSaveDialog>();
        Label("LB", save.transform, "庭をセーブしますか？");
        Button("Yes", save.transform, sd, "save", 100, -150);
        Button("No", save.transform, sd, "hide", -100, -150);

        var rock = Dlg("Rock", c);
        var rd = rock.AddComponent<RemoveRockDialog>();
        var coinBtn = Button("Coin", rock.transform, rd, "coin", 0, -50);
        // The coin button's label is its child, so the dialog can write the price on the button
        // itself.
        Set(rd, "coinBtn", coinBtn, "coinBtnLB", Label("LB", coinBtn.transform), "movieBtn", Button("Movie", rock.transform, rd, "movie", 0, -150));
        Label("Text", rock.transform, "岩をこわしますか？", 0, 100);
        Button("Close", rock.transform, rd, "hide", 180, 250);

        // Only HomeSetting is active at first; PazzleSetting starts hidden. The Version and
        // ScreenSize labels start empty.
        var set = Dlg("Setting", c);
        var sg = set.AddComponent<SettingDialog>();
        var bgm = Button("BGM", set.transform, sg, "switchBgm", 0, 150);
        var se = Button("SE", set.transform, sg, "switchSe", 0, 80);
        var homeSet = Obj("HomeSetting", set.transform);
        Button("Twitter", homeSet.transform, common, "showTwitterDialog", -100, 0);
        Button("HowTo", homeSet.transform, common, "showHowToDialog", 100, 0);
        Button("Credit", homeSet.transform, common, "showCreditDialog", -100, -60);
        Button("Bug", homeSet.transform, common, "showBugReportDialog", 100, -60);
        Button("Term1", homeSet.transform, common, "showTerm1", -100, -120);
        Button("Term2", homeSet.transform, common, "showTerm2", 100, -120);
        Button("Reset", homeSet.transform, app, "Reset", 0, -180);
        var pazzleSet = Obj("PazzleSetting", set.transform, active: false);
        Button("HowTo", pazzleSet.transform, common, "showHowToDialog", 0, 0);
        Set(sg, "bgmSP", bgm.GetComponent<UISprite>(), "seSP", se.GetComponent<UISprite>(), "homeSetting", homeSet, "pazzleSetting", pazzleSet,
            "version", Label("Version", set.transform, "", -100, -240), "screenSize", Label("ScreenSize", set.transform, "", 100, -240));
        Button("Close", set.transform, sg, "OnClose", 180, 250);

        var tw = Dlg("Twitter", c);
        var twd = tw.AddComponent<TwitterDialog>();
        Label("LB", tw.transform, "Twitterを開きますか？");
        Button("Yes", tw.transform, twd, "OnYes", 100, -150);
        Button("No", tw.transform, twd, "OnNo", -100, -150);

        var login = Dlg("Login", c);
        var ld = login.AddComponent<LoginBonusDialog>();
        var gets = new GameObject[7];
        // x = -240 + 80i, so the seven sprites sit at -240, -160 and so on up to 240, with the
        // fourth centred at 0.
        for (int i = 0; i < 7; i++) gets[i] = Sprite("Get" + (i + 1), login.transform, "login_get", -240 + 80 * i, 0).gameObject;
        Label("LB", login.transform, "ログインボーナス", 0, 200);
        Set(ld, "gets", gets, "closeBtn", Button("Close", login.transform, ld, "Hide", 0, -250));

        Plain(c, "BoxOpen", common, "ボックスをオープンしますか？");
        var quest = Dlg("Quest", c);
        var qd = quest.AddComponent<QuestDialog>();
        Set(qd, "questTxt", Label("LB", quest.transform));
        Button("OK", quest.transform, qd, "OnClose", 0, -150);
        Plain(c, "BonusRetry", common, "もう一度チャレンジ！");
        Plain(c, "BonusDouble", common, "コイン2倍！");
        BuildHowTo(Dlg("HowTo", c));
        Plain(c, "TutoEnd", common, "チュートリアル終了！\nヒント5個と500コインをプレゼント！");
        // Because the button is "No", Plain puts it at x -100 as the close button, which leaves x
        // 100 for the Yes that calls the pazzle hint movie.
        var hint = Plain(c, "Hint", common, "動画を見てヒントを使いますか？", "No");
        Button("Yes", hint.transform, pazzle, "OnPazzleHintMovie", 100, -150);
        Plain(c, "Credit", common, "クレジット");
        // The Bug dialog gets a second button that opens the mail confirmation.
        Button("Mail", Plain(c, "Bug", common, "不具合報告").transform, common, "showConfirmMailDialog", 100, -150);
        Plain(c, "Mail", common, "メールを送りますか？");
        Plain(c, "Term1", common, "利用規約");
        Plain(c, "Term2", common, "プライバシーポリシー");

        var an = Dlg("AnLockLv", c);
        var ad = an.AddComponent<AnLockLv>();
        Set(ad, "sp", Sprite("SP", an.transform, "", 0, 100), "lb", Label("LB", an.transform), "yes", Button("Yes", an.transform, ad, "OnYes", 100, -150));
        Button("No", an.transform, ad, "OnNo", -100, -150);

        var bar = Dlg("Barricade", c);
        var bd = bar.AddComponent<BarricadeDialog>();
        Label("LB", bar.transform, "コインでバリケードをこわしますか？");
        Set(bd, "yesBtn", Button("Yes", bar.transform, bd, "OnYes", 100, -150));
        Button("No", bar.transform, bd, "OnNo", -100, -150);

        var link = Dlg("Link", c);
        var lkd = link.AddComponent<LinkDialog>();
        Set(lkd, "appSP", Sprite("AppSP", link.transform, "", 0, 80));
        Button("Yes", link.transform, lkd, "OnYes", 100, -150);
        Button("No", link.transform, lkd, "OnNo", -100, -150);

        Plain(c, "NetworkError", common, "通信エラー");
        Plain(c, "ComingSoon", common, "COMING SOON");
        var prev = Dlg("PrevMovie", c);
        Add<PrevMovieDialog>(prev, "titleLB", Label("LB", prev.transform, "動画を再生します"));
        var nx = Dlg("NextMovie", c);
        var nd = Add<NextMovieDialog>(nx, "titleLB", Label("LB", nx.transform, "コインを獲得しました！"));
        Button("OK", nx.transform, nd, "Hide", 0, -150);
    }

    /// <summary>
    /// Every dialog starts inactive; Common shows them.
    /// </summary>
    static GameObject Dlg(string name, Transform c) { return Obj(name, c, active: false); }

    /// <summary>A dialog with a label and a button that closes it.</summary>
    static GameObject Plain(Transform c, string name, Common common, string text, string btn = "OK")
    {
        var go = Dlg(name, c);
        Label("LB", go.transform, text);
        Button(btn, go.transform, common, "hide", btn == "OK" ? 0 : -100, -150);
        return go;
    }

    static void BuildHowTo(GameObject go)
    {
        var h = go.AddComponent<HowToDialog>();
        var t = go.transform;
        var objs = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            // Eight inactive pages at y 60, each showing sprite "howto" plus its index.
            objs[i] = Obj("Page" + i, t, 0, 60, false);
            Sprite("SP", objs[i].transform, "howto" + i);
        }
        // pages 5 to 7 animate a finger tapping the hint / retry button
        var p5 = objs[5].transform;
        var pieces5 = Obj("Pieces", p5).transform;
        var hints = new Transform[4];
        // The four hint sprites start hidden, at x -90, -30, 30 and 90.
        for (int i = 0; i < 4; i++) hints[i] = Sprite("Hint" + i, pieces5, "howto_hint", -90 + 60 * i, 0, false).transform;
        Add<HowTo5>(p5.gameObject, "hints", hints, "finger", Sprite("Finger", p5, "tuto_finger", 100, -100).transform,
            "btn", Sprite("Btn", p5, "pazzle_hint", 150, -150).transform, "pieces", pieces5);
        var p6 = objs[6].transform;
        var pieces6 = Obj("Pieces", p6).transform;
        Add<HowTo6>(p6.gameObject, "piece", new[] { Sprite("Piece0", pieces6, "howto_piece", -60).transform,
                Sprite("Piece1", pieces6, "howto_piece", 0, 60).transform, Sprite("Piece2", pieces6, "howto_piece", 60).transform },
            "finger", Sprite("Finger", p6, "tuto_finger", 100, -100).transform, "btn", Sprite("Btn", p6, "pazzle_retry", 150, -150).transform,
            "pieces", pieces6, "alph", Sprite("Alpha", p6, "howto_board"));
        var p7 = objs[7].transform;
        var f7 = Sprite("Finger", p7, "tuto_finger", 100, -100);
        Add<HowTo7>(p7.gameObject, "finger", f7.transform, "btn", Sprite("Btn", p7, "pazzle_setting", 150, -150).transform, "fingerSP", f7);

        var menu = Obj("Menu", t);
        // A 4 by 2 grid: x = -150 + 100*(i%4) and y = 100 - 100*(i/4), so i=5 sits at (-50, 0).
        // Every button calls SelectShow.
        for (int i = 0; i < 8; i++) Button(i.ToString(), menu.transform, h, "SelectShow", -150 + 100 * (i % 4), 100 - 100 * (i / 4));
        var bottom = Obj("Bottom", t, 0, -250);
        // Each courseNHowTo lists page indices into objs; page 7 appears in all five lists.
        Set(h, "objs", objs, "lb", Label("LB", t, "", 0, -150), "menu", menu, "bottom", bottom,
            "nextBtn", Button("Next", bottom.transform, h, "Next", 0, 0, false).gameObject,
            "closeBtn", Button("Close", bottom.transform, h, "Hide").gameObject,
            "course1HowTo", new[] { 0, 5, 6, 7 }, "course2HowTo", new[] { 1, 2, 3, 7 }, "course3HowTo", new[] { 4, 7 },
            "course4HowTo", new[] { 7 }, "course5HowTo", new[] { 7 });
    }
}
