// The garden (boxes, make-over, rocks), stories and challenges, played through the
// example's Game scene with typed commands.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// Drives the game with text commands through Run ("tap Path", "wait n"). Its output holds
/// "refused" when a tap is not taken. Look returns a text dump of the objects under a path, and the
/// tests match lines in it such as "Name: [button, disabled]", "sprite x", quoted label text or "no
/// such object". Home(n) starts at home with n coins: one 200-coin box from 1000 leaves 800.
/// RestartHome checks what survives a restart. Field&lt;T&gt; reads private game state.
/// Random.InitState fixes which items the boxes draw, so the expected sprites hold only for the
/// seeds given.
/// </summary>
public class GardenTests : TestKit
{
    // ---------------- setup ----------------

    /// <summary>Opens n single boxes and goes home. Seed 1 draws items 2, 1, 4, 7, 6, 4, 3, 8, 1, 6; seed 18 items 1, 2, 3 in some order.</summary>
    void OpenBoxes(int n, int seed = 1)
    {
        // The item ids in the summary, and every sprite the tests expect after this helper, hold
        // only for these seeds.
        UnityEngine.Random.InitState(seed);
        Run("tap BoxOpen");
        // The wait lets each box finish opening, because Box/Close and Select01 are refused or
        // disabled while a box opens.
        for (int i = 0; i < n; i++) Run("tap Select01", "wait 1");
        // The first close goes back from the opened box to the choice, and the second closes the
        // box page.
        Run("tap Box/Close", "tap Box/Close");
    }

    /// <summary>Plays course 1 easy 1 (two dominoes) through its how-to pages and the first-clear tutorial, then goes home.</summary>
    void ClearFirstStage()
    {
        PlayFirstStage();
        SolveFirstStage();
        // Each button here is on screen only after the tap before it, so these steps must stay in
        // this order.
        Run("tap Next", "tap Next", "tap Clear/Btns/NextStage", "wait 2", "tap Stage/Btns/Back", "tap Stage/Back");
    }

    /// <summary>Closes the make-over page with edits made (from the top menu) and answers the save dialog.</summary>
    void LeaveGarden(bool save) { Run("tap MakeOver/Close", save ? "tap Save/Yes" : "tap Save/No"); }

    /// <summary>Whether the home menu (which must be on screen) shows the badge on that button.</summary>
    bool HomeBadge(string button)
    {
        var menu = Look("UI Root/Home/Menu");
        // A missing menu fails here, instead of reading as "no badge".
        Assert.DoesNotContain("no such object", menu);
        return menu.Contains("Menu/" + button + "/Badge");
    }
    int Coins { get { return AppManager.Instance.Coins; } }
    /// <summary>
    /// Regex.Escape makes the "/" and "." in object paths match as plain text, and the count is of
    /// matches that do not overlap. For example, part "a/b" in "a/b a/b" gives 2.
    /// </summary>
    static int Count(string text, string part) { return Regex.Matches(text, Regex.Escape(part)).Count; }
    /// <summary>
    /// The array is indexed by item id, as Items[2] and the loop from id 1 show, and owned is how
    /// many of that item the player holds.
    /// </summary>
    ItemState[] Items { get { return Field<ItemState[]>(MakeOver.Instance, "itemStatus"); } }

    // ---------------- boxes ----------------

