// Builders of parts of the "Game" scene: the puzzle, the stage page, the course buttons, the make-over page and the garden places,
// the challenge, story and box pages. GameScene calls them, then Finish. Paths other helpers use
// (P = "UI Root/Home/Pages", F = "UI Root/Home/Objs/Fields", U = "UI Root/Pazzle UI"):
//   course buttons F/0/Course1, F/0/Course2, F/0/1/Course3 (each with ClearMark, inactive until the course is cleared)
//   stage page P/Stage (Stage): level pages P/Stage/Levels/0, /1, /2 with buttons Easy1..3, Normal1..3, Hard1..3,
//     locks P/Stage/Levels/1/LockNormal, P/Stage/Levels/2/LockHard; P/Stage/LvPrev, LvNext, Back
//   puzzle World/Pazzle (Pazzle), World/Pazzle/Root (pazzleRoot: Back, Pattern, Select/0..5 tray slots tagged SELECT);
//     U (PazzleUI): U/Stage/StageLB, U/Stage/Btns/Hint (HintCount, HintBalloon), Reset, Retry, Back, Debug (DebugClear);
//     U/Clear (clear screen: Coin, Btns/NextStage, Btns/Retry, Btns/Back), U/Bonus/Challenge, U/Bonus/Leave, U/CourseClear, U/NotTap, U/CutIn,
//     U/Stage/Talk (PazzleTalk)
//   make-over P/MakeOver (MakeOver): Close, HelpBtn, Menu/Put (おく), Menu/Move (いどう), Menu/Copy (ふやす), Menu/Clean (しまう),
//     Clean/CleanAll; P/MakeOver/Put (Put) serves both the Put and the Copy menu, since MakeOver only keeps Put.selectItemBtns
//     up to date: item buttons P/MakeOver/Put/Select/Plant/0/Item1, Plant/1/Item2, Sweets/0/Item3 ... Character/1/Item8
//     (tabs Select/PlantTab, SweetsTab, OrnamentTab, CharacterTab; pages Select/PagePrev, PageNext); pick P/Pick
//   places (PlaceObject, its button is the place name + "Btn", unique since the tutorial tells buttons by name): F/0/Place0, Place1, Rock0; F/0/1/Place3, Place4, PlaceObjBig (the big rock);
//     F/0/2/Place6, Place7, Rock1 (field "1" and "2" move out of "0" as barricades go)
//   challenge P/Challenge (Quest): Quest1..Quest5, Back; story P/Story (Story): PazzleTab, ItemTab, PazzleSv/PazzleStory1..2/Watch,
//     ItemSv/ItemStory1..2/Watch, StoryView/View/Next, Back, DebugSP (OnDebugAnLock); box P/Box (Box): Select01, Select10, Close, Box, Box10/0..9
//   badges (made in Finish): UI Root/Home/Menu/Challenge/Badge (Quest), UI Root/Home/Menu/Story/Badge (Story)
using System;
using System.Collections.Generic;
using UnityEngine;
using static SceneKit;

public static class Areas
{
    static Pazzle pazzle;
    static Stage stage;
    static MakeOver makeOver;
    static Quest quest;
    static Story story;
    static GameObject[] clearMarks = new GameObject[3];
    static readonly List<PlaceObject> places = new List<PlaceObject>();
    static readonly List<int> placeDatas = new List<int>();

    /// <summary>The Pazzle object is made by the first builder that needs it, so its Start (which loads the saved progress)
    /// runs before the Starts of the pages that read it (Story). The pages are built active, so that their Awakes and Starts
    /// follow creation order too; HomeManager hides them after the first frame. The box page, which HomeManager leaves as it
    /// is, is built inactive.</summary>
    static Pazzle Pz()
    {
        if (pazzle == null) pazzle = Obj("Pazzle").AddComponent<Pazzle>();
        return pazzle;
    }

    static UIButton Btn(string name, Transform parent, MonoBehaviour target, string method, float x = 0, float y = 0, string text = null, bool active = true)
    {
        var b = Button(name, parent, target, method, x, y, active);
        if (text != null) Label("LB", b.transform, text);
        return b;
    }

