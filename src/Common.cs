/*
 * Holds the shared in-game UI: clear and bonus panels, coin and hint displays, the stage name
 * label, particle bursts, and one dialog frame whose content children are switched by an enum.
 * Most methods just toggle GameObjects or emit particles at a given point. Dialogs go through
 * confirm, which opens the frame with show when nothing is displayed and otherwise swaps the
 * content in place with change. hide closes whichever dialog is open. The open dialog is tracked
 * in content and the frame size in dSize, so both must match what is actually on screen.
 */
using DG.Tweening;
using UnityEngine;

public class Common : MonoBehaviour
{
    [SerializeField] public GameObject pc;

    [SerializeField] public GameObject clearUI;
    [SerializeField] public GameObject stageClearUI;
    [SerializeField] public GameObject clearBottom;
    [SerializeField] public GameObject bonus;
    [SerializeField] public GameObject bonusCoin;
    [SerializeField] private GameObject[] stageClear;
    [SerializeField] private GameObject coinFrame;
    [SerializeField] private GameObject backBtn;
    [SerializeField] private GameObject retryBtn;
    [SerializeField] private GameObject loginBtnObj;
    [SerializeField] private UILabel coinLB;
    [SerializeField] private UILabel hintLB;
    [SerializeField] private UILabel stageLB;
    [SerializeField] private UILabel clearCoinLB;
    [SerializeField] private UIButton loginBtn;
    [SerializeField] public UIButton settingBtn;
    [SerializeField] public UIButton hintBtn;

    [SerializeField] public bool cParticleFlag;
    [SerializeField] public bool hParticleFlag;
    /// <summary> 各所エフェクト </summary>
    [SerializeField] private ParticleSystem coinParticle;
    [SerializeField] private ParticleSystem hintParticle;
    [SerializeField] private ParticleSystem itemAddParticle;

    [SerializeField] private PazzleCutIn startCutIn;

    private bool stageNameFlag;
    private string stageName;


    #region 旧ダイアログ
    /// <summary>
    /// Each value's ordinal is used as a child index of dContents, so these names must stay in the
    /// same order as the content children, with None at index 0.
    /// </summary>
    private enum Contents
    {
        None, Copy, Save, Rock, Setting,
        Twitter,
        Login, BoxOpen, Quest, BonusRetry, BonusDouble, HowTo, TutoEnd, Hint, Credit, Bug, Mail,
        Term1, Term2, AnLockLv, Barricade, Link, NetworkError, ComingSoon,
        PrevMovie, NextMovie
    }
    private enum DialogSize
    {
        None, S, M, L
    }

    [SerializeField] private Transform dContents;
    [SerializeField] private UISprite dFrame;
    [SerializeField] public GameObject background;
    [SerializeField] private Contents content;
    /// <summary>
    /// Starts at S, so when the first dialog shown is S-sized, changeSize leaves the frame's
    /// dimensions as they are.
    /// </summary>
    [SerializeField] private DialogSize dSize = DialogSize.S;
    #endregion

    #region ミッション用


    public void showStageClearMark(int num)
    {
        // num is used directly as an array index, so it must be below the length of stageClear.
        stageClear[num].SetActive(true);
    }

    /// <summary>
    /// Returns the world-space position, not the local one.
    /// </summary>
    public Vector3 getCoinFramePosi()
    {
        return coinFrame.transform.position;
    }

    public void DoubleCoin()
    {
        clearCoinLB.text = "+100";
    }

    public void showClearUI()
    {
        bonus.SetActive(false);
        clearUI.SetActive(true);
        clearBottom.SetActive(true);
    }
    public void showStageClearUI()
    {
        bonus.SetActive(false);
        clearUI.SetActive(true);
        clearBottom.SetActive(true);
        stageClearUI.SetActive(true);
    }
    /// <summary>
    /// Unlike the other clear views, this one shows the bonus panel and hides the bottom bar.
    /// </summary>
    public void showClearBonusUI()
    {
        bonus.SetActive(true);
        clearUI.SetActive(true);
        clearBottom.SetActive(false);
    }

    public void hideClearUI()
    {
        clearUI.SetActive(false);
        if (stageClearUI.activeSelf) { stageClearUI.SetActive(false); }
    }