    [Fact]
    public void OneBoxTakesItsPriceAndGivesAnItem()
    {
        Home(1000);
        UnityEngine.Random.InitState(1);
        Run("tap BoxOpen", "tap Select01", "wait 1");
        // One box costs 200: 1000 − 200 = 800.
        Assert.Equal(800, Coins);
        var box = Look("Pages/Box");
        // With seed 1 the first draw is item 2, whose sprite is top_plant2.
        Assert.Contains("Box/ItemSP: sprite top_plant2", box);
        Assert.Contains("Select01/LB: \"もう1回      200\"", box);

        Run("tap Box/Close", "tap Box/Close", "tap Build", "tap Menu/Put");
        var list = Look("Put/Select");
        Assert.Contains("Item2: [button] sprite top_plant2", list);
        Assert.Contains("Item2/Count: \"1\"", list);
        // One kind of item out of the two in this collection is now owned.
        Assert.Contains("CompleteLB: \"コレクション 1/2\"", list);
        // With no edits made, the second close leaves make-over without a save dialog, so Story is
        // on screen next.
        Run("tap MakeOver/Close", "tap MakeOver/Close", "tap Story", "tap ItemTab");
        var story = Look("ItemStory1");
        // Only owned items are checked in the item story's grid.
        Assert.Contains("Grid/Item2/Check", story);
        Assert.DoesNotContain("Grid/Item1/Check", story);
    }

    [Fact]
    public void TenBoxesGiveTenItemsEachShown()
    {
        Home(3000);
        Run("tap BoxOpen", "tap Select10", "wait 2");
        // Ten boxes cost 2000, the same as ten single boxes at 200: 3000 − 2000 = 1000.
        Assert.Equal(1000, Coins);
        var boxes = Look("Box10");
        Assert.Equal(10, Count(boxes, "sprite box_open"));
        Assert.Equal(10, Items.Sum(s => s.owned));
        // For each item, the number of box slots that show its sprite must equal its owned count.
        // The trailing "\n" stops a sprite name that is the prefix of another from being counted
        // twice.
        for (int id = 1; id < Items.Length; id++)
            Assert.Equal(Items[id].owned, Count(boxes, "ItemSP: sprite " + AppValue.Instance.GetItemSpriteName(id) + "\n"));
    }

    [Fact]
    public void BoxPageClosesBackToTheChoiceThenHomeAndReopensWithThePriceChecked()
    {
        Home(300);
        Run("tap BoxOpen", "tap Select01");
        Assert.Contains("refused", Run("tap Box/Close"));     // not while the box opens
        // The box was paid when it was chosen: 300 − 200 = 100.
        Assert.Equal(100, Coins);
        Assert.Contains("Select01: [button, disabled]", Look("Pages/Box"));

        Run("tap Box/Close");
        var choice = Look("Pages/Box");
        // Back at the choice, the single box shows its plain price again.
        Assert.Contains("Select01/LB: \"1 BOX        200\"", choice);
        Assert.Contains("Select10: [button, disabled]", choice);   // 100 coins: not ten boxes
        Assert.DoesNotContain("Box10", choice);
        Run("tap Box/Close");
        Assert.Contains("no such object", Look("Pages/Box"));
        Run("tap BoxOpen");
        // On reopening, the price is checked against the coins again: 100 < 200 leaves Select01
        // disabled.
        Assert.Contains("Select01: [button, disabled]", Look("Pages/Box"));
        Assert.Contains("refused", Run("tap Select01"));
        Assert.Equal(100, Coins);
    }

    // ---------------- make-over ----------------

    [Fact]
    public void PutAnItemLowersItsCountAndSavingKeepsIt()
    {
        Home(1000);
        OpenBoxes(2);
        Run("tap Build", "tap Menu/Put", "tap Item1");
        // With seed 1, two boxes give items 2 and 1, so one item 1 is left to put.
        Assert.Contains("CountLB: \"1\"", Look("Put/Selected"));
        Run("tap Place0/Place0Btn");
        Assert.Contains("CountLB: \"0\"", Look("Put/Selected"));
        Assert.Contains("Place0/Place0Btn/Item: sprite top_plant1", Look("Fields/0/Place0"));
        // Each close goes back one level: from the selected item to the item list, then from Put
        // to the make-over menu. LeaveGarden's close then leaves make-over and brings up the save
        // dialog.
        Run("tap MakeOver/Close", "tap MakeOver/Close");
        LeaveGarden(save: true);

        // The placement and the lowered count are checked again after a restart to prove the save
        // was stored.
        RestartHome();
        Assert.Contains("Place0/Place0Btn/Item: sprite top_plant1", Look("Fields/0/Place0"));
        Run("tap Build", "tap Menu/Put");
        Assert.Contains("Item1/Count: \"0\"", Look("Item1"));
    }

