/*
 * Drives the home screen. It switches menu sections through OnMenu, tracks a horizontally scrolled
 * set of fields gated by barricades, and runs a heart pickup that reappears after a delay. Scroll
 * callbacks record the centred field, hand drags to the build section in build mode, and offer the
 * barricade dialog when the player drags past the next barricade. moveBarricade removes one
 * barricade, saves the count to PlayerPrefs and centres the newly opened field. The menu entry
 * methods also set the Firebase screen name and the music.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class Home : MonoBehaviour
{
    #region ハート管理

    [SerializeField] private float time;

    #endregion

    #region メニュー管理

    /// <summary>
    /// The ordinals index menuObjs, so that array needs one entry per value, with None at index 0.
    /// </summary>
    public enum HomeMenu { None, Build, Challenge, Story, Stage, Shop, BoxOpen }
    [SerializeField] private HomeMenu menu;

    [SerializeField] private Transform menuBtnsTrans;
    [SerializeField] private GameObject[] menuObjs;

    [SerializeField] public Build build;
    [SerializeField] public Quest quest;
    [SerializeField] public Story story;
    [SerializeField] public Stage stage;
    [SerializeField] public Shop shop;
    [SerializeField] public Box box;

    [SerializeField] public UIButton heartBtn;

    [SerializeField] private GameObject cBadge;
    [SerializeField] private GameObject sBadge;
    [SerializeField] private GameObject heart;

    #endregion

    #region バリケード管理
    [SerializeField] private int barricadeNum;
    [SerializeField] private Barricade[] barricade;

    #endregion

    #region フィールド選択

    [SerializeField] private UIScrollView fieldView;
    [SerializeField] private int fieldNum;
    [SerializeField] private UICenterOnChild center;

    private float dragDistance;

    /// <summary> 模様替え起動ボタン </summary>
    [SerializeField] private UIButton buildBtn;

    public void Start()
    {
    }

    private void OnScrollDragStart()
    {
        if(menu == HomeMenu.Build)
        {
            build.OnFieldMoveStart();
        }
        else
        {
            Debug.Log("START : " + fieldView.transform.localPosition.x);
            // Stores the starting x so that OnScrollDragFinish can measure how far the drag
            // travelled.
            dragDistance = fieldView.transform.localPosition.x;
        }
    }

    private void OnScrollDragFinish()
    {
        // Only drags on the field that holds the next barricade are considered.
        if(fieldNum != barricadeNum) { return; }

        Debug.Log("FINISH : " + fieldView.transform.localPosition.x);
        // A drop of more than 300 in local x counts as pushing into the barricade. For example, a
        // start of -1000 and an end of -1350 give -350, which opens the dialog.
        if (fieldView.transform.localPosition.x - dragDistance < -300)
        {
            GameManager.Instance.common.showBarricadeDialog();
        }
    }

    private void OnScrollMoveFinish()
    {
        // Centred objects must be named with integer strings, because int.Parse throws a
        // FormatException for any other name.
        fieldNum = int.Parse( center.centeredObject.name);
        if(menu == HomeMenu.Build)
        {
            build.OnFieldMoveFinish(fieldNum);
        }
    }

    public void moveBarricade()
    {
        barricade[barricadeNum].OnDeleteMove();

        barricadeNum++;
        PlayerPrefs.SetInt("PlayerPrefsBarricade", barricadeNum);
        // Moves the child named after the new barricade count out of fieldView's first child and
        // directly under fieldView, before centring on it.
        fieldView.transform.GetChild(0).Find(barricadeNum.ToString()).parent = fieldView.transform;
        OnPlaceMove(barricadeNum);

        // After the last barricade, the drag-finish handler is cleared, so no more barricade
        // dialogs are offered.
        if (barricadeNum >= barricade.Length)
        {
            Debug.Log("FINISH FINISH FINISH3");
            fieldView.onDragFinished = null;
        }
    }

    public void OnPlaceMove(int num)
    {
        fieldNum = num;
        // Centres on the child at index num, so the child order must match the field numbers.
        center.CenterOn(center.transform.GetChild(num));
    }

    #endregion

    public void StartHeart()
    {
        Invoke("showHeart", time);
    }

    public void OnBackHome()
    {
        // The coroutine is started by its name string, so renaming MenuTween would break this
        // call.
        StartCoroutine("MenuTween");
        OnMenu(HomeMenu.None);
        GameManager.Instance.common.setActiveLoginBtn(true);
        Sound.instance.TOPBGM();
    }

    public void OnBuild()
    {
        Firebase.Analytics.FirebaseAnalytics.SetCurrentScreen("ホーム", "模様替え");
        heartBtn.isEnabled = false;
        OnMenu(HomeMenu.Build);
    }

    public void OnChallenge()
    {
        Firebase.Analytics.FirebaseAnalytics.SetCurrentScreen("ホーム", "チャレンジ");
        OnMenu(HomeMenu.Challenge);
    }

    public void OnStory()
    {
        Firebase.Analytics.FirebaseAnalytics.SetCurrentScreen("ホーム", "ストーリー");
        OnMenu(HomeMenu.Story);
    }

    public void OnStage()
    {
        Firebase.Analytics.FirebaseAnalytics.SetCurrentScreen("ホーム", "パズル選択");
        Sound.instance.SELECTBGM();
        Sound.instance.STAGE_SE();
        OnMenu(HomeMenu.Stage);
    }

    public void OnShop()
    {
        Firebase.Analytics.FirebaseAnalytics.SetCurrentScreen("ホーム", "ショップ");
        OnMenu(HomeMenu.Shop);
    }

    public void OnBoxOpen()
    {
        Firebase.Analytics.FirebaseAnalytics.SetCurrentScreen("ホーム", "ガチャ");
        Sound.instance.BOXOPENBGM();
        OnMenu(HomeMenu.BoxOpen);
    }

    public void OnBoxClose()
    {

    }

    public bool isBoxOpen()
    {
        return menu == HomeMenu.BoxOpen;
    }

    public void showHeart()
    {
        heart.SetActive(true);
        heart.transform.setTurnRotateY(Random.Range(0, 2) == 1);
        // Random.Range(0, 2) returns 0 or 1, so the heart faces either way with equal odds. Its x
        // falls between -200 and 855 and its y between -800 and -220.
        heart.transform.setLocalPositionXY(Random.Range(-200f, 855f), Random.Range(-220f, -800f));
    }

    public void getHeart()
    {
        // Schedules the next appearance after time seconds. The particle then bursts at the
        // heart's position, which deactivation does not move.
        Invoke("showHeart", time);
        heart.SetActive(false);
        GameManager.Instance.common.getHeartParticle(heart.transform.position);
    }

    private void OnMenu(HomeMenu m)
    {
        menuObjs[(int)menu].SetActive(false);
        menu = m;
        menuObjs[(int)m].SetActive(true);
        GameManager.Instance.common.setActiveLoginBtn(false);
    }

    public void OnChallengeBadge(bool active)
    {
        cBadge.SetActive(active);
    }

    public void OnStoryBadge(bool active)
    {
        sBadge.SetActive(active);
    }

    private IEnumerator MenuTween()
    {
        // Shrinks the buttons and waits one frame, so the 0.2 second overshoot growth starts from
        // half scale.
        menuBtnsTrans.setScaleXY(0.5f);
        yield return null;
        menuBtnsTrans.DOScale(1.0f, 0.2f).SetEase(Ease.OutBack);
    }
}