    public void updateItemCountParticle(Vector2 vec)
    {
        Sound.instance.COIN_SE();
        // The three particle helpers share itemAddParticle and move it to the given point before
        // emitting. They differ in burst size (8, 20 or 12) and in the sound they play.
        itemAddParticle.transform.setPositionXY(vec);
        itemAddParticle.Emit(8);
    }

    public void partcle1(Vector2 vec)
    {
        itemAddParticle.transform.setPositionXY(vec);
        itemAddParticle.Emit(20);
    }

    public void getHeartParticle(Vector2 vec)
    {
        Sound.instance.HEART_SE();
        itemAddParticle.transform.setPositionXY(vec);
        itemAddParticle.Emit(12);
    }

    /// <summary>
    /// Only plays the coin sound; unlike updateHintP, it emits no particles.
    /// </summary>
    public void updateHint(bool se)
    {
        if (se) { Sound.instance.COIN_SE(); }
    }

    public void updateHintP(bool se)
    {
        if (se) { Sound.instance.COIN_SE(); }
        hintParticle.Emit(8);
    }

    public void freeHint()
    {
        hintLB.text = "FREE";
    }

    public void movieHint()
    {
        hintLB.text = "Movie";
    }

    public void switchBuildUI(bool flag)
    {
        coinFrame.SetActive(flag);
        hintBtn.gameObject.SetActive(flag);
        settingBtn.gameObject.SetActive(flag);
    }

    public void switchPazzleUI(bool flag)
    {
        hintBtn.isEnabled = flag;
        backBtn.SetActive(flag);
        retryBtn.SetActive(flag);
        // The coin frame is shown exactly when the puzzle controls are hidden, and hidden when
        // they are shown.
        coinFrame.SetActive(!flag);
    }

    public void setStageName(int course, int lv, int stage)
    {
        // Marks the label as already showing the stage name, so the next changeStageName call
        // leaves it unchanged.
        stageNameFlag = true;
        
        // lv 0, 1 and 2 select EASY, NORMAL and HARD. Any other lv keeps the previous stageName,
        // which is still written to the label and sent as the Firebase screen class.
        switch (lv)
        {
            case 0:
                stageName = $"コース {course} EASY  {stage}";
                break;
            case 1:
                stageName = $"コース {course} NORMAL{stage}";
                break;
            case 2:
                stageName = $"コース {course} HARD  {stage}";
                break;
            default:
                break;
        }
        
        stageLB.text = stageName;
        Firebase.Analytics.FirebaseAnalytics.SetCurrentScreen("パズル", stageName);
    }

    public void OnStartCutIn()
    {
        startCutIn.gameObject.SetActive(true);
    }

    /// <summary>
    /// When the flag is set, the label is left alone; otherwise the stored stage name is written
    /// back. The flag flips on every call, so calls alternate between the two branches.
    /// </summary>
    public void changeStageName()
    {
        if(stageNameFlag)
        {
        }
        else
        {
            stageLB.text = stageName;
        }

        stageNameFlag = !stageNameFlag;
    }

    public void setActiveCoinFrame(bool flag)
    {
        coinFrame.SetActive(flag);
    }

    public void setActiveLoginBtn(bool flag)
    {
        loginBtnObj.SetActive(flag);
    }

    public void setEnabledLoginBtn(bool flag)
    {
        loginBtn.isEnabled = flag;
    }

    public bool confirmLoginBtnEnabled()
    {
        return loginBtn.isEnabled;
    }
    #endregion

    #region 各ダイアログ

    /// <summary>
    /// ダイアログの大きさ処理
    /// </summary>
    private void changeSize(DialogSize size)
    {
        // Returns early when the size is unchanged. The sizes are S 436x543, M 436x629 and L
        // 487x773.
        if (dSize == size) { return; }

        dSize = size;
        switch (dSize)
        {
            case DialogSize.S:
                dFrame.SetDimensions(436, 543);
                break;
            case DialogSize.M:
                dFrame.SetDimensions(436, 629);
                break;
            case DialogSize.L:
                dFrame.SetDimensions(487, 773);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 表示確認
    /// </summary>
    private void confirm(Contents c, DialogSize s)
    {
        // content is None exactly when no dialog is open, which decides between a fresh show and
        // an in-place swap.
        if (content == Contents.None) { show(c, s); }
        else { change(c, s); }
    }

    /// <summary>
    /// ダイアログ表示
    /// </summary>
    private void show(Contents c, DialogSize s)
    {
        content = c;
        background.SetActive(true);

        // サイズ指定なしの場合、サイズ変更はしない。
        if (s == DialogSize.None) {
            // Recording None makes changeSize apply whatever size the next dialog asks for. In
            // this branch the frame is neither activated nor animated.
            dSize = DialogSize.None;
            dContents.GetChild((int)content).gameObject.SetActive(true);
        }

        // 大きさ変更
        else {
            changeSize(s);

            // 0.25f サイズで表示
            dFrame.transform.setScaleXYZ(0.25f);
            dFrame.gameObject.SetActive(true);
            // The frame grows from quarter scale to full over 0.25 seconds with an overshoot ease.
            // The content child is activated only after that growth finishes.
            dFrame.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                dContents.GetChild((int)content).gameObject.SetActive(true);
            });
        }
    }