    [Fact]
    public void LeavingWithoutSavingUndoesTheEdits()
    {
        Home(1000);
        OpenBoxes(2);
        Run("tap Build", "tap Menu/Put", "tap Item1", "tap Place0/Place0Btn", "tap MakeOver/Close", "tap MakeOver/Close");
        LeaveGarden(save: false);
        Assert.DoesNotContain("Place0/Place0Btn/Item", Look("Fields/0/Place0"));
        Run("tap Build", "tap Menu/Move");   // nothing left there to move
        // In Move, an empty place can't be picked.
        Assert.Contains("Place0/Place0Btn: [button, disabled]", Look("Fields/0/Place0"));
        // Move has no selected-item level, so one close is enough to get back to the menu.
        Run("tap MakeOver/Close", "tap Menu/Put");
        // Not saving also gives back the item that was put, so its count is 1 again.
        Assert.Contains("Item1/Count: \"1\"", Look("Item1"));

        RestartHome();
        Assert.DoesNotContain("Place0/Place0Btn/Item", Look("Fields/0/Place0"));
    }

    [Fact]
    public void MoveAnItemToAFreePlaceThenSwapTwo()
    {
        Home(1000);
        OpenBoxes(2);
        // In Move, the first tap picks the item to move and the second picks where it goes.
        Run("tap Build", "tap Menu/Put", "tap Item1", "tap Place0/Place0Btn", "tap MakeOver/Close", "tap MakeOver/Close",
            "tap Menu/Move", "tap Place0/Place0Btn", "tap Place1/Place1Btn");
        var field = Look("Fields/0");
        Assert.DoesNotContain("Place0/Place0Btn/Item", field);
        Assert.Contains("Place1/Place1Btn/Item: sprite top_plant1", field);

        // Item 2 goes to the place just freed, and then moving Place0 onto the occupied Place1
        // swaps the two items.
        Run("tap MakeOver/Close", "tap Menu/Put", "tap Item2", "tap Place0/Place0Btn", "tap MakeOver/Close", "tap MakeOver/Close",
            "tap Menu/Move", "tap Place0/Place0Btn", "tap Place1/Place1Btn");
        field = Look("Fields/0");
        Assert.Contains("Place0/Place0Btn/Item: sprite top_plant1", field);
        Assert.Contains("Place1/Place1Btn/Item: sprite top_plant2", field);
        // placeDatasCopy holds an item id for each place (0 for empty, see {2, 0} below). After
        // the swap, place 0 holds item 1 and place 1 holds item 2.
        Assert.Equal(new[] { 1, 2 }, Field<int[]>(MakeOver.Instance, "placeDatasCopy").Take(2));
    }

    [Fact]
    public void PutAwayOneItemThenAllOnTheFieldShownOnly()
    {
        Home(1200);
        OpenBoxes(3);   // items 2, 1, 4
        Run("tap Build", "tap Menu/Put", "tap Item1", "tap Place0/Place0Btn", "tap MakeOver/Close", "tap Item2", "tap Place1/Place1Btn",
            "tap MakeOver/Close", "tap MakeOver/Close", "tap Menu/Clean", "tap Place0/Place0Btn");
        Assert.DoesNotContain("Place0/Place0Btn/Item", Look("Fields/0/Place0"));
        // The edits are made on copies until saved, so the count left in itemStatusCopy for item 1
        // goes back from 0 to 1.
        Assert.Equal(1, Field<ItemState[]>(MakeOver.Instance, "itemStatusCopy")[1].getRemain());
        Run("tap MakeOver/Close");
        LeaveGarden(save: true);

        // the first barricade gone, the garden shows field 1
        Run("tap Barricade0/Barricade", "tap Barricade/Yes", "wait 1");
        Run("tap Build", "tap Menu/Put", "tap SweetsTab", "tap Item4", "tap Place3/Place3Btn", "tap MakeOver/Close", "tap MakeOver/Close",
            "tap Menu/Clean", "tap CleanAll", "wait 1");
        // CleanAll cleared Place3 on field 1, which is shown, but left item 2 at Place1 on field
        // 0.
        var fields = Look("Fields");
        Assert.DoesNotContain("Place3/Place3Btn/Item", fields);
        Assert.Contains("Place1/Place1Btn/Item: sprite top_plant2", fields);
    }

