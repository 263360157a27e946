// The puzzle as a player plays it: choosing a stage, moving, turning and flipping pieces, colours, hints,
// clearing, unlocking levels and the clear bonus. Stage layouts and their solving moves: example/StageScenes.cs.
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// Plays puzzle stages with touch, drag and release at world coordinates and checks the look output
/// and the private game fields. The stage helpers build on one another (FirstStage, then
/// SecondStage, then NormalStage or ReachBonus), so every test starts from a fresh boot at a known
/// stage and coin count.
/// </summary>
public class PuzzleTests : TestKit
{
    // tray slots 0 and 1 (world); frame cells sit on whole coordinates
    const string S0 = "-1.6 -3.5", S1 = "0 -3.5";

    // ---- jobs ----

    [Fact]
    public void ChoosingTheFirstStage_ShowsTheHowToPages_ThenTheCutIn_AndPlayStartsAfterIt()
    {
        Boot();
        Run("tap Title", "tap Course1", "tap Easy1");
        // The first stage of a course shows three how-to pages before Close.
        Assert.Contains("HowTo/LB: \"パネル内に全てのピースを", Look("Dialog"));
        Run("tap Next");
        Assert.Contains("HowTo/LB: \"ヒントボタンを", Look("Dialog"));
        Run("tap Next");
        Assert.Contains("HowTo/LB: \"やり直しボタンを", Look("Dialog"));
        Run("tap Next");
        Assert.Contains("HowTo/Bottom/Close: [button]", Look("Dialog"));
        Run("tap Close");
        var cutIn = Look("CutIn");
        Assert.Contains("StageLvLB: \"EASY\"", cutIn);
        Assert.Contains("StageNumLB: \"1\"", cutIn);
        // Play stays off while the cut-in runs.
        Assert.False(Pazzle.Instance.playFlag);
        Move(S0, "0 0");   // during the cut-in nothing moves
        Assert.Equal("", PieceLines("Moved"));
        // Two seconds end the cut-in and turn play on.
        Run("wait 2");
        Assert.True(Pazzle.Instance.playFlag);
        Assert.Equal("no such object\n", Look("CutIn"));
        // The first hint of a stage is labelled free.
        Assert.Contains("HintCount: \"FREE\"", Look("Btns/Hint"));
        Move(S0, "0 0");
        Assert.Equal("Moved/0: PIECE at 0 0\n", PieceLines("Moved"));
    }

    [Fact]
    public void Pieces_GoOntoTheFrame_BackIntoTheTray_ReorderThere_AndReset()
    {
        FirstStage();
        Move(S0, "0 0");
        Assert.Equal("Moved/0: PIECE at 0 0\n", PieceLines("Moved"));
        Assert.Equal("Pieces/1: PIECE at -1.6 -3.5\n", PieceLines("Pieces"));   // the rest of the tray moves up
        // Dropping a framed piece on tray slot 1 puts it back behind piece 1, which has moved up
        // to slot 0.
        Move("0 0", S1);
        Assert.Equal("Pieces/1: PIECE at -1.6 -3.5\nPieces/0: PIECE at 0 -3.5\n", PieceLines("Pieces"));
        // Pieces in the tray are drawn at 0.4 scale.
        Assert.Equal(0.4f, Piece(0).transform.localScale.x, 3);
        // Dropping slot 1 onto slot 0 swaps the two tray pieces.
        Move(S1, S0);
        Assert.Equal("Pieces/0: PIECE at -1.6 -3.5\nPieces/1: PIECE at 0 -3.5\n", PieceLines("Pieces"));
        Move(S1, "0 1");
        // Reset empties the frame and brings back the tray's first order, 0 then 1.
        Run("tap Reset");
        Assert.Equal("", PieceLines("Moved"));
        Assert.Equal("Pieces/0: PIECE at -1.6 -3.5\nPieces/1: PIECE at 0 -3.5\n", PieceLines("Pieces"));
    }

