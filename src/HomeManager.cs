/*
 * Runs the home screen: it switches between the menu pages, walks the scrolling field of numbered
 * places, and spends coins to clear barricades one at a time, keeping the count of cleared
 * barricades in PlayerPrefs. The menu state is an index into menuObjs, and field positions are
 * children named by numbers that the scroll callbacks parse back into fieldNum. Drag callbacks
 * stop the player at the first uncleared barricade, and a heart pickup appears again and again on
 * a timer to give coins or a dialog.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class HomeManager : MonoBehaviour
{
    public static HomeManager Instance;

    [SerializeField] private bool validateFlag;
    const string PLAYER_BARRICADENUM = "PLAYER_BARRICADENUM";

    [SerializeField] private GameObject homeObjs;
    [SerializeField] public  HomeUI homeUI;

    /// <summary>
    /// The numeric values index menuObjs, so that array must list its pages in this same order,
    /// None first.
    /// </summary>
    public enum HomeMenu { None, Build, Challenge, Story, Pazzle, Shop, BoxOpen }
    [SerializeField] private HomeMenu menu;

    [SerializeField] private Transform menuBtnsTrans;
    [SerializeField] private GameObject[] menuObjs;

    [SerializeField] private UIButton[] courceBtns;
    [SerializeField] private UIButton[] barricadeBtns;
    [SerializeField] private Barricade[] barricades;
    [SerializeField] public int stopBarricadeNum;
    [SerializeField] public int fieldNum;
    [SerializeField] public UIScrollView fieldView;
    [SerializeField] UICenterOnChild center;
    [SerializeField] private int barricadeNum;
    private float dragDistance;

    public UIButton makeOverBtn;
    public UIButton boxOpenBtn;

    [SerializeField] private UIButton heartBtn;
    [SerializeField] private GameObject heart;

    void Awake()
    {
        Instance = this;
        // Every menu page except the last is switched on for one frame here, and Start switches
        // them off again after WaitForEndOfFrame.
        for (int i = 0; i < menuObjs.Length-1; i++) { menuObjs[i].SetActive(true); }        
    }

    private IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < menuObjs.Length - 1; i++) { menuObjs[i].SetActive(false); }
        OnMenu(HomeMenu.None);

        fieldView.onDragStarted  = new UIScrollView.OnDragNotification(OnScrollDragStart);
        fieldView.onStoppedMoving= new UIScrollView.OnDragNotification(OnScrollMoveFinish);

        // The drag-finish check is attached only while barricades are left; RemoveBarricade
        // detaches it once the last one is gone.
        barricadeNum = PlayerPrefs.GetInt(PLAYER_BARRICADENUM, 0);
        if (barricadeNum < barricades.Length)
            fieldView.onDragFinished = new UIScrollView.OnDragNotification(OnScrollDragFinish);

        // Replays saved progress: cleared barricades are hidden and the field named i+1 is moved
        // up under fieldView. Example: barricadeNum 2 moves fields "1" and "2", matching what two
        // calls to RemoveBarricade would have done.
        for (int i = 0; i < barricadeNum; i++)
        {
            barricades[i].gameObject.SetActive(false);
            fieldView.transform.GetChild(0).Find((i+1).ToString()).parent = fieldView.transform;
        }
    }

    public void OnBackHome()
    {
        // Started by name, so the coroutine can't be renamed safely.
        StartCoroutine("ShowMenu");
        AppManager.Instance.OnCheckLogin();
        homeUI.SetActiveLoginBtn(true);
        OnMenu(HomeMenu.None);
        Sound.instance.TOPBGM();
        BannerManager.Instance.Show();
    }
    private IEnumerator ShowMenu()
    {
        // Buttons are shrunk first, and one frame later they tween back to full size over 0.2
        // seconds with an OutBack ease.
        for (int i = 0; i < menuBtnsTrans.childCount; i++) { menuBtnsTrans.GetChild(i).setScaleXY(0.5f); }
        yield return null;
        for (int i = 0; i < menuBtnsTrans.childCount; i++) { menuBtnsTrans.GetChild(i).DOScale(1, 0.2f).SetEase(Ease.OutBack); }
    }

    //********** MAIN MENU ************
    public void OnBuild()
    {
        Analytics.Instance.Screen("ホーム", "模様替え");
        OnMenu(HomeMenu.Build);
        MakeOver.Instance.Show();
        homeUI.SetActiveLoginBtn(false);
        homeUI.SetActiveCoinFrame(false);
        homeUI.SetActiveSettingBtn(false);
        Pazzle.Instance.pazzleUI.SetActiveHintBtn(false);
        SetActiveFieldBtns(false);
        BannerManager.Instance.Hide();
    }
    public void OnChallenge()
    {
        Analytics.Instance.Screen("ホーム", "チャレンジ");
        OnMenu(HomeMenu.Challenge);
        BannerManager.Instance.Hide();
    }
    public void OnStory()
    {
        Analytics.Instance.Screen("ホーム", "ストーリー");
        OnMenu(HomeMenu.Story);
        BannerManager.Instance.Hide();
    }
    public void OnPazzle()
    {
        Analytics.Instance.Screen("ホーム", "パズル選択");
        Sound.instance.SELECTBGM();
        Sound.instance.STAGE_SE();
        homeUI.SetActiveLoginBtn(false);
        OnMenu(HomeMenu.Pazzle);
        BannerManager.Instance.Hide();
    }
    public void OnShop()
    {
        Analytics.Instance.Screen("ホーム", "ショップ");
        OnMenu(HomeMenu.Shop);
        BannerManager.Instance.Hide();
    }
    public void OnBoxOpen()
    {
        Analytics.Instance.Screen("ホーム", "ガチャ");
        Sound.instance.BOXOPENBGM();
        OnMenu(HomeMenu.BoxOpen);
        BannerManager.Instance.Hide();
    }

    //********** PAGE ************
    private void OnMenu(HomeMenu m)
    {
        // The old page is hidden before menu changes, because SetActiveMenuObj only acts on the
        // page that menu currently points to.
        SetActiveMenuObj(false);
        menu = m;
        SetActiveMenuObj(true);
    }
    private void SetActiveMenuObj(bool value)
    {
        menuObjs[(int)menu].SetActive(value);
    }

    public void OnSelectStage(int lv, int num)
    {
        Debug.Log("ONSELECTSTAGE");
        homeObjs.SetActive(false);
        SetActiveMenuObj(false);
        Pazzle.Instance.OnSelectStage(lv, num);
    }
    public void OnBackStage()
    {
        Debug.Log("ONBACKSTAGE");
        homeUI.SetActiveCoinFrame(true);
        homeObjs.SetActive(true);
        AppManager.Instance.OnCheckLogin();
        SetActiveMenuObj(true);
    }

    //********** 模様替え ************
    public void RemoveBarricade()
    {
        // The barricade at the old count is removed, then the count goes up, so the field moved is
        // named after the new count. Example: count 0 removes barricades[0] and moves field "1".
        AppManager.Instance.RemoveCoin(AppValue.Instance.COIN_BARRICADE);
        barricades[barricadeNum].OnDeleteMove();
        barricadeNum++;
        PlayerPrefs.SetInt(PLAYER_BARRICADENUM, barricadeNum);
        fieldView.transform.GetChild(0).Find(barricadeNum.ToString()).parent = fieldView.transform;
        if (barricadeNum >= barricades.Length)
            fieldView.onDragFinished = null;
    }

    //********** その他 ************

    public void SetActiveFieldBtns(bool value)
    {
        heartBtn.isEnabled = value;
        for (int i = 0; i < courceBtns.Length;   i++) { courceBtns[i].isEnabled = value; }
        for (int i = 0; i < barricades.Length;   i++) { barricades[i].isEnabled(value); }
        Tutorial.Instance.SetActiveRockTutoBtn(value);
    }

    public void StartHeart()
    {
        // ShowHeart is scheduled by its string name after SHOW_HEAT_TIME seconds.
        Invoke("ShowHeart", AppValue.Instance.SHOW_HEAT_TIME);
    }
    public void ShowHeart()
    {
        if (heart.activeSelf) { return; }
        heart.SetActive(true);
        // The integer Range(0, 2) returns 0 or 1, so the heart is flipped half the time; it lands
        // with x between -270 and 270 and y between -800 and -180.
        heart.transform.setTurnRotateY(Random.Range(0, 2) == 1);
        heart.transform.setLocalPositionXY(Random.Range(-270f, 270f), Random.Range(-180f, -800f));
    }
    public void GetHeart()
    {
        // The next heart is scheduled before anything else, so collecting one always starts the
        // timer again.
        Invoke("ShowHeart", AppValue.Instance.SHOW_HEAT_TIME);
        heart.SetActive(false);
        // The integer Range(0, 3) gives 0, 1 or 2, so the link dialog shows about one time in
        // three and coins are paid otherwise.
        if(Random.Range(0,3) == 1)
        {
            SingletonMonoBehaviourFast<GameManager>.Instance.common.showLinkDialog();
        }
        else
        {
            AppManager.Instance.AddCoin(AppValue.Instance.COIN_HEART);
            AppManager.Instance.UpdateCoinsEffect();
        }        
    }
    
    public void OnPlaceMove()
    {
        // Centers on the place matching the cleared count, the first one still blocked.
        OnPlaceMove(barricadeNum);
    }
    public void OnPlaceMove(int num)
    {
        fieldNum = num;
        center.CenterOn(center.transform.GetChild(num));
    }
    void OnScrollDragStart()
    {
        // Place objects are named by their numbers, so the name of the centered child gives the
        // current place.
        fieldNum = int.Parse(center.centeredObject.name);
        dragDistance = fieldView.transform.localPosition.x;
    }
    void OnScrollDragFinish()
    {
        // Only a drag that starts on the place holding the next barricade is checked; on any other
        // place the scroll moves freely.
        if (fieldNum != barricadeNum) { return; }
        // A drop of more than 200 in local x since the drag began counts as a push past the
        // barricade. Example: from -1000 to -1250 gives -250, so an error plays and a dialog
        // opens. A smaller drag snaps back to the same place.
        if (fieldView.transform.localPosition.x - dragDistance < -200)
        {
            Sound.instance.ERROR_SE();
            if(barricadeNum < stopBarricadeNum)
            {
                SingletonMonoBehaviourFast<GameManager>.Instance.common.showBarricadeDialog();
            }
            else
            {
                SingletonMonoBehaviourFast<GameManager>.Instance.common.ComingSoonDialog();
            }            
        }
        else { OnPlaceMove(fieldNum); }
    }
    void OnScrollMoveFinish()
    {
        fieldNum = int.Parse(center.centeredObject.name);
    }
}