    [Fact]
    public void CopyAnItemForCoins()
    {
        Home(1000);
        OpenBoxes(1);   // item 2
        Run("tap Build", "tap Menu/Copy", "tap Item2");
        var dialog = Look("Contents/Copy");
        Assert.Contains("ItemSP: sprite top_plant2", dialog);
        Assert.Contains("200コイン消費して", dialog);
        Run("tap Copy/Yes");
        // 1000 − 200 for the box − 200 for the copy = 600.
        Assert.Equal(600, Coins);
        Assert.Equal(2, Items[2].owned);
        Assert.Contains("Item2/Count: \"2\"", Look("Item2"));
        Assert.Contains("no such object", Look("Contents/Copy"));
    }

    [Fact]
    public void CopyDialogRefusesYesWithTooFewCoins()
    {
        Home(200);
        OpenBoxes(1);   // item 2, no coins left
        Run("tap Build", "tap Menu/Copy", "tap Item2");
        Assert.Contains("Copy/Yes: [button, disabled]", Look("Contents/Copy"));
        // After one box, 200 − 200 = 0 coins are left, which is too few for a 200-coin copy.
        Assert.Contains("refused", Run("tap Copy/Yes"));
        Run("tap Copy/No");
        Assert.Equal(1, Items[2].owned);
        Assert.Contains("no such object", Look("Contents/Copy"));
    }

    [Fact]
    public void PutRefusesAnItemWithNoneLeftAndTheRocks()
    {
        Home(200);
        OpenBoxes(1);   // one item 2
        Run("tap Build", "tap Menu/Put", "tap Item2", "tap Place0/Place0Btn", "tap Place1/Place1Btn");
        // The only item 2 is already placed, so the tap on Place1 puts nothing.
        Assert.DoesNotContain("Place1/Place1Btn/Item", Look("Fields/0/Place1"));
        Assert.Contains("CountLB: \"0\"", Look("Put/Selected"));
        Assert.Equal(new[] { 2, 0 }, Field<int[]>(MakeOver.Instance, "placeDatasCopy").Take(2));
        // A rock can't be opened while Put is the current menu.
        Assert.Contains("refused", Run("tap Rock0/Rock0Btn"));
        Assert.Contains("no such object", Look("Contents/Rock"));
        Run("tap MakeOver/Close", "tap MakeOver/Close", "tap Menu/Put");   // back in Put with no item selected
        Assert.Contains("refused", Run("tap Rock0/Rock0Btn"));
    }

    [Fact]
    public void HelpTextFollowsTheMenuShown()
    {
        Home(0);
        Run("tap Build");
        // A null entry stands for the top make-over menu, which is tested first without opening
        // any sub-menu.
        var menus = new[] { null, "Put", "Move", "Clean", "Copy" };
        var texts = new[] { "庭を編集できます。", "庭におくアイテムを選びましょう。", "設置中のアイテムを移動させることができます。",
            "設置中のアイテムをしまうことができます。", "複製したいアイテムを選択しましょう。" };
        for (int i = 0; i < menus.Length; i++)
        {
            if (menus[i] != null) Run("tap Menu/" + menus[i]);
            Run("tap HelpBtn");
            Assert.Contains(texts[i], Look("MakeOver/Help"));
            Assert.Contains("HelpBtn/LB: \"CLOSE ×\"", Look("HelpBtn"));
            Run("tap HelpBtn");
            Assert.Contains("no such object", Look("MakeOver/Help"));
            // With no item selected, one close is enough to get back to the top menu.
            if (menus[i] != null) Run("tap MakeOver/Close");
        }
        // a menu opened while the help shows hides it
        Run("tap HelpBtn", "tap Menu/Put");
        Assert.Contains("no such object", Look("MakeOver/Help"));
    }