    static UIButton BackBtn(Transform parent)
    {
        return Btn("Back", parent, Find("UI Root/Home").GetComponent<HomeManager>(), "OnBackHome", -300, 560, "BACK");
    }

    static T Comp<T>(GameObject go, string method, UIButton btn, params object[] pairs) where T : MonoBehaviour
    {
        var c = Add<T>(go, pairs);
        btn.onClick.Add(new EventDelegate(c, method));
        return c;
    }

    static SPArray Course(bool all)
    {
        var sp = new SPArray { anlockLv = new[] { true, all, all }, stage = new StageProgress[3] };
        for (int lv = 0; lv < 3; lv++)
        {
            var p = new StageProgress { clearStage = new bool[3], anlockStage = new bool[3] };
            // as SPArray.AnLockLevel does: the first three stages of an open level
            if (lv == 0 || all) { p.anlock(); p.anlock(); p.anlock(); }
            sp.stage[lv] = p;
        }
        return sp;
    }

    // ---------------- puzzle ----------------

    public static Pazzle BuildPazzle(Transform uiRoot, Transform world)
    {
        var pz = Pz();
        pz.transform.SetParent(world, false);
        var root = Obj("Root", pz.transform, active: false);
        var back = Obj("Back", root.transform).AddComponent<SpriteRenderer>();
        back.transform.localPosition = new Vector3(0, 0, 20);
        var pattern = Obj("Pattern", root.transform).AddComponent<SpriteRenderer>();
        pattern.transform.localPosition = new Vector3(0, 0, 19);
        // tray slots (StageScenes.cs: layer PIECE_LAYER, Z between -3 and 0): a row of three at y -3.5, three more below it
        var select = Obj("Select", root.transform).transform;
        for (int i = 0; i < 6; i++)
        {
            var slot = Obj(i.ToString(), select);
            slot.transform.localPosition = new Vector3((i % 3 - 1) * 1.6f, -3.5f - (i / 3) * 1.2f, -1);
            slot.tag = "SELECT";
            slot.layer = StageScenes.PIECE_LAYER;
            slot.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.2f);
        }

        var ui = Obj("Pazzle UI", uiRoot);
        var pu = ui.AddComponent<PazzleUI>();
        var stageUI = Obj("Stage", ui.transform, active: false);
        var stageLB = Label("StageLB", stageUI.transform, "", 0, 560);
        var stageBtns = Obj("Btns", stageUI.transform, 0, -560);
        var hint = Btn("Hint", stageBtns.transform, pz, "OnPazzleHint", -240);
        var hintCount = Label("HintCount", hint.transform, "0", 40, 40);
        var balloon = Sprite("HintBalloon", hint.transform, "pazzle_hint_free", 0, 80, false);
        Btn("Reset", stageBtns.transform, pz, "OnResetPiece", -80, 0, "リセット");
        Btn("Retry", stageBtns.transform, pz, "OnRetryStage", 80, 0, "リトライ");
        Btn("Back", stageBtns.transform, pz, "OnBackStage", 240, 0, "もどる");
        Btn("Debug", stageBtns.transform, pz, "DebugClear", 240, 120, "デバッグ");

        var background = Sprite("Background", ui.transform, "common_black", active: false);
        var clear = Obj("Clear", ui.transform, active: false);
        Label("Title", clear.transform, "CLEAR!", 0, 300);
        var coin = Obj("Coin", clear.transform, 0, 100, false);
        var coinLB = Label("CoinLB", coin.transform, "+0");
        var clearBtns = Obj("Btns", clear.transform, 0, -300);
        var next = Btn("NextStage", clearBtns.transform, pz, "OnNext", 125, 0, "つぎへ");
        Btn("Retry", clearBtns.transform, pz, "OnRetryStage", 0, -120, "リトライ");
        var backBtn = Btn("Back", clearBtns.transform, pz, "OnBackStage", -125, 0, "もどる");

        var bonus = Obj("Bonus", ui.transform, active: false);
        Label("LB", bonus.transform, "クリアボーナスチャンス！", 0, 200);
        Btn("Challenge", bonus.transform, pz, "OnClearBonus", 0, -100, "チャレンジ");
        Btn("Leave", bonus.transform, pu, "HideClearBonusUI", 0, -250, "やめる");