    [Fact]
    public void Colours_TheRightMixOnTheStarClears()
    {
        NormalStage();   // layout D: star wants VIOLET at (1, 0)
        var pallet = Pallet();
        Move(S0, "0 0");   // RED alone over the star: no colour yet
        Assert.Equal(0, Field<int>(pallet, "colorNum"));
        Move(S0, "1 0");   // BLUE over it too
        Assert.Equal((int)AppValue.Color.VIOLET, Field<int>(pallet, "colorNum"));
        // The pallet's sprite takes the VIOLET colour value from AppValue.
        Assert.Equal(AppValue.Instance.VIOLET, Field<SpriteRenderer>(pallet, "pallet").color);
        // The last tray piece fills the board, and with the right colour the stage clears.
        Move(S0, "0 0");
        AssertCleared();
    }

    [Fact]
    public void Hints_TheFreeOneFirst_ThenAMovie()
    {
        FirstStage();
        var frame = Frame();
        // The second of waiting lets the hint appear before it is counted.
        Run("tap Btns/Hint", "wait 1");
        // hintNum counts the hints shown, and the first one switches on hints[0].
        Assert.Equal(1, Field<int>(frame, "hintNum"));
        Assert.True(Field<Transform[]>(frame, "hints")[0].gameObject.activeSelf);
        // With the free hint used and no hint items, the next hint is offered for a movie.
        Assert.Contains("HintCount: \"MOVIE\"", Look("Btns/Hint"));
        Run("tap Btns/Hint");
        Assert.Contains("Hint/LB: \"動画を見てヒントを使いますか？\"", Look("Dialog"));
        // Yes plays the movie and reveals the second hint, and the dialog closes.
        Run("tap Hint/Yes", "wait 1");
        Assert.Equal(2, Field<int>(frame, "hintNum"));
        Assert.True(Field<Transform[]>(frame, "hints")[1].gameObject.activeSelf);
        Assert.Equal("", Look("Dialog"));
    }

    [Fact]
    public void NextOnANormalStage_OffersAMovieThatPaysCoins_ThenGoesOn()
    {
        NormalStage();
        SolveD();
        LeaveBonus();
        Host.Set(Pazzle.Instance, "nextStageAds", 1);   // the next "next" is the one that offers the movie
        int coins = AppManager.Instance.Coins;
        // The PrevMovie dialog shows first. After a second the movie has paid 100 coins and the
        // NextMovie dialog offers to go on.
        Assert.Contains("PrevMovie/LB", Run("tap Clear/Btns/NextStage", "look Dialog"));
        Run("wait 1");
        Assert.Contains("NextMovie/OK: [button]", Look("Dialog"));
        Assert.Equal(coins + 100, AppManager.Instance.Coins);
        Run("tap NextMovie/OK", "wait 2");
        // OK continues to the next stage of the level, normal 2.
        Assert.Contains("StageLB: \"コース 1 NORMAL  2\"", Look("Stage/StageLB"));
    }

    [Fact]
    public void ClearingAStage_PaysItsCoins_AndTheProgressIsKeptAfterARestart()
    {
        SecondStage();
        // An empty Dialog reply means no dialog is open.
        Assert.Equal("", Look("Dialog"));   // no how-to once the course has a clear
        int coins = AppManager.Instance.Coins;
        SolveB();
        // Easy 2 pays 10 coins, shown on the clear screen and added to AppManager.
        Assert.Contains("Clear/Coin/CoinLB: \"+10\"", Look("Pazzle UI"));
        Assert.Equal(coins + 10, AppManager.Instance.Coins);
        Run("tap Btns/Back");
        AssertTwoEasyCleared(Look("Levels/0"));
        // Progress and coins are saved. The saved array for course 0 records 2 clears.
        Restart();
        Run("tap Title", "tap Course1");
        AssertTwoEasyCleared(Look("Levels/0"));
        Assert.Equal(coins + 10, AppManager.Instance.Coins);
        Assert.Equal(2, SaveData.GetClass<SPArray>("PLAYER_STAGEPROGRESS0").clearCount);
    }