    /// <summary>
    /// ダイアログ変更
    /// </summary>
    private void change(Contents c, DialogSize s)
    {
        // ダイアログ切り替え
        dContents.GetChild((int)content).gameObject.SetActive(false);
        // Swaps content with no scale animation and no background change; only the dimensions are
        // updated.
        content = c;
        dContents.GetChild((int)content).gameObject.SetActive(true);

        // サイズ変更
        changeSize(s);
    }

    /// <summary>
    /// 隠す
    /// </summary>
    public void hide()
    {
        // When no dialog is open, content is None, so child 0 is the one deactivated.
        dContents.GetChild((int)content).gameObject.SetActive(false);
        content = Contents.None;
        dFrame.gameObject.SetActive(false);
        background.SetActive(false);
    }


    // 各ダイアログの表示

    public void showCopyDialog()
    {
        confirm(Contents.Copy, DialogSize.S);
    }

    public void showSaveDialog()
    {
        confirm(Contents.Save, DialogSize.S);
    }

    public void showRemoveRockDialog()
    {
        confirm(Contents.Rock, DialogSize.M);
    }

    public void showSettingDialog()
    {
        confirm(Contents.Setting, DialogSize.S);
    }

    public void showTwitterDialog()
    {
        confirm(Contents.Twitter, DialogSize.M);
    }

    public void showLoginDialog()
    {
        // Disables the login button before opening. This dialog passes no size, so it takes show's
        // frameless branch.
        loginBtn.isEnabled = false;
        confirm(Contents.Login, DialogSize.None);
    }

    public void showConfirmBoxOpenDialog()
    {
        confirm(Contents.BoxOpen, DialogSize.S);
    }

    public void showConfirmQuestDialog()
    {
        confirm(Contents.Quest, DialogSize.S);
    }

    public void showBonusRetryDialog()
    {
        confirm(Contents.BonusRetry, DialogSize.S);
    }

    public void showBonusDoubleDialog()
    {
        confirm(Contents.BonusDouble, DialogSize.S);
    }

    public void showHowToDialog()
    {
        confirm(Contents.HowTo, DialogSize.M);
    }

    public void showTutorialEndDialog()
    {
        confirm(Contents.TutoEnd, DialogSize.S);
    }

    public void showHintDialog()
    {
        confirm(Contents.Hint, DialogSize.S);
    }

    public void showCreditDialog()
    {
        confirm(Contents.Credit, DialogSize.M);
    }
    public void showBugReportDialog()
    {
        confirm(Contents.Bug, DialogSize.S);
    }
    public void showConfirmMailDialog()
    {
        confirm(Contents.Mail, DialogSize.L);
    }
    public void showTerm1()
    {
        confirm(Contents.Term1, DialogSize.M);
    }
    public void showTerm2()
    {
        confirm(Contents.Term2, DialogSize.M);
    }
    public void anLockLv()
    {
        confirm(Contents.AnLockLv, DialogSize.S);
    }
    public void showBarricadeDialog()
    {
        confirm(Contents.Barricade, DialogSize.M);
    }
    public void showLinkDialog()
    {
        confirm(Contents.Link, DialogSize.M);
    }
    public void showNetworkErrorDialog()
    {
        confirm(Contents.NetworkError, DialogSize.S);
    }

    public void ComingSoonDialog()
    {
        confirm(Contents.ComingSoon, DialogSize.M);
    }

    public void PrevMovieDialog()
    {
        confirm(Contents.PrevMovie, DialogSize.S);
    }

    public void NextMovieDialog()
    {
        confirm(Contents.NextMovie, DialogSize.S);
    }
    #endregion
}