    // ---------------- rocks ----------------

    [Fact]
    public void BreakARockForCoinsThePickPlaysAndThePlaceStaysFree()
    {
        Home(1000);
        Run("tap Rock0/Rock0Btn");
        var dialog = Look("Contents/Rock");
        Assert.Contains("Coin: [button]", dialog);
        Assert.Contains("\"100コインでこわす\"", dialog);

        var pick = Field<Transform>(Field<Rock>(MakeOver.Instance, "pick"), "pickTrans").gameObject;
        bool shown = false;
        // The pick is shown only while the tween runs, so the spy samples it on every tween
        // update. The finally removes the spy so that it can't outlive this test if Run throws.
        Action spy = () => shown |= pick.activeInHierarchy;
        Host.OnTweenUpdate += spy;
        try { Run("tap Rock/Coin"); } finally { Host.OnTweenUpdate -= spy; }
        Assert.True(shown, "the pick is not seen where the rock is broken");
        Assert.False(pick.activeInHierarchy);
        // Breaking the rock with coins costs 100: 1000 − 100 = 900.
        Assert.Equal(900, Coins);
        Assert.Contains("Rock0/Rock0Btn: [button, disabled]", Look("Fields/0/Rock0"));
        Assert.DoesNotContain("top_rock", Look("Fields/0/Rock0"));

        RestartHome();
        // Place index 2 holds this rock: -1 while it stands (see the failed-movie test), and 0
        // once it is broken and free.
        Assert.Equal(0, Field<int[]>(MakeOver.Instance, "placeDatas")[2]);
        Assert.DoesNotContain("top_rock", Look("Fields/0/Rock0"));
        Assert.Contains("refused", Run("tap Rock0/Rock0Btn"));
    }

    [Fact]
    public void BreakARockForAMovie()
    {
        Home(0);
        Run("tap Build", "tap Rock0/Rock0Btn", "tap Rock/Movie");
        Assert.DoesNotContain("top_rock", Look("Fields/0/Rock0"));
        Assert.Equal(0, Field<int[]>(MakeOver.Instance, "placeDatas")[2]);
        // A movie breaks the rock without touching the coins, even at 0.
        Assert.Equal(0, Coins);
    }

    [Fact]
    public void RockDialogTurnsOffWhatCannotBePaid()
    {
        Home(99);
        // Both movie providers are turned off, so no movie can be offered.
        AdfurikunMovieRewardUtility.Enabled = false;
        Advertisement.Enabled = false;
        Run("tap Rock0/Rock0Btn");
        var dialog = Look("Contents/Rock");
        // 99 is below the 100-coin price.
        Assert.Contains("Coin: [button, disabled]", dialog);
        Assert.Contains("Movie: [button, disabled]", dialog);
        Assert.Contains("refused", Run("tap Rock/Coin"));
        Assert.Contains("refused", Run("tap Rock/Movie"));
        Run("tap Rock/Close");
        Assert.Contains("top_rock", Look("Fields/0/Rock0"));
        Assert.Equal(99, Coins);
    }

    [Fact]
    public void AFailedMovieLeavesTheRock()
    {
        Home(0);
        // The first failure goes through the first movie provider. Turning that provider off makes
        // the second try use Unity Ads.
        AdfurikunMovieRewardUtility.FailNext = true;
        Run("tap Rock0/Rock0Btn", "tap Rock/Movie", "wait 1");
        Assert.Contains("top_rock", Look("Fields/0/Rock0"));
        // the same through Unity Ads
        AdfurikunMovieRewardUtility.Enabled = false;
        Advertisement.FailNext = true;
        Run("tap Rock0/Rock0Btn", "tap Rock/Movie", "wait 1");
        Assert.Contains("top_rock", Look("Fields/0/Rock0"));
        Assert.Equal(-1, Field<int[]>(MakeOver.Instance, "placeDatas")[2]);
        Run("tap Rock0/Rock0Btn");
        // A failed movie does not lock the Movie button for the next try.
        Assert.Contains("Movie: [button]", Look("Contents/Rock"));
    }