    [Fact]
    public void UnlockingALevelForCoins_TakesThem_AndIsKeptAfterARestart()
    {
        SecondStage();
        // SecondStage leaves 1010 coins, enough for the 500-coin unlock, so Yes is enabled.
        Run("tap Stage/Btns/Back", "tap LvNext", "tap LockNormal");
        var dialog = Look("Dialog");
        Assert.Contains("AnLockLv/LB: \"500コインを消費して", dialog);
        Assert.Contains("AnLockLv/Yes: [button]", dialog);
        int coins = AppManager.Instance.Coins;
        Run("tap AnLockLv/Yes");
        // The unlock takes exactly 500 coins, and the open level is kept after a restart.
        Assert.Equal(coins - 500, AppManager.Instance.Coins);
        AssertNormalOpen(Look("Levels/1"));
        Restart();
        Run("tap Title", "tap Course1");
        AssertNormalOpen(Look("Levels/1"));
        Assert.Equal(coins - 500, AppManager.Instance.Coins);
    }

    [Fact]
    public void ClearBonus_AWonChallengePaysTheClearCoinsAgain()
    {
        ReachBonus();
        int coins = AppManager.Instance.Coins;
        UnityEngine.Random.InitState(1);   // the draw wins
        Run("tap Bonus/Challenge");
        Assert.Contains("BonusDouble/LB: \"コイン2倍！\"", Look("Dialog"));
        // A won draw adds 30 coins at once and shows the doubling dialog. OK then leads to the
        // clear screen.
        Assert.Equal(coins + 30, AppManager.Instance.Coins);
        Run("tap BonusDouble/OK");
        Assert.Contains("Clear/Btns/NextStage: [button]", Look("Pazzle UI"));
    }

    // ---- rules, branches and error paths ----

    [Fact]
    public void HowTo_ComesOnEachCoursesFirstStage_WithThatCoursesPages()
    {
        FirstStage();
        // Backs out to the course list and opens course 2's first stage.
        Run("tap Stage/Btns/Back", "tap Stage/Back", "tap Course2", "tap Easy1");
        // That course shows its own first how-to page, and play waits for it.
        Assert.Contains("HowTo/LB: \"ピースをタップしたあと、リングを\\nつかむと回転できます。\"", Look("Dialog"));
        Assert.False(Pazzle.Instance.playFlag);
    }

    [Fact]
    public void APieceDroppedOffTheCells_GoesBackWhereItCameFrom()
    {
        FirstStage();
        Move(S0, "1 0");   // its second block would be on (2, 0)
        Assert.Equal("", PieceLines("Moved"));
        // The rejected piece is back in its tray slot, at tray scale, with the tray order
        // unchanged.
        Assert.Equal("Pieces/0: PIECE at -1.6 -3.5\nPieces/1: PIECE at 0 -3.5\n", PieceLines("Pieces"));
        Assert.Equal(0.4f, Piece(0).transform.localScale.x, 3);
        Move(S0, "0 0");
        Move("0 0", "1 1");   // from the frame: back to (0, 0)
        // A framed piece dropped off the cells goes back to its frame cell, not to the tray.
        Assert.Equal("Moved/0: PIECE at 0 0\n", PieceLines("Moved"));
    }

    [Fact]
    public void TheRing_TurnsAPieceInQuarterTurns_AndResetUndoesTurns()
    {
        SecondStage();   // layout B
        Move(S0, "-1 1");
        Move(S0, "0 0");
        Run("touch 0 0", "release");   // a tap selects the domino: its ring, no flip handles
        var domino = Piece(1);
        Assert.True(Field<GameObject>(domino, "ring").activeSelf);
        Assert.True(Field<GameObject>(domino, "circumference").activeSelf);
        Assert.False(Field<GameObject>(domino, "reverse").activeSelf);
        Run("touch 1 1", "drag -1.2 0.9", "release");   // about +98 degrees
        // DeltaAngle compares angles modulo 360, so a 98-degree drag that snaps to a quarter turn
        // reads as 90.
        Assert.Equal(0f, Mathf.DeltaAngle(domino.transform.eulerAngles.z, 90), 3);
        Assert.True(Pazzle.Instance.playFlag);   // (0,0) (-1,0): on the cells, (1,0) still empty
        Run("touch 4 2", "release");   // elsewhere: the ring goes
        Assert.False(Field<GameObject>(domino, "ring").activeSelf);
        Run("touch 0 0", "release", "touch 1 1", "drag -1.2 0.9", "release");   // turned again and still selected
        Run("tap Reset", "touch 4 2", "drag 4 3", "release");   // a drag on nothing after the reset turns nothing
        // Reset undid the earlier turns, and the drag on empty ground after it turned nothing.
        Assert.Equal(0f, Mathf.DeltaAngle(domino.transform.eulerAngles.z, 0), 3);
        Move(S0, "-1 1");
        Move(S0, "0 0");
        Run("touch 0 0", "release", "touch 1 1", "drag 1.2 -0.9", "release");   // about -82 degrees
        // A turn of about -82 degrees snaps to -90, which reads as 270 here.
        Assert.Equal(0f, Mathf.DeltaAngle(domino.transform.eulerAngles.z, 270), 3);
        AssertCleared();
    }

