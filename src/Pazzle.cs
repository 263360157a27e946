/*
 * Runs the puzzle game as a singleton: it tracks per-course stage progress, loads each stage as an
 * additive scene and turns mouse input into piece selection, moving and rotation. Start restores
 * progress from PlayerPrefs and SaveData. OnSelectStage computes a scene build index and loads it,
 * and OnSceneLoaded then calls PazzleSetting, which finds the stage objects by tag and lays the
 * pieces out in their tray slots. Update feeds PazzleDown, PazzleDrag and PazzleUp while playFlag
 * is set. Placements and rotations call ConfirmClear, which on a full solution saves progress and
 * runs the Clear coroutine for the rewards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class Pazzle : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake, so other components can use it only once this object has woken.
    /// </summary>
    public static Pazzle Instance { get; private set; }

    /// <summary>
    /// PlayerPrefs key for the number of first-time stage clears across all courses.
    /// </summary>
    private const string PLAYER_TOTALCLEARSTAGE = "PLAYER_TOTALCLEARSTAGE";
    /// <summary>
    /// Prefix for a SaveData key; the course index is appended, so course 2 is stored under
    /// PLAYER_STAGEPROGRESS2.
    /// </summary>
    private const string PLAYER_STAGEPROGRESS = "PLAYER_STAGEPROGRESS";
    /// <summary>
    /// PlayerPrefsX key for the selectLastLv array.
    /// </summary>
    private const string PLAYER_LASTSELECTLV = "PLAYER_LASTSELECTLV";

    /// <summary>
    /// When set, a course with no saved progress starts from testSpArray2 instead of its inspector
    /// value.
    /// </summary>
    [SerializeField]
    private bool anlockTest = false;
    [SerializeField]
    private bool validateFlag = false;
    private int totalClearStage = 0;

    public bool tutoFlag = false;
    /// <summary>
    /// OnNext offers the rewarded video only while this is true.
    /// </summary>
    public bool nextAdsFlag = false;

    [SerializeField]
    private GameObject pazzleRoot;
    [SerializeField]
    private GameObject[] courseClearMarks;

    [SerializeField]
    private Sprite[] patterns;
    [SerializeField]
    private SpriteRenderer back;
    [SerializeField]
    private SpriteRenderer backPattern;

    [SerializeField]public PazzleUI pazzleUI;
    [SerializeField] private PazzleCutIn cutIn;
    [SerializeField] private PazzleTalk gust;
    [SerializeField] public Stage stageSelect;
    /// <summary>
    /// Progress per course, indexed by selectCourse; Start replaces entries with saved data where
    /// it exists.
    /// </summary>
    [SerializeField] public SPArray[] spArray;
    [SerializeField] public SPArray testSpArray;
    [SerializeField] public SPArray testSpArray2;

    /// <summary>
    /// Set by ConfirmNextStage when play moves on to the following level, so OnNextStage restarts
    /// at stage 0.
    /// </summary>
    [SerializeField]
    private bool nextLvFlag = false;
    /// <summary>
    /// Last level chosen in each course; OnStageLoad persists it and OnSelectCourse restores it.
    /// </summary>
    [SerializeField]public int[] selectLastLv;
    [SerializeField]public int selectCourse = 0;
    [SerializeField]public int selectLv = 0;
    /// <summary>
    /// Level waiting to be unlocked (1 or 2), set by the Confirm methods and consumed by AnLockLv.
    /// </summary>
    [SerializeField]public int anLockLv = 0;
    /// <summary>
    /// Zero-based stage within the level; the UI shows it plus one.
    /// </summary>
    [SerializeField]public int selectStage = 0;


    /// <summary>
    /// Build index of the loaded stage scene; the scene callbacks also use it to recognise that
    /// scene.
    /// </summary>
    [SerializeField] public int playStage;


    /// <summary>
    /// Found by tag in PazzleSetting after each stage scene loads, together with the transforms
    /// below.
    /// </summary>
    private PazzleFrame frame;

    private Transform stageTrans;
    /// <summary>
    /// Parent of the pieces still in the tray; child i sits at the position of selectTrans child i.
    /// </summary>
    private Transform pieceTrans;
    /// <summary>
    /// New parent for a tray piece once it is placed on the frame.
    /// </summary>
    private Transform moveTrans;
    /// <summary>
    /// PazzleDown indexes this by the number in a PIECE collider's name, so those names must follow
    /// this order.
    /// </summary>
    private PazzlePiece[] pieces;


    /// <summary>
    /// Counts regular clears down to the bonus dialog.
    /// </summary>
    [SerializeField] private int clearBonusCount;
    /// <summary>
    /// OnClearBonusMovie reads this after the clear screen to price the bonus.
    /// </summary>
    private int clearLv;
    /// <summary>
    /// Counts Next presses down to a rewarded-video offer.
    /// </summary>
    [SerializeField] private int nextStageAds;


    public bool playFlag = false;
    public bool howToFlag = false;

    /// <summary>
    /// Set once a drag passes 0.2 world units from the press point, so small taps do not move the
    /// piece.
    /// </summary>
    [SerializeField]
    private bool moveFlag = false;
    /// <summary>
    /// True while a selected piece is held for moving; a rotation handle sets it false.
    /// </summary>
    [SerializeField]
    private bool moveOKFlag = false;
    [SerializeField]
    private bool rotateOKFlag = false;
    /// <summary>
    /// True when the held piece was picked by its own PIECE collider rather than through a tray
    /// slot.
    /// </summary>
    [SerializeField]
    private bool directFlag = false;
    /// <summary>
    /// Set by OnClearStage on a first clear of the stage and reset for every stage in
    /// PazzleSetting.
    /// </summary>
    [SerializeField]
    private bool firstClearFlag = false;

    /// <summary>
    /// Free hints left in the current stage, refilled from FREE_HINT in PazzleSetting.
    /// </summary>
    private int freeHint;
    /// <summary>
    /// Tray slot index of the piece taken from the tray.
    /// </summary>
    private int selectNum;

    private Vector3 touchPos;
    /// <summary>
    /// Press position, compared with the drag position for the 0.2 threshold.
    /// </summary>
    private Vector3 tempPos;
    private Collider2D collider2d;

    [SerializeField]
    private Transform selectTrans;
    private PazzlePiece piece;
    /// <summary>
    /// Integer form of pieceLayerMask, set in Start and used as the layer filter of the drop test
    /// in PazzleUp.
    /// </summary>
    [HideInInspector] private int pieceMaskNum = 0;

    [SerializeField]
    private LayerMask pieceLayerMask;

    private void Awake() {
        Instance = this;
        // These callbacks stay subscribed for the object's lifetime; each acts only on the scene
        // whose build index equals playStage.
        SceneManager.activeSceneChanged += OnActiveSceneChanged;
        SceneManager.sceneLoaded += OnSceneLoaded;
        SceneManager.sceneUnloaded += OnSceneUnloaded;

    }

    // Use this for initialization
    IEnumerator Start() {
        // The saved level array replaces the inspector array only when the key exists.
        totalClearStage = PlayerPrefs.GetInt(PLAYER_TOTALCLEARSTAGE, 0);

        if (PlayerPrefs.HasKey(PLAYER_LASTSELECTLV)) {
            selectLastLv = PlayerPrefsX.GetIntArray(PLAYER_LASTSELECTLV);
        }

        // Saved course data overrides the inspector data, and the clear mark follows whichever
        // data is kept.
        for(int i = 0; i < spArray.Length; i++) {
            if (SaveData.ContainsKey(PLAYER_STAGEPROGRESS + i)) {
                spArray[i] = SaveData.GetClass<SPArray>(PLAYER_STAGEPROGRESS + i);
            } else if (anlockTest) {
                spArray[i] = testSpArray2;
            }

            if(spArray[i].ConfirmCorseClear()) {
                courseClearMarks[i].SetActive(true);
            }
        }

        // Integer Random.Range excludes the upper bound, so the first bonus comes after 3 to
        // CLEAR_BONUS_COUNT - 1 clears; Clear then resets it to the full count.
        clearBonusCount = UnityEngine.Random.Range(3, AppValue.Instance.CLEAR_BONUS_COUNT);
        // The first video offer likewise comes after 3 to NEXT_MOVIEAD_COUNT - 1 counted Next
        // presses.
        nextStageAds = UnityEngine.Random.Range(3, AppValue.Instance.NEXT_MOVIEAD_COUNT);
        pieceMaskNum = (int)pieceLayerMask;
        yield return new WaitForEndOfFrame();
    }

    public bool isLvAnLock() {
        return isLvAnLock(selectLv);
    }

    /// <summary>
    /// Always reads the currently selected course.
    /// </summary>
    public bool isLvAnLock(int lv) {
        return spArray[selectCourse].isLvAnLock(lv);
    }

    public void ConfirmAnLockNormalLv() {
        // Only records which level to unlock and opens the common dialog; AnLockLv performs the
        // unlock.
        anLockLv = 1;
        GameManager.Instance.common.anLockLv();
    }
    public void ConfirmAnLockHardLv() {
        anLockLv = 2;
        GameManager.Instance.common.anLockLv();
    }

    /// <summary>
    /// Unlocks the level in the course data, updates the stage select, then saves that course's
    /// progress so the unlock persists.
    /// </summary>
    public void AnLockLv() {
        spArray[selectCourse].AnLockLevel(anLockLv);
        stageSelect.confirmAnLock(anLockLv);
        stageSelect.AnLockLv(anLockLv);
        SaveData.SetClass<SPArray>(PLAYER_STAGEPROGRESS + selectCourse, spArray[selectCourse]);
        SaveData.Save();
    }
    public SPArray GetCourseSPArray() {
        return spArray[selectCourse];
    }

    public int GetClearCount(int course) {
        return spArray[course].clearCount;
    }

    public int GetLevelClearCount(int lv) {
        return GetLevelClearCount(selectCourse, lv);
    }

    public int GetLevelClearCount(int course, int level) {
        // level must be a valid index into the course's stage array.
        return spArray[course].stage[level].clearCount;
    }
    // Update is called once per frame
    void Update () {
        // Input is ignored outside active play; down, drag and up can all fire in one frame, and
        // run in that order.
        if (!playFlag) return;
		if(Input.GetMouseButtonDown(0)) {
            Debug.Log("DOWN");
            PazzleDown();
        }
        if (Input.GetMouseButton(0)) {
            Debug.Log("DRAG");
            PazzleDrag();
        }
        if (Input.GetMouseButtonUp(0)) {
            Debug.Log("UP");
            PazzleUp();
        }
	}

    /// <summary>
    /// Acts on the collider under the press: PIECE or SELECT selects a piece, X, Y or Circumference
    /// starts rotating the held piece, and anything else, empty space included, cancels the
    /// selection.
    /// </summary>
    public void PazzleDown() {
        touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        collider2d = Physics2D.OverlapPoint(touchPos);
        // A BLOCK collider counts as empty space, so pressing it cancels.
        if (collider2d && collider2d.tag != "BLOCK") {
            switch (collider2d.tag) {
                case "PIECE":
                    // The collider's name is the piece index, so a collider named 3 selects
                    // pieces[3].
                    SelectPiece(true, pieces[int.Parse(collider2d.name)]);
                    break;
                case "SELECT":
                    int tempNum = int.Parse(collider2d.name);
                    // Slots past the remaining tray pieces are empty: with 4 pieces left, slots 0
                    // to 3 select and slot 4 cancels.
                    if(pieceTrans.childCount > tempNum) {
                        selectNum = tempNum;
                        SelectPiece(false, pieceTrans.GetChild(selectNum).GetComponent<PazzlePiece>());
                    } else {
                        CancelPiece();
                    }
                    break;
                case "X":
                    // The rotation handles need a held piece; clearing moveOKFlag routes the drag
                    // to RotatePress.
                    rotateOKFlag = true;
                    moveOKFlag = false;
                    piece.RotateDown(true, touchPos);
                    break;
                case "Y":
                    rotateOKFlag = true;
                    moveOKFlag = false;
                    piece.RotateDown(false, touchPos);
                    break;
                case "Circumference":
                    rotateOKFlag = true;
                    moveOKFlag = false;
                    piece.RotateDown(touchPos);
                    break;
                default:
                    CancelPiece();
                    break;
            }
        }else {
            CancelPiece();
        }
    }

    public void PazzleDrag() {
        if (moveOKFlag) {
            touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (moveFlag) {
                piece.MovePress(touchPos);
            } else {
                // A drag shorter than 0.2 world units, such as a 0.15 jitter, leaves the piece
                // where it is.
                if(Vector3.Distance(tempPos, touchPos) >= 0.2f) {
                    moveFlag = true;
                    piece.MovePress(touchPos);
                }
            }
        }else if (rotateOKFlag) {
            touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            piece.RotatePress(touchPos);
        }
    }

    public void PazzleUp() {
        if (moveOKFlag) {
            // A press that never passed the threshold returns here, keeping the piece selected and
            // moveOKFlag set.
            if (!moveFlag) return;
            moveFlag = false;
            // When MoveUp returns true the piece stays where it was dropped, the pallet colour is
            // rechecked and the board is tested for a clear.
            if (piece.MoveUp()) {//チェック
                if (directFlag) {
                    //PRESS

                } else {
                    // Leaving pieceTrans shifts later tray pieces down one index, so SortPiece
                    // slides them from selectNum into the freed slots.
                    piece.transform.parent = moveTrans;
                    SortPiece(selectNum, pieceTrans.childCount);
                }
                piece.Fit();
                frame.ConfirmPalletColor();

                ConfirmClear();
            } else {
                // Otherwise it looks for a tray slot under the release point, limited to the piece
                // layers and to depth -3 or more.
                collider2d = Physics2D.OverlapPoint(touchPos, pieceMaskNum, -3f);
                if(collider2d == null) {
                    piece.MoveDefPos();
                    piece.Cancel();
                }else if (collider2d.tag == "SELECT") {    
                    int drawNum;
                    if (directFlag) {
                        // A board piece dropped on slot n re-enters the tray at n, capped so it
                        // can be appended: with 3 in the tray, a drop on slot 5 puts it at index 3
                        // and repositions only index 3.
                        drawNum = Mathf.Min(int.Parse(collider2d.name), pieceTrans.childCount);
                        piece.transform.parent = pieceTrans;
                        piece.transform.SetSiblingIndex(drawNum);
                        SortPiece(drawNum, pieceTrans.childCount);
                        piece.BackChoices();
                        frame.ConfirmPalletColor();
                    } else {
                        // Reordering caps the target at the last index. A piece from slot 4
                        // dropped on slot 1 goes to index 1 and indexes 1 to 4 are repositioned;
                        // with 5 pieces, slot 1 dropped on slot 6 goes to index 4 and indexes 1 to
                        // 4 move.
                        drawNum = Mathf.Min(int.Parse(collider2d.name), pieceTrans.childCount - 1);
                        if (selectNum != drawNum) {
                            piece.transform.SetSiblingIndex(drawNum);
                            if (drawNum < selectNum) {
                                selectNum = Mathf.Min(selectNum, pieceTrans.childCount - 1);
                                SortPiece(drawNum, selectNum + 1);
                            } else {
                                SortPiece(selectNum, drawNum + 1);
                            }
                            piece.BackChoices();
                        } else {
                            // Dropped back on its own slot, the piece returns to its position and
                            // is deselected.
                            piece.MoveDefPos();
                            piece.Cancel();
                        }
                    }
                }else {
                    piece.MoveDefPos();
                    piece.Cancel();
                }
            }
            // A move release always drops the selection; a rotation release below keeps the piece
            // held.
            piece = null;
            moveOKFlag = false;
            rotateOKFlag = false;
            directFlag = false;
        }  else if (rotateOKFlag) {
            // When RotateUp returns true the pallet colour and the clear are rechecked, as after a
            // placement.
            if (piece.RotateUp()) {
                frame.ConfirmPalletColor();
                ConfirmClear();
            }
        }
    }

    private void SelectPiece(bool direct,PazzlePiece p) {
        // Pressing the piece already held only re-arms moving; a different piece cancels the old
        // one first and plays the sound.
        if(piece == null) {
            Sound.instance.PIECE_SE();
            piece = p;
            directFlag = direct;
            piece.Select();
        }else {
            if (piece.name != p.name) {
                Sound.instance.PIECE_SE();
                CancelPiece();
                piece = p;
                directFlag = direct;
                piece.Select();
            }
        }
        // The press point becomes the origin for the drag threshold.
        tempPos = touchPos;
        moveOKFlag = true;
        piece.MoveDown(touchPos);
    }

    private void CancelPiece() {
        if (piece) {
            piece.Cancel();
            piece = null;
            moveOKFlag = false;
            rotateOKFlag = false;
            directFlag = false;
        }
    }

    /// <summary>
    /// Tweens tray children from index from up to but not including to onto the slot with the same
    /// index over 0.1 s.
    /// </summary>
    private void SortPiece(int from,int to) {
        Vector2 pos;
        for(int i = from; i < to; i++) {
            pos = selectTrans.GetChild(i).position;
            pieceTrans.GetChild(i).DOMove(pos, 0.1f);
        }
    }

    public void OnPazzleHint() {
        // Returns at once when frame.ConfirmPazzleHint is true; otherwise it pays with a free
        // hint, then a stored hint item, and else offers a rewarded movie.
        if (frame.ConfirmPazzleHint()) return;
        if (freeHint > 0) {
            freeHint--;
            pazzleUI.HintUpdate(AppManager.Instance.Hints);
            frame.PazzleHint();
            Analytics.Instance.LogEvent("HINT", "FREE", Instance.pazzleUI.stageName);
        }else if (AppManager.Instance.ConfirmHint()) {
            AppManager.Instance.RemoveHint();
            Quest.Instance.OnHintQuest();
            frame.PazzleHint();
            Analytics.Instance.LogEvent("HINT", "ITEM", Instance.pazzleUI.stageName);
        }else if(MovieAds.Instance.IsReadyMovie("hint")) {
            GameManager.Instance.common.showHintDialog();
        }
        // Once free hints and items are both gone the UI switches to the movie-hint state, even
        // right after the last free hint is spent.
        if(freeHint == 0 && !AppManager.Instance.ConfirmHint()) {
            pazzleUI.MovieHint();
        }
    }

    public void OnPazzleHintMovie() {
        GameManager.Instance.common.hide();
        Quest.Instance.OnHintQuest();
        Analytics.Instance.LogEvent("HINT", "MOVIE", Instance.pazzleUI.stageName);
        // frame.PazzleHint runs as the success callback; quest progress and analytics are recorded
        // before the movie plays.
        MovieAds.Instance.ShowMovie("hint", frame.PazzleHint, null);
    }

    public void OnResetPiece() {
        piece = null;
        moveOKFlag = false;
        rotateOKFlag = false;
        // Returns every piece to the tray in pieces order, so piece i goes back to slot i.
        for(int i = 0; i < pieces.Length;i++) {
            pieces[i].transform.parent = pieceTrans;
            pieces[i].transform.SetSiblingIndex(i);
            pieces[i].Reset(selectTrans.GetChild(i).position);
        }
        frame.ConfirmPalletColor();
    }

    private void ConfirmClear() {
        // A clear needs an empty tray, a complete frame and a complete pallet; a complete frame
        // with the wrong pallet only brings the not-clear talk.
        if (pieceTrans.childCount > 0) return;
        if (frame.ConfirmCompletePazzle()) {
            if (frame.ConfirmCompletePallet()) {
                playFlag = false;
                howToFlag = false;

                // Progress is recorded before the coroutine so that Clear can read firstClearFlag.
                OnClearStage();
                pazzleUI.StageEndUI();

                StartCoroutine("Clear");
            } else {
                //他にもあるっしょ
                gust.showNoClearTalk();
            }
        }
    }

    private void ShowTalk() {
        // Reschedules itself every SHOW_GUST_TIME seconds; the first call that finds play stopped
        // ends the chain.
        if (!playFlag) return;
        gust.showMovesTalk();
        Invoke("ShowTalk", AppValue.Instance.SHOW_GUST_TIME);
    }

    /// <summary>
    /// Runs for each loaded stage scene: it resets the per-stage flags, sets up the UI, finds the
    /// scene's objects by tag and hands the how-to check to the loading screen.
    /// </summary>
    private void PazzleSetting() {
        firstClearFlag = false;
        nextLvFlag = false;
        backPattern.sprite = patterns[Random.Range(0, patterns.Length)];
        // Course and stage are shown one-based and the level index as it is.
        pazzleUI.SetStageName(selectCourse + 1, selectLv, selectStage + 1);
        //進捗設定
        pazzleUI.SetStageUI();

        pazzleRoot.SetActive(true);
        freeHint = AppValue.Instance.FREE_HINT;
        frame = GameObject.FindGameObjectWithTag("PAZZLEFRAME").GetComponent<PazzleFrame>();
        stageTrans = GameObject.FindGameObjectWithTag("STAGE").transform;
        pieceTrans = GameObject.FindGameObjectWithTag("PIECEPARENT").transform;
        moveTrans = GameObject.FindGameObjectWithTag("MOVEPARENT").transform;
       
        //端に寄せる
        if (frame.x % 2 == 0) {
            stageTrans.setPositionX(0.5f);
            Camera.main.transform.setPositionX(0.5f);
        } else {
            stageTrans.setPositionX(0);
            Camera.main.transform.setPositionX(0);
        }
        if (frame.y % 2 == 0) {
            stageTrans.setPositionY(0.5f);
            Camera.main.transform.setPositionY(0.5f);
        } else {
            stageTrans.setPositionY(0);
            Camera.main.transform.setPositionY(0);
        }

        // The layout loop below needs selectTrans to hold at least as many slots as the tray has
        // pieces.
        pieces = pieceTrans.GetComponentsInChildren<PazzlePiece>();
       
        Vector2 pos;
        for (int i = 0; i < pieceTrans.childCount; i++) {
            pos = selectTrans.GetChild(i).position;
            pieceTrans.GetChild(i).position = pos;
        }

        // ConfirmHowto runs when the loading screen finishes.
        Loading.instance.OnLoading(ConfirmHowto);
    }

    public void ConfirmHowto() {
        // The how-to shows for course indexes 0 through 5 until the course has its first clear;
        // course index 6 never shows it.
        tutoFlag = selectCourse <= 5 && spArray[selectCourse].clearCount == 0;
        if (tutoFlag) {
            GameManager.Instance.common.showHowToDialog();
        }else {
            StartCutIn();
        }
        // Pieces appear in both branches.
        for (int i = 0; i < pieces.Length; i++) {
            pieces[i].ShowPiece();
        }
    }

    public void StartCutIn() {
        Sound.instance.PAZZLEBGM();
        cutIn.showCutIn(selectCourse+1,selectLv,selectStage+1);
    }

    public void PazzleStart() {
        // Enables input in Update and schedules the first talk.
        playFlag = true;
        howToFlag = true;
        
        pazzleUI.StartPazzle();
        Invoke("ShowTalk", AppValue.Instance.SHOW_GUST_TIME);
    }

    public void OnSelectCourse(int course) {
        // A new course restores its last level, rebuilds the stage select and refreshes the lock
        // state of levels 1 and 2; the same course only reopens the puzzle screen.
        if (selectCourse != course) {
            Debug.Log("CHANGE COURSE");
            selectCourse = course;
            selectLv = selectLastLv[course];
            stageSelect.SetStageSelect(course, selectLv, spArray[course]);
            stageSelect.SetAnLockLevel(1, isLvAnLock(1));
            stageSelect.SetAnLockLevel(2, isLvAnLock(2));
        }
        HomeManager.Instance.OnPazzle();
    }
    

    public void OnSelectStage(int lv, int stageNum) {
        Debug.Log("OnSelectStage");
        selectLv = lv;
        selectStage = stageNum;
        switch (lv) {
            case 0:
                // Each course spans 60 build indexes with level 0 from offset 1, level 1 from 11
                // and level 2 from 36; course 2, level 1, stage 4 loads scene 2*60+11+4 = 135. Any
                // other lv leaves playStage unchanged.
                playStage = selectCourse * 60 + 1 + stageNum;
                break;
            case 1:
                playStage = selectCourse * 60 + 11 + stageNum;
                break;
            case 2:
                playStage = selectCourse * 60 + 36 + stageNum;
                break;
        }
        
        // STAGE_BACK is indexed by course.
        back.color = AppValue.Instance.STAGE_BACK[selectCourse];
        OnStageLoad();
    }

    public void OnBackStage() {
        // Stops play, hides the puzzle, returns the stage select to the level last played, then
        // unloads the stage scene asynchronously.
        if (playFlag) {
            playFlag = false;
            howToFlag = false;
            piece = null;
            moveOKFlag = false;
            rotateOKFlag = false;
            directFlag = false;
        }
        pazzleUI.HideUI();
        pazzleRoot.SetActive(false);
        CancelInvoke("ShowTalk");
        Debug.Log("selectLv : " + selectLv);
        stageSelect.ChangePosition(selectLv);
        Sound.instance.PAZZLEBGM();
        HomeManager.Instance.OnBackStage();
        SceneManager.UnloadSceneAsync(playStage);
    }

    public void OnRetryStage() {
        // Play stops until the reloaded stage's cut-in ends, and PazzleStart starts the talk again.
        playFlag = false;
        CancelInvoke("ShowTalk");
        // playStage is unchanged, so the same build index is loaded again.
        SceneManager.UnloadSceneAsync(playStage);
        OnStageLoad();
    }

    private void OnClearStage() {
        CancelInvoke("ShowTalk");
        // When the course's clear returns true the stage counts as a first clear: the total, the
        // saved progress, the stage select, the story and the quests all advance.
        if(spArray[selectCourse].clear(selectLv,selectStage)) {
            firstClearFlag = true;
            totalClearStage = totalClearStage + 1;
            PlayerPrefs.SetInt(PLAYER_TOTALCLEARSTAGE, totalClearStage);
            SaveData.SetClass<SPArray>(PLAYER_STAGEPROGRESS + selectCourse, spArray[selectCourse]);
            SaveData.Save();
            stageSelect.clear(selectStage, selectLv);
            Story.Instance.confirmPazzleStory(selectCourse);
            Quest.Instance.OnPazzleQuest();
        }
    }

    public void DebugClear() {
        // Runs the clear sequence of ConfirmClear without its board checks.
        if (!playFlag) return;
        playFlag = false;
        howToFlag = false;
        OnClearStage();
        pazzleUI.StageEndUI();
        StartCoroutine("Clear");
    }

    private IEnumerator Clear() {
        Debug.Log("ConfirmClear");
        // Snaps any held piece into place and drops the selection before the result screens.
        if (piece) {
            piece.Fit();
            piece = null;
            moveOKFlag = false;
            rotateOKFlag = false;
            directFlag = false;
        }
        // A first clear that completes the course pays the level's coins at once and shows the
        // course screen instead of the regular result.
        if (firstClearFlag && spArray[selectCourse].ConfirmCorseClear()) {
            Debug.Log("コース初クリア");
            AppManager.Instance.AddCoin(AppValue.Instance.GetPazzleClearCoin(selectLv));
            AppManager.Instance.UpdateCoinsEffect();
            yield return new WaitForSeconds(0.25f);
            courseClearMarks[selectCourse].SetActive(true);
            // ConfirmNextStage can move selectLv on to the next level here.
            pazzleUI.CourseClearUI(ConfirmNextStage());

            Analytics.Instance.CourseLogEvent(selectCourse + 1);
        } else {
            yield return new WaitForSeconds(0.25f);
            Sound.instance.CLEAR_SE();
            Sound.instance.RESULTBGM();
            pazzleUI.SetActiveClearParticle(true);
            yield return new WaitForSeconds(1.5f);
            pazzleUI.SetActiveClearParticle(false);
            // ConfirmNextStage below may move selectLv on to the next level, so the level played is kept for the coins and the bonus.
            clearLv = selectLv;
            pazzleUI.SetClearCoin(AppValue.Instance.GetPazzleClearCoin(clearLv));

            // With the count at 1 this clear shows the bonus dialog and resets the count to
            // CLEAR_BONUS_COUNT.
            clearBonusCount--;

            if (clearBonusCount == 0) {
                clearBonusCount = AppValue.Instance.CLEAR_BONUS_COUNT;

                pazzleUI.ClearBonusUI(ConfirmNextStage());
            } else {
                pazzleUI.StageClearUI(ConfirmNextStage());
            }

            // Coins are paid after a short untappable pause, except on the very first stage clear
            // overall, which starts the tutorial instead.
            if (!firstClearFlag || totalClearStage != 1) {
                pazzleUI.notTap.SetActive(true);
                yield return new WaitForSeconds(0.25f);
                pazzleUI.notTap.SetActive(false);
                pazzleUI.SetActiveClearCoin(true);
                AppManager.Instance.AddCoin(AppValue.Instance.GetPazzleClearCoin(clearLv));
                AppManager.Instance.UpdateCoinsEffect();
            }else {
                //チュート
                Tutorial.Instance.PazzleClearTutoStart();
            }
        }
    }

    /// <summary>
    /// Clear bonus challenge: after the rewarded movie, GetPazzleBonusRetry decides whether the
    /// level's clear coins are paid once more.
    /// </summary>
    public void OnClearBonus() {
        pazzleUI.HideClearBonusUI();
        if (MovieAds.Instance.IsReadyMovie("clearBonus")) {
            MovieAds.Instance.ShowMovie("clearBonus", OnClearBonusMovie, null);
        }
    }

    private void OnClearBonusMovie() {
        // Success pays the level's clear coins again and shows the double dialog; otherwise the
        // retry dialog appears.
        if (AppValue.Instance.GetPazzleBonusRetry(clearLv)) {
            AppManager.Instance.AddCoin(AppValue.Instance.GetPazzleClearCoin(clearLv));
            AppManager.Instance.UpdateCoinsEffect();
            GameManager.Instance.common.showBonusDoubleDialog();
        } else {
            GameManager.Instance.common.showBonusRetryDialog();
        }
    }

    public bool ConfirmNextStage() {
        // Returns false only after the last stage of level 2, or after a lower level's last stage
        // while the next level is still locked. Finishing a level's last stage otherwise moves
        // selectLv up and sets nextLvFlag.
        if (spArray[selectCourse].confirmLastStage(selectLv, selectStage)) {
            if (selectLv == 2) {
                //プレミアム
                return false;
            }
            if (!spArray[selectCourse].isLvAnLock(selectLv + 1)) return false;
            selectLv++;
            stageSelect.confirmAnLock(selectLv);
            stageSelect.AnLockLv(selectLv);
            nextLvFlag = true;
        }else if (firstClearFlag && spArray[selectCourse].ConfirmClearLv(selectLv) && selectLv != 2) {
            stageSelect.confirmAnLock(selectLv + 1);
            stageSelect.AnLockLv(selectLv + 1);
        }
        return true;
    }

    public void OnNext() {
        pazzleUI.SetActiveClearCoin(false);
        // Presses count toward the video only when the course's last level is not 0. At zero, with
        // nextAdsFlag set, the counter resets even if no video is ready. A ready video opens the
        // prev-movie dialog and plays 1.25 s later; otherwise the next stage loads directly.
        if (selectLastLv[selectCourse] != 0) {
            nextStageAds--;
            pazzleUI.notTap.SetActive(true);
            if (nextAdsFlag && nextStageAds <= 0) {
                nextStageAds = AppValue.Instance.NEXT_MOVIEAD_COUNT;
                if (MovieAds.Instance.IsReadyMovie("rewardedVideo")) {
                    Invoke("OnDelayMovie", 1.25f);
                    GameManager.Instance.common.PrevMovieDialog();
                    return;
                }
            }
        }
        OnNextStage();
    }

    private void OnDelayMovie() {
        // Either outcome goes on: success shows the reward dialog, whose Hide in NextMovieDialog
        // advances the stage, and failure loads the next stage directly.
        MovieAds.Instance.ShowMovie("rewardedVideo", OnSuccessMovie, OnNextStage);
        GameManager.Instance.common.hide();
    }

    private void OnSuccessMovie() {
        GameManager.Instance.common.NextMovieDialog();
        AppManager.Instance.AddCoin(AppValue.Instance.COIN_NEXT_MOVIE);
        AppManager.Instance.UpdateCoinsDelay(1f);
    }

    public void OnNextStage() {
        Debug.Log("OnNextStage");
        // Unloads the current scene, then loads stage 0 of the new level after a level change, or
        // else the following stage, through OnSelectStage.
        SceneManager.UnloadSceneAsync(playStage);
        if (nextLvFlag) {
            nextLvFlag = false;
            selectStage = 0;
        }else {
            selectStage++;
        }
        OnSelectStage(selectLv, selectStage);
    }

    private void OnStageLoad() {
        // The last level is written only when it changed; the additive load keeps the scenes
        // already loaded.
        if (selectLastLv[selectCourse] != selectLv) {
            selectLastLv[selectCourse] = selectLv;
            PlayerPrefsX.SetIntArray(PLAYER_LASTSELECTLV, selectLastLv);
        }
        SceneManager.LoadScene(playStage, LoadSceneMode.Additive);
    }

    private void OnActiveSceneChanged(Scene i_preChangedScene, Scene i_postChangedScene) {
        // Only logs, and only for the stage scene.
        if (i_preChangedScene.buildIndex == playStage) {
            Debug.LogFormat("OnActiveSceneChanged() preChangedScene:{0} postChangedScene:{1}",
                i_preChangedScene.name, i_postChangedScene.name);
        }
    }

    private void OnSceneLoaded(Scene i_loadedScene, LoadSceneMode i_mode) {
        // PazzleSetting runs only for the scene whose build index is playStage, so other additive
        // loads are ignored.
        if (i_loadedScene.buildIndex == playStage) {
            Debug.LogFormat("OnSceneLoaded() current:{0} loadedScene:{1} mode:{2}",
            SceneManager.GetActiveScene().name, i_loadedScene.name, i_mode);
            PazzleSetting();
        }
    }

    private void OnSceneUnloaded(Scene i_unloadedScene) {
        // Only logs, and only for the stage scene.
        if (i_unloadedScene.buildIndex == playStage) {
            Debug.LogFormat("OnSceneUnloaded() current:{0} unloaded:{1}",
                SceneManager.GetActiveScene().name, i_unloadedScene.name);
        }
    }
}