    // ---------------- stories ----------------

    [Fact]
    public void ACourseClearOpensItsStoryWhichIsReadLineByLineOnce()
    {
        Home(0);
        ClearFirstStage();
        Assert.True(HomeBadge("Story"));
        // The unread state is stored, so it survives a restart.
        RestartHome();   // still unread
        Assert.True(HomeBadge("Story"));

        Run("tap Story");
        var page = Look("Pages/Story");
        Assert.Contains("PazzleTab/Badge", page);
        Assert.Contains("PazzleStory1/New", page);
        Assert.Contains("PazzleStory1/Watch: [button]", page);
        Assert.Contains("PazzleStory2/Watch: [button, disabled]", page);
        Run("tap PazzleStory1/Watch");
        var view = Look("StoryView");
        Assert.Contains("TitleLB: \"はじめてのパズル\"", view);
        Assert.Contains("SerifLB: \"クマくん、パズルが解けたよ！\"", view);
        Run("tap View/Next");
        Assert.Contains("SerifLB: \"すごいね、ハナちゃん。お庭の花もよろこんでるよ。\"", Look("StoryView"));
        Run("tap View/Next");
        Assert.Contains("SerifLB: \"つぎのパズルもがんばろうっと。\"", Look("StoryView"));
        Run("tap View/Next");
        // The puzzle story has three lines, so the third Next closes the view.
        Assert.DoesNotContain("View", Look("StoryView"));
        page = Look("Pages/Story");
        Assert.DoesNotContain("Badge", page);
        Assert.DoesNotContain("PazzleStory1/New", page);
        Run("tap Story/Back");
        Assert.False(HomeBadge("Story"));

        RestartHome();
        Assert.False(HomeBadge("Story"));
        Run("tap Story");
        Assert.DoesNotContain("PazzleStory1/New", Look("Pages/Story"));
    }

    [Fact]
    public void AnItemStoryOpensOnlyWhenAllItsItemsAreOwned()
    {
        Home(1000);
        OpenBoxes(3, seed: 18);   // items 1, 2 and one item 3 (of the two the second story wants)
        Assert.True(HomeBadge("Story"));
        Run("tap Story");
        Assert.Contains("ItemTab/Badge", Look("ItemTab"));
        Run("tap ItemTab");
        var list = Look("ItemSv");
        Assert.Contains("ItemStory1/Watch: [button]", list);
        Assert.Contains("ItemStory1/New", list);
        Assert.Contains("ItemStory2/Watch: [button, disabled]", list);
        Assert.Contains("ItemStory1/Grid/Item2/Check", list);
        Assert.DoesNotContain("ItemStory2/Grid/Item1/Check", list);
        // Only one item 3 is owned, so the second item story stays closed.
        Assert.Equal(1, Items[3].owned);

        Run("tap ItemStory1/Watch");
        Assert.Contains("TitleLB: \"小さな花だん\"", Look("StoryView"));
        // This story has two lines, so two Nexts close it.
        Run("tap View/Next", "tap View/Next");
        Assert.DoesNotContain("View", Look("StoryView"));
        Assert.DoesNotContain("Badge", Look("Pages/Story"));
        Run("tap Story/Back");
        Assert.False(HomeBadge("Story"));
    }