    [Fact]
    public void AHandle_FlipsAPieceOncePerDrag_SoItFits()
    {
        SecondStage();
        SolveB();
        // Layout C is easy 3.
        Next();   // layout C
        Move(S0, "0 0");   // unflipped, (-1, 1) is off the cells
        Assert.Equal("Pieces/0: PIECE at -1.6 -3.5\n", PieceLines("Pieces"));
        // Tapping the L shape shows its flip handles and no ring, unlike the domino.
        Run("touch -1.6 -3.5", "release");
        var l = Piece(0);
        Assert.True(Field<GameObject>(l, "reverse").activeSelf);
        Assert.False(Field<GameObject>(l, "circumference").activeSelf);
        Run("touch -0.4 -3.5", "drag 0.4 -3.5", "drag -0.4 -3.5", "release");   // along the X handle and back
        // One drag along the X handle flips once even though it goes there and back: x scale is
        // negative and y is untouched.
        Assert.True(l.transform.localScale.x < 0);
        Assert.True(l.transform.localScale.y > 0);
        Move(S0, "0 0");
        AssertCleared();
    }

    [Fact]
    public void AFullBoardWithAWrongColourDoesNotClear_ThreePiecesOnAStarGoBlack()
    {
        NormalStage();
        var pallet = Pallet();
        Move(S0, "0 0");   // RED
        // Red and yellow over the star mix to orange, which is not the violet this layout wants.
        Move(S1, "1 0");   // YELLOW over the star: ORANGE
        Assert.Equal((int)AppValue.Color.ORANGE, Field<int>(pallet, "colorNum"));
        Move(S0, "0 0");   // BLUE: the board is full
        // An empty tray means the board is full.
        Assert.Equal("", PieceLines("Pieces"));
        // A full board with the wrong colour keeps play going and shows a hint in the talk line
        // instead of clearing.
        Assert.True(Pazzle.Instance.playFlag);
        Assert.DoesNotContain("CLEAR!", Look("Pazzle UI"));
        Assert.Contains("TalkLB: \"★マークの色がちがうみたい", Look("Talk"));
        Run("tap Reset");
        // Reset clears the pallet colour back to Color.clear.
        Assert.Equal(Color.clear, Field<SpriteRenderer>(pallet, "pallet").color);
        Move(S0, "0 0");
        Move(S0, "1 0");
        Move(S0, "1 0");   // RED, BLUE and YELLOW over the star
        // Three colours on one star give black, not a mix, and play goes on.
        Assert.Equal(Color.black, Field<SpriteRenderer>(pallet, "pallet").color);
        Assert.True(Pazzle.Instance.playFlag);
    }

    [Fact]
    public void Hints_ItemsAreSpentAfterTheFreeOne_AndNothingOnceAllAreShown()
    {
        SecondStage();   // 1010 coins reach the "300 coins" challenge: 2 hints
        Run("tap Stage/Btns/Back", "tap Stage/Back", "tap Menu/Challenge", "tap Quest5", "tap Quest/OK");
        Assert.Equal(2, AppManager.Instance.Hints);
        Run("tap Challenge/Back", "tap Course1", "tap Easy2", "wait 2");
        var frame = Frame();
        // The first tap uses the free hint, so the two hint items stay.
        Run("tap Btns/Hint", "wait 1");
        Assert.Equal(2, AppManager.Instance.Hints);
        Assert.Contains("HintCount: \"2\"", Look("Btns/Hint"));
        // The second tap spends one item and shows the second hint.
        Run("tap Btns/Hint", "wait 1");
        Assert.Equal(1, AppManager.Instance.Hints);
        Assert.Equal(2, Field<int>(frame, "hintNum"));
        Run("tap Btns/Hint", "wait 1");   // both hints of layout B are shown
        Assert.Equal(1, AppManager.Instance.Hints);
    }