        var courseClear = Obj("CourseClear", ui.transform, active: false);
        var complete = Label("Complete", courseClear.transform, "COMPLETE", 0, 200);
        complete.transform.setScaleXY(0f);   // the start state StageClear animates from (and OnDisable restores)
        Add<StageClear>(courseClear, "clear", complete.transform, "stage", Sprite("CourseSP", courseClear.transform, "top_stage1"),
            "back", Sprite("CourseBack", courseClear.transform, "common_black"), "particle", Particle("Fireworks", courseClear.transform));

        var notTap = Sprite("NotTap", ui.transform, "", active: false);
        Set(pu, "stageUI", stageUI, "bonusUI", bonus, "courseClearUI", courseClear, "clearUI", clear, "background", background.gameObject,
            "stageBtns", stageBtns, "clearCoin", coin, "clearBtns", clearBtns.gameObject, "notTap", notTap.gameObject,
            "hintBtn", hint, "hintCountLB", hintCount, "clearCoinLB", coinLB, "stageLB", stageLB, "nextBtn", next.gameObject,
            "hintBalloon", balloon.gameObject, "backBtn", backBtn.transform, "clearParticle", Particle("ClearParticle", ui.transform, false).gameObject);

        var cutInGo = Obj("CutIn", ui.transform, active: false);
        var frame = Sprite("Frame", cutInGo.transform, "pazzle_cutin", 855);
        var cutIn = Add<PazzleCutIn>(cutInGo, "cutIn", frame.transform, "cutInFrame", frame,
            "stageColors", new[] { new Color(0.3f, 0.8f, 0.4f), new Color(0.3f, 0.6f, 1f), new Color(1f, 0.4f, 0.4f) },
            "stageLvText", new[] { "EASY", "NORMAL", "HARD" },
            "stageIcon", Sprite("StageIcon", frame.transform, "top_stage1", -200), "stageLvLB", Label("StageLvLB", frame.transform, "", 0, 40),
            "stageNumLB", Label("StageNumLB", frame.transform, "", 0, -40));

        var talk = Obj("Talk", stageUI.transform, -200, 350);
        var talkBalloon = Sprite("Balloon", talk.transform, "pazzle_balloon", 0, 0, false);
        var gust = Add<PazzleTalk>(talk, "balloon", talkBalloon.gameObject, "talkLB", Label("TalkLB", talkBalloon.transform));