    [Fact]
    public void TheHomeStoryBadgeStaysWhileEitherListHasAnUnreadStory()
    {
        Home(1000);
        OpenBoxes(2);
        // Items 2 and 1 open the first item story, and the stage clear opens the first puzzle
        // story, so both tabs start with an unread story.
        ClearFirstStage();
        Run("tap Story", "tap PazzleStory1/Watch", "tap View/Next", "tap View/Next", "tap View/Next");
        var page = Look("Pages/Story");
        Assert.DoesNotContain("PazzleTab/Badge", page);
        Assert.Contains("ItemTab/Badge", page);
        Run("tap Story/Back");
        Assert.True(HomeBadge("Story"));
        Run("tap Story", "tap ItemTab", "tap ItemStory1/Watch", "tap View/Next", "tap View/Next", "tap Story/Back");
        Assert.False(HomeBadge("Story"));
    }

    // ---------------- challenges ----------------

    [Fact]
    public void AReachedChallengePaysItsRewardOnce()
    {
        Home(1000);
        Assert.False(HomeBadge("Challenge"));
        OpenBoxes(2);   // two kinds of item
        Assert.True(HomeBadge("Challenge"));
        Run("tap Challenge");
        var page = Look("Pages/Challenge");
        // Seed 1 gives items 2 and 1, so both item kinds the challenge asks for are reached.
        Assert.Contains("Row4/Count: \"2/2\"", page);
        Assert.Contains("Quest4: [button]", page);
        int before = Coins;
        Run("tap Quest4");
        Assert.Contains("200コインを受け取りました！", Look("Contents/Quest"));
        Run("tap Quest/OK");
        // The reward is paid on OK: before + 200.
        Assert.Equal(before + 200, Coins);
        Assert.Contains("Quest4: [button, disabled]", Look("Quest4"));
        Assert.Contains("refused", Run("tap Quest4"));
        Run("tap Challenge/Back");
        Assert.False(HomeBadge("Challenge"));

        RestartHome();
        // The reward is paid only once, even after a restart, and it does not come back.
        Assert.Equal(before + 200, Coins);
        Assert.False(HomeBadge("Challenge"));
        Run("tap Challenge");
        Assert.Contains("Quest4: [button, disabled]", Look("Quest4"));
    }

    [Fact]
    public void AStageClearReachesTheClearAndCoinChallengesAndAHintRewardGivesHints()
    {
        Home(0);
        ClearFirstStage();
        Run("tap Challenge");
        var page = Look("Pages/Challenge");
        Assert.Contains("Row1/Count: \"1/1\"", page);
        // The game starts with 0 coins, so the 300 here comes from the clear.
        Assert.Contains("Row5/Count: \"300/300\"", page);
        Assert.Contains("Quest5: [button]", page);
        Assert.Contains("Quest2: [button, disabled]", page);
        int hints = AppManager.Instance.Hints;
        Run("tap Quest5");
        Assert.Contains("ヒントアイテム2個を", Look("Contents/Quest"));
        Run("tap Quest/OK");
        Assert.Equal(hints + 2, AppManager.Instance.Hints);
    }

    [Fact]
    public void OnlyHintsPaidForOrWatchedCountAndTheMovieCountsToo()
    {
        Home(0);
        var lbs = Field<UILabel[]>(Quest.Instance, "questLBs");
        PlayFirstStage();
        Run("tap Btns/Hint");   // the free hint
        // The free hint does not count toward the hint challenge.
        Assert.Equal("0/1", lbs[1].text);
        Run("tap Btns/Hint", "tap Hint/Yes", "wait 1");   // no hint items: a movie
        // With no hint items, Hint/Yes plays a movie. That hint counts toward lbs[1], and the
        // movie counts toward lbs[2].
        Assert.Equal("1/1", lbs[1].text);
        Assert.Equal("1/1", lbs[2].text);
    }

    [Fact]
    public void TheItemChallengeCountsKindsNotCopies()
    {
        Home(3000);
        Run("tap BoxOpen", "tap Select10", "wait 2");
        int kinds = Items.Count(s => s.owned > 0);
        // With fewer kinds than boxes some item was drawn twice, so the count below tells kinds
        // apart from copies.
        Assert.True(kinds < 10);
        Assert.Equal(kinds, Field<int[]>(Quest.Instance, "counts")[(int)QuestType.Item]);
    }
}