    [Fact]
    public void Hints_WithNoItemsAndNoMovie_TheButtonIsOff()
    {
        FirstStage();
        // Turning off both movie providers leaves no way to get a hint once the free one is used.
        Advertisement.Enabled = false;
        AdfurikunMovieRewardUtility.Enabled = false;
        Run("tap Btns/Hint", "wait 1");
        // With no items and no movie the button is disabled, its count reads "0", and a further
        // tap is refused.
        Assert.Contains("Btns/Hint: [button, disabled]", Look("Btns/Hint"));
        Assert.Contains("HintCount: \"0\"", Look("Btns/Hint"));
        Assert.Equal("refused\n", Run("tap Btns/Hint"));
    }

    [Fact]
    public void ClearingTheLastEasyStage_OpensNormal_AndPaysTheCoinsItShows()
    {
        SecondStage();
        SolveB();
        Next();
        int coins = AppManager.Instance.Coins;
        SolveC();
        // Leaves any bonus screen so the clear screen's label can be read.
        LeaveBonus();
        Assert.Contains("Clear/Btns/NextStage: [button]", Look("Pazzle UI"));
        string shown = Look("Clear/Coin/CoinLB");
        Run("tap Btns/Back");
        // Clearing easy 3, the last easy stage, opens normal 1 without coins.
        AssertNormalOpen(Look("Levels/1"));
        // The "+10" shown matches what was actually added.
        Assert.Contains("\"+10\"", shown);
        Assert.Equal(coins + 10, AppManager.Instance.Coins);
    }

    [Fact]
    public void Locks_TooFewCoinsLeaveYesOff_ALockedCourseIsComingSoon()
    {
        FirstStage();   // no coins yet
        Run("tap Stage/Btns/Back", "tap LvNext", "tap LockNormal");
        Assert.Contains("AnLockLv/Yes: [button, disabled]", Look("Dialog"));
        // With no coins the unlock is refused. No closes the dialog and Normal1 stays locked.
        Assert.Equal("refused\n", Run("tap AnLockLv/Yes"));
        Run("tap AnLockLv/No");
        Assert.Equal("", Look("Dialog"));
        Assert.Contains("Normal1: [button, disabled]", Look("Levels/1"));
        Run("tap Stage/Back", "tap Course3");
        // A locked course opens only the COMING SOON dialog.
        Assert.Contains("ComingSoon/LB: \"COMING SOON\"", Look("Dialog"));
    }

    [Fact]
    public void ClearBonus_ALostChallengeSaysTryAgain_AndPaysNothing()
    {
        ReachBonus();
        int coins = AppManager.Instance.Coins;
        UnityEngine.Random.InitState(4);   // the draw loses
        Run("tap Bonus/Challenge");
        Assert.Contains("BonusRetry/LB: \"もう一度チャレンジ！\"", Look("Dialog"));
        // A lost draw shows the retry dialog and adds nothing.
        Assert.Equal(coins, AppManager.Instance.Coins);
    }

    [Fact]
    public void ClearBonus_LeavingGoesToTheClearScreen()
    {
        ReachBonus();
        int coins = AppManager.Instance.Coins;
        Run("tap Leave");
        var ui = Look("Pazzle UI");
        Assert.DoesNotContain("Bonus/", ui);
        Assert.Contains("Clear/Btns/NextStage: [button]", ui);
        // Leaving the bonus pays nothing and shows the clear screen with its next button.
        Assert.Equal(coins, AppManager.Instance.Coins);
    }

    [Fact]
    public void RetryAfterAClear_PlaysTheStageAgainAfterTheCutIn()
    {
        SecondStage();
        SolveB();
        // Retry starts the cut-in again, so play is off until it ends.
        Run("tap Btns/Retry");
        Assert.False(Pazzle.Instance.playFlag);
        Run("wait 2");
        Assert.True(Pazzle.Instance.playFlag);
        Assert.Contains("StageLB: \"コース 1 EASY  2\"", Look("Pazzle UI"));
        // The stage comes back with both pieces in their first tray slots.
        Assert.Equal("Pieces/0: PIECE at -1.6 -3.5\nPieces/1: PIECE at 0 -3.5\n", PieceLines("Pieces"));
    }