        Set(pz, "pazzleRoot", root, "patterns", new[] { new Sprite("pattern0"), new Sprite("pattern1") }, "back", back, "backPattern", pattern,
            "cutIn", cutIn, "gust", gust, "selectTrans", select, "pieceLayerMask", (LayerMask)(1 << StageScenes.PIECE_LAYER));
        pz.pazzleUI = pu;
        pz.spArray = new[] { Course(false), Course(false), Course(false) };
        pz.testSpArray = Course(true);
        pz.testSpArray2 = Course(true);
        pz.selectLastLv = new int[3];
        // OnSelectCourse sets up the stage page only when the course changes, so no course is chosen at first; nothing reads
        // spArray[selectCourse] before a course button is tapped.
        pz.selectCourse = -1;
        // sceneLoaded also fires for the Game scene itself (build index 0), which must not be taken for a stage
        pz.playStage = -1;
        // the movie offered after "next" on normal and hard stages (PrevMovie / NextMovie dialogs)
        pz.nextAdsFlag = true;
        return pz;
    }

    // ---------------- stage page ----------------

    public static GameObject BuildStagePage(Transform parent)
    {
        var page = Obj("Stage", parent);
        var st = stage = page.AddComponent<Stage>();
        var levels = Obj("Levels", page.transform);
        var scroll = levels.AddComponent<UIScrollView>();
        var panel = levels.AddComponent<UIPanel>();
        var center = levels.AddComponent<UICenterOnChild>();
        string[] names = { "Easy", "Normal", "Hard" };
        var btns = new StageButton[3][];
        var lvs = new GameObject[3];
        var counts = new UILabel[3];
        var locks = new GameObject[3];
        for (int lv = 0; lv < 3; lv++)
        {
            var lvPage = lvs[lv] = Obj(lv.ToString(), levels.transform, lv * 700);
            Label("LevelName", lvPage.transform, names[lv].ToUpper(), 0, 300);
            counts[lv] = Label("ClearCount", lvPage.transform, "0 / 3", 0, 240);
            btns[lv] = new StageButton[3];
            for (int i = 0; i < 3; i++)
            {
                var b = Btn(names[lv] + (i + 1), lvPage.transform, null, null, (i - 1) * 200, 0);
                // StageButton.level has a private enum type: set by its member's name
                btns[lv][i] = Comp<StageButton>(b.gameObject, "OnPush", b, "stageNum", i, "btn", b, "level", names[lv].ToLower(),
                    "numLB", Label("Num", b.transform, (i + 1).ToString()), "clearSP", Sprite("ClearSP", b.transform, "course_clear", 0, 60, false).gameObject);
            }
            // easy is never locked; its lock is a hidden placeholder on its page, so the pages stay children 0, 1, 2 of Levels
            if (lv == 0) locks[0] = Obj("Lock0", lvPage.transform, active: false);
            else locks[lv] = Btn("Lock" + names[lv], lvPage.transform, Pz(), "ConfirmAnLock" + names[lv] + "Lv", 0, 0, "LOCK").gameObject;
        }
        Set(st, "stageLB", Label("StageLB", page.transform, "", 0, 560), "levelLB", Label("LevelLB", page.transform, "レベル", 0, 480),
            "clearLB", Label("ClearLB", page.transform, "クリア", 200, 480), "lvClearCountLB", counts,
            "prevBtn", Btn("LvPrev", page.transform, st, "OnPrevLv", -300, 0, "<"), "nextBtn", Btn("LvNext", page.transform, st, "OnNextLv", 300, 0, ">"),
            "lvs", lvs, "locks", locks, "easy", btns[0], "normal", btns[1], "hard", btns[2], "center", center, "scroll", scroll, "panel", panel);
        BackBtn(page.transform);
        return page;
    }

    // ---------------- course buttons ----------------

    public static UIButton BuildCourseButton(Transform field, int courseID, bool rockFlag, float x, float y)
    {
        var b = Btn("Course" + (courseID + 1), field, null, null, x, y, "コース" + (courseID + 1));
        b.GetComponent<UISprite>().spriteName = "top_stage" + (courseID + 1);
        Comp<SelectCourseButton>(b.gameObject, "OnPush", b, "courseID", courseID, "rockFlag", rockFlag);
        clearMarks[courseID] = Sprite("ClearMark", b.transform, "top_clear", 0, 60, false).gameObject;
        return b;
    }

    // ---------------- make-over ----------------

    static readonly string[] typeNames = { "Plant", "Sweets", "Ornament", "Character" };
    const int ITEMS = 8;

    public static GameObject BuildMakeOverPage(Transform parent)
    {
        Pz();
        var page = Obj("MakeOver", parent);
        var mo = makeOver = page.AddComponent<MakeOver>();
        var t = page.transform;
        var menu = Obj("Menu", t, 0, -560);
        Btn("Put", menu.transform, mo, "OnPut", -240, 0, "おく");
        Btn("Move", menu.transform, mo, "OnMove", -80, 0, "いどう");
        Btn("Copy", menu.transform, mo, "OnCopy", 80, 0, "ふやす");
        Btn("Clean", menu.transform, mo, "OnClean", 240, 0, "しまう");
        Btn("Close", t, mo, "OnClose", 300, 560, "×");
        var helpBtn = Btn("HelpBtn", t, mo, "ShowHelp", -300, 560);
        var help = Obj("Help", t, 0, 300, false);
        var header = Obj("Header", t, 0, 480, false);

        var move = Obj("Move", t, active: false);
        var clean = Obj("Clean", t, active: false);
        Btn("CleanAll", clean.transform, mo, "OnCleanALL", 0, -560, "全てしまう");

        // the item list: one SelectItemButton per item id, on two pages of the tab of the item's type
        var putGo = Obj("Put", t, 0, -400, false);
        var put = putGo.AddComponent<Put>();
        var sel = Obj("Select", putGo.transform).transform;
        var btns = new SelectItemButton[ITEMS + 1];
        var tabs = new UIButton[4];
        var views = new GameObject[4];
        var centers = new UICenterOnChild[4];
        string[] tabMethods = { "OnPlantTab", "OnSweetsTab", "OnOrnamentTab", "OnCharacterTab" };
        for (int tab = 0; tab < 4; tab++)
        {
            tabs[tab] = Btn(typeNames[tab] + "Tab", sel, put, tabMethods[tab], -240 + 160 * tab, 200);
            tabs[tab].isEnabled = tab != 0;
            views[tab] = Obj(typeNames[tab], sel, active: tab == 0);
            views[tab].AddComponent<UIScrollView>();
            views[tab].AddComponent<UIPanel>();
            centers[tab] = views[tab].AddComponent<UICenterOnChild>();
            for (int pg = 0; pg < 2; pg++)
            {
                int id = tab * 2 + pg + 1;
                var b = Btn("Item" + id, Obj(pg.ToString(), views[tab].transform, pg * 600).transform, null, null);
                b.GetComponent<UISprite>().spriteName = "top_" + (tab == 3 ? "chara" : typeNames[tab].ToLower()) + (pg + 1);
                b.isEnabled = false;
                btns[id] = Comp<SelectItemButton>(b.gameObject, "OnPush", b, "itemID", id, "selectBtn", b, "countLB", Label("Count", b.transform, "0", 50, -50));
            }
        }
        var selected = Obj("Selected", putGo.transform, active: false);
        var prev = Btn("PagePrev", sel, put, "OnPrev", -300, 0, "<");
        prev.isEnabled = false;
        Set(put, "selectItemBtns", btns, "selectView", sel.gameObject, "selectedView", selected,
            "selectedItemSP", Sprite("ItemSP", selected.transform), "selectedCountLB", Label("CountLB", selected.transform, "0", 60, -60),
            "prevBtn", prev, "nextBtn", Btn("PageNext", sel, put, "OnNext", 300, 0, ">"),
            "tabBtns", tabs, "tabViews", views, "tabCenters", centers,
            "pageLB", Label("PageLB", sel, "1", -20, -150), "maxPageLB", Label("MaxPageLB", sel, "/2", 20, -150),
            "completeLB", Label("CompleteLB", sel, "", 0, 280));

        var pickGo = Obj("Pick", parent);   // beside the pages: a rock is broken from home too
        var pick = Add<Rock>(pickGo, "pickTrans", Sprite("PickSP", pickGo.transform, "top_pick", active: false).transform);

        var itemStatus = new ItemState[ITEMS + 1];
        var test = new ItemState[ITEMS + 1];
        for (int i = 0; i <= ITEMS; i++) { itemStatus[i] = new ItemState(); test[i] = new ItemState { owned = i == 0 ? 0 : 1 }; }
        Set(mo, "put", put, "pick", pick, "itemTypeCount", new int[4], "itemStatus", itemStatus, "itemStatusTest", test,
            "menuBtnsTrans", menu.transform, "menuBtns", menu,
            // indexed by MakeOver.MakeMenu: None, Move, Clean, Put, Copy; the copy menu shows the put view's item list
            "menuObjs", new[] { Obj("None", t, active: false), move, clean, putGo, putGo },
            "help", help, "helpLB", Label("HelpLB", help.transform), "helpBtnLB", Label("LB", helpBtn.transform, "HELP"),
            "header", header, "headerLB", Label("HeaderLB", header.transform));
        return page;
    }

    /// <summary>Three places on a garden field; the last of each field is a rock (field 1's is the big one).</summary>
    public static void AddPlaces(Transform field, int fieldID)
    {
        for (int i = 0; i < 3; i++)
        {
            int id = places.Count;
            bool rock = i == 2;
            string name = !rock ? "Place" + id : fieldID == 1 ? "PlaceObjBig" : "Rock" + (fieldID / 2);
            var go = Obj(name, field, -200 + 200 * i, -150);
            var btn = Button(name + "Btn", go.transform, null, null);
            btn.normalSprite = "top_set";
            btn.isEnabled = false;
            var po = Comp<PlaceObject>(go, "OnPush", btn, "fieldID", fieldID, "placeID", id, "placeBtn", btn,
                "placeItemSP", Sprite("Item", btn.transform));
            places.Add(po);
            placeDatas.Add(rock ? -1 : 0);
        }
    }

    // ---------------- challenge ----------------

    public static GameObject BuildChallengePage(Transform parent)
    {
        Pz();
        var page = Obj("Challenge", parent);
        var q = quest = page.AddComponent<Quest>();
        // type, count, reward type (0 coins, else hints), reward
        var list = new[] { Q(QuestType.PazzleClear, 1, 0, 100), Q(QuestType.Hint, 1, 1, 1), Q(QuestType.Movie, 1, 0, 100),
            Q(QuestType.Item, 2, 0, 200), Q(QuestType.Coin, 300, 1, 2) };
        string[] texts = { "パズルを1回クリア", "ヒントを1回使う", "動画を1回見る", "アイテムを2種類ゲット", "コインを300枚ゲット" };
        var btns = new UIButton[list.Length];
        var lbs = new UILabel[list.Length];
        for (int i = 0; i < list.Length; i++)
        {
            var row = Obj("Row" + (i + 1), page.transform, 0, 300 - 150 * i).transform;
            Label("Text", row, texts[i], -100);
            lbs[i] = Label("Count", row, "", 120);
            btns[i] = Btn("Quest" + (i + 1), row, q, "OnSelectQuest", 250, 0, "うけとる");
        }
        Set(q, "questDatas", list, "questBtns", btns, "questLBs", lbs);
        BackBtn(page.transform);
        return page;
    }

    static QuestData Q(QuestType type, int count, int itemType, int itemCount)
    {
        return new QuestData { questType = type, clearCount = count, itemType = itemType, itemCount = itemCount };
    }

    // ---------------- story ----------------

    public static GameObject BuildStoryPage(Transform parent)
    {
        Pz();
        var page = Obj("Story", parent);
        var s = story = page.AddComponent<Story>();
        var t = page.transform;
        var pTab = Btn("PazzleTab", t, s, "OnPazzle", -150, 400, "パズル");
        var iTab = Btn("ItemTab", t, s, "OnItem", 150, 400, "アイテム");
        var pSv = Obj("PazzleSv", t);
        var iSv = Obj("ItemSv", t, active: false);
        var pList = new PazzleStoryList[2];
        for (int i = 0; i < 2; i++)
        {
            var e = Obj("PazzleStory" + (i + 1), pSv.transform, 0, 200 - 200 * i);
            Label("Title", e.transform, string.Format("コース{0}を1回クリア", i + 1), -100);
            var w = Btn("Watch", e.transform, null, null, 250, 0, "みる");
            w.isEnabled = false;
            pList[i] = Comp<PazzleStoryList>(e, "confirmStory", w, "storyID", i, "courseID", i, "clearCount", 1, "watchBtn", w,
                "label", Sprite("Clear", e.transform, "story_clear", 150, 0, false).gameObject,
                "newMark", Sprite("New", e.transform, "story_new", -300, 0, false).gameObject);
        }
        int[][] ids = { new[] { 1, 2 }, new[] { 3 } };
        int[][] nums = { new[] { 1, 1 }, new[] { 2 } };
        var iList = new ItemStoryList[2];
        for (int i = 0; i < 2; i++)
        {
            var e = Obj("ItemStory" + (i + 1), iSv.transform, 0, 200 - 200 * i);
            var grid = Obj("Grid", e.transform, -150);
            var sps = new UISprite[2];
            var lbs = new UILabel[2];
            var checks = new GameObject[ids[i].Length];
            for (int k = 0; k < 2; k++)
            {
                sps[k] = Sprite("Item" + (k + 1), grid.transform, "", k * 100);
                lbs[k] = Label("Num", sps[k].transform, "", 30, -30);
                if (k < checks.Length) checks[k] = Sprite("Check", sps[k].transform, "story_check", 0, 0, false).gameObject;
            }
            var w = Btn("Watch", e.transform, null, null, 250, 0, "みる");
            w.isEnabled = false;
            iList[i] = Comp<ItemStoryList>(e, "confirmStory", w, "storyQuestID", i, "grid", grid.AddComponent<UIGrid>(),
                "itemIDs", ids[i], "itemCounts", nums[i], "checks", checks,
                "itemSPs", sps, "numLBs", lbs, "watchBtn", w,
                "label", Sprite("Clear", e.transform, "story_clear", 150, 0, false).gameObject,
                "newMark", Sprite("New", e.transform, "story_new", -300, 0, false).gameObject);
        }
        var debugSP = Sprite("DebugSP", t, "switch_off", 300, -560);
        debugSP.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(s, "OnDebugAnLock"));
        Set(s, "pazzleTab", pTab, "itemTab", iTab, "tabLB", Label("TabLB", t, "", 0, 480), "pazzleSv", pSv, "itemSv", iSv,
            "pazzleStoryList", pList, "itemStoryList", iList,
            "pazzleBadge", Sprite("Badge", pTab.transform, "common_badge", 60, 30, false).gameObject,
            "itemBadge", Sprite("Badge", iTab.transform, "common_badge", 60, 30, false).gameObject,
            "debugSP", debugSP);
        BackBtn(t);

        var sv = Obj("StoryView", t);
        var view = Obj("View", sv.transform, active: false);
        var vsv = sv.AddComponent<StoryView>();
        Set(vsv, "view", view, "titleLB", Label("TitleLB", view.transform, "", 0, 500),
            "characterLSP", Sprite("CharaL", view.transform, "", -200, 0), "characterRSP", Sprite("CharaR", view.transform, "", 200, 0),
            "serifLB", Label("SerifLB", view.transform, "", 0, -350));
        Btn("Next", view.transform, vsv, "OnNext", 250, -500, "▼");
        return page;
    }

    // ---------------- box ----------------

    public static GameObject BuildBoxPage(Transform parent)
    {
        Pz();
        var page = Obj("Box", parent, active: false);
        var box = page.AddComponent<Box>();
        var t = page.transform;
        var one = BoxButton("Box", t, 0, 100);
        var box10 = Obj("Box10", t, active: false);
        var ten = new BoxBtn[10];
        for (int i = 0; i < 10; i++) ten[i] = BoxButton(i.ToString(), box10.transform, -240 + 120 * (i % 5), 200 - 200 * (i / 5));
        var s01 = Btn("Select01", t, box, "OnSelect1Box", -150, -350);
        var s10 = Btn("Select10", t, box, "OnSelect10Box", 150, -350, "10 BOX");
        Set(box, "boxBtn", one, "boxBtns", ten, "box10", box10, "select01", s01, "select01BtnObj", s01.gameObject,
            "select10", s10, "select10BtnObj", s10.gameObject, "closeBtn", Btn("Close", t, box, "OnClose", 300, 560, "×"),
            "label", Label("LB", s01.transform), "curtain", Sprite("Curtain", t, "box_curtain").transform);
        return page;
    }

    static BoxBtn BoxButton(string name, Transform parent, float x, float y)
    {
        var go = Obj(name, parent, x, y);
        var sp = Sprite("BoxSP", go.transform, "box_close");
        return Add<BoxBtn>(go, "boxSP", sp, "closeSpriteName", "box_close", "openSpriteName", "box_open",
            "itemSP", Sprite("ItemSP", go.transform, "", 0, 60, false));
    }

    // ---------------- after all is built ----------------

    public static void Finish()
    {
        Host.Set(Pz(), "courseClearMarks", clearMarks);
        Pz().stageSelect = stage;
        Set(makeOver, "places", places.ToArray(), "placeDatas", placeDatas.ToArray());

        Set(quest, "homeBadge", Badge("UI Root/Home/Menu/Challenge"));
        Set(story, "homeBadge", Badge("UI Root/Home/Menu/Story"));
        // the next Boot builds the scene again
        pazzle = null; clearMarks = new GameObject[3];
        places.Clear(); placeDatas.Clear();
    }

    static GameObject Badge(string path)
    {
        return Sprite("Badge", Find(path).transform, "common_badge", 40, 40, false).gameObject;
    }
}