    [Fact]
    public void RetryDuringPlay_NothingMovesDuringTheCutIn()
    {
        FirstStage();
        // Retry during play starts the cut-in, which blocks moves.
        Run("tap Stage/Btns/Retry");
        Move(S0, "0 0");
        Assert.Equal("", PieceLines("Moved"));
    }

    [Fact]
    public void ClearingEveryStage_ShowsTheCourseClearScreen_AndMarksTheCourse()
    {
        SecondStage();
        // The layouts repeat A, B, C, D over the course's nine stages, so these solves cover easy
        // 2 to hard 2 and the last stage, hard 3, is layout A again.
        SolveB(); Next();
        SolveC(); Next();
        SolveD(); Next();
        SolveA(); Next();
        SolveB(); Next();
        SolveC(); Next();
        SolveD(); Next();
        int coins = AppManager.Instance.Coins;
        // Hard 3 is solved by hand, without SolveA's wait, so the course-clear timeline can be
        // checked step by step.
        Move(S0, "0 0"); Move(S0, "0 1");
        Assert.Equal("UI Root/Pazzle UI/CourseClear/CourseBack: sprite common_black\n", Run("wait 0.5", "look CourseClear"));   // the back fades in first
        Run("wait 1.5");
        Assert.Contains("CourseClear/Complete: \"COMPLETE\"", Look("Pazzle UI"));
        // Clearing the whole course pays 50 coins, and the coin label shows the new total.
        Assert.Equal(coins + 50, AppManager.Instance.Coins);
        Assert.Contains("CoinFrame/CoinLB: \"" + (coins + 50) + "\"", Look("CoinLB"));
        // Two more seconds bring in the clear screen's buttons.
        Run("wait 2");
        var ui = Look("Pazzle UI");
        Assert.Contains("Clear/Btns/Back: [button]", ui);
        Assert.DoesNotContain("Btns/Next", ui);   // no level after hard
        Run("tap Btns/Back", "tap Stage/Back");
        // The course gets its clear mark, and the mark is saved across a restart.
        Assert.Contains("Course1/ClearMark: sprite top_clear", Look("Course1"));
        Restart();
        Assert.Contains("Course1/ClearMark: sprite top_clear", Look("Course1"));
    }

    // ---- moves ----

    void Move(string from, string to) { Run("touch " + from, "drag " + to, "release"); }

    /// <summary>
    /// Reads Pazzle's frame field, which holds the pallets and the hint state.
    /// </summary>
    static PazzleFrame Frame() { return Field<PazzleFrame>(Pazzle.Instance, "frame"); }

    /// <summary>
    /// Only the first pallet is read; the colour tests use layout D, whose star is that pallet.
    /// </summary>
    static PazzlePallet Pallet() { return Field<PazzlePallet[]>(Frame(), "pallets")[0]; }

    /// <summary>
    /// Indexes Pazzle's pieces array, not a tray slot, so the index stays the same after pieces
    /// move.
    /// </summary>
    static PazzlePiece Piece(int i) { return Field<PazzlePiece[]>(Pazzle.Instance, "pieces")[i]; }

    /// <summary>The pieces' own lines of `look NAME`, without their blocks.</summary>
    string PieceLines(string name) { return string.Concat(Regex.Matches(Look(name), @".*: PIECE at .*\n")); }

    // the solving moves of the four layouts (StageScenes.cs), up to the clear screen
    void SolveA() { Move(S0, "0 0"); Move(S0, "0 1"); Run("wait 2"); }
    /// <summary>
    /// Places both pieces, taps the domino to select it, and drags its ring from (1, 1) to (1, -1)
    /// to turn it a quarter. The wait lets the clear screen come in.
    /// </summary>
    void SolveB() { Move(S0, "-1 1"); Move(S0, "0 0"); Run("touch 0 0", "release"); Move("1 1", "1 -1"); Run("wait 2"); }
    /// <summary>
    /// Taps the L shape to bring up its handles, flips it with one drag along the X handle, and
    /// then places it.
    /// </summary>
    void SolveC() { Run("touch -1.6 -3.5", "release"); Move("-0.4 -3.5", "0.4 -3.5"); Move(S0, "0 0"); Run("wait 2"); }
    /// <summary>
    /// Red, then blue over the star at (1, 0) for violet, then the last piece at (0, 0).
    /// </summary>
    void SolveD() { Move(S0, "0 0"); Move(S0, "1 0"); Move(S0, "0 0"); Run("wait 2"); }

    /// <summary>A fresh game through the title, the puzzle tutorial (Course1, Easy1) and the how-to pages: course 1 easy 1 (A) in play.</summary>
    void FirstStage()
    {
        Boot();
        Run("tap Title");
        PlayFirstStage();
    }

    /// <summary>FirstStage cleared, through the first-clear tutorial and its "next": easy 2 (B) in play, 1010 coins.</summary>
    void SecondStage()
    {
        FirstStage();
        SolveA();
        // The two Next taps finish the first-clear tutorial: 1000 gift coins + 10 clear coins =
        // 1010. Then the next stage loads.
        Run("tap Tutorial/Common/Next", "tap Tutorial/Common/Next", "tap Clear/Btns/NextStage", "wait 2");
    }

    /// <summary>SecondStage, then normal opened for coins: normal 1 (D) in play.</summary>
    void NormalStage()
    {
        SecondStage();
        // The unlock takes 500 of the 1010 coins, leaving 510 when normal 1 starts.
        Run("tap Stage/Btns/Back", "tap LvNext", "tap LockNormal", "tap AnLockLv/Yes", "tap Normal1", "wait 2");
    }

    void AssertCleared()
    {
        // The wait lets the clear or bonus screen come in; a bonus screen has to be left before
        // the CLEAR title shows.
        Run("wait 2");
        LeaveBonus();
        Assert.Contains("Clear/Title: \"CLEAR!\"", Look("Pazzle UI"));
    }

    /// <summary>
    /// Does nothing when no bonus screen is up.
    /// </summary>
    void LeaveBonus() { if (Look("Bonus/Leave") != "no such object\n") Run("tap Bonus/Leave"); }

    /// <summary>From a clear screen to the next stage in play, past the bonus screen and the movie offered on "next".</summary>
    void Next()
    {
        LeaveBonus();
        Run("tap Clear/Btns/NextStage", "wait 2");
        // The movie is only sometimes offered on next; when it is, OK and a wait go on to the
        // stage.
        if (Look("NextMovie/OK") != "no such object\n") Run("tap NextMovie/OK", "wait 2");
    }

    /// <summary>The clear bonus screen after the third or fourth clear (a draw at start): clears easy 1 and 2, then normal
    /// 1 and 2 (opened for coins), stages that are not the last of their level.</summary>
    void ReachBonus()
    {
        SecondStage();
        SolveB();
        // Easy 1 and 2 make two clears, and no bonus screen comes before the third, so Btns/Back
        // is free to use here.
        Run("tap Btns/Back", "tap LvNext", "tap LockNormal", "tap AnLockLv/Yes", "tap Normal1", "wait 2");
        SolveD();
        // Normal 1 is the third clear. If the bonus waits for the fourth, normal 2 (layout A) is
        // played as well.
        if (Look("Bonus/Challenge") == "no such object\n") { Next(); SolveA(); }
        Assert.Contains("Bonus/Challenge: [button]", Look("Bonus"));
    }

    static void AssertTwoEasyCleared(string page)
    {
        // "2 / 3" counts the clears among the level's three stages.
        Assert.Contains("ClearCount: \"2 / 3\"", page);
        Assert.Contains("Easy1/ClearSP: sprite course_clear", page);
        Assert.Contains("Easy2/ClearSP: sprite course_clear", page);
        Assert.DoesNotContain("Easy3/ClearSP", page);
    }

    static void AssertNormalOpen(string page)
    {
        // Normal1 is an enabled button with the normal sprite, and its lock is gone.
        Assert.Contains("Normal1: [button] sprite course_normal", page);
        Assert.DoesNotContain("LockNormal", page);
    }
}
