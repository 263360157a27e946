/*
 * Drives the home screen's coin label, frame and button visibility, and a looping pulse on the
 * login button. Awake registers CoinUpdate with AppManager so coin changes rewrite the label.
 * Start builds one DOTween sequence that both login-button setters share: it restarts when the
 * button is shown or enabled and pauses otherwise.
 */
using UnityEngine;
using DG.Tweening;

public class HomeUI : MonoBehaviour
{
    [SerializeField]
    private GameObject coinFrame;
    [SerializeField]
    private GameObject settingBtn;
    [SerializeField]
    private UISprite coinFrameSP;
    [SerializeField]
    private UIButton loginBtn;
    [SerializeField]
    private Transform loginBtnSPTrans;

    [SerializeField]
    private UILabel coinLB;
    [SerializeField]
    private ParticleSystem itemAddParticle;

    Sequence seq;

    private void Awake() {
        AppManager.Instance.SetCoinAction(CoinUpdate);
    }

    void Start()
    {
        seq = DOTween.Sequence();

        // After a one-second delay the sprite scales to 0.75, 1.1, 0.75 and 1.1, each step taking
        // 0.25 s.
        seq.Append(loginBtnSPTrans.DOScale(0.75f, 0.25f).SetDelay(1)).
            Append(loginBtnSPTrans.DOScale(1.1f, 0.25f)).
            Append(loginBtnSPTrans.DOScale(0.75f, 0.25f)).
            Append(loginBtnSPTrans.DOScale(1.1f, 0.25f));
        // A loop count of -1 repeats the sequence without end until SetActiveLoginBtn or
        // SetEnabledLoginBtn pauses it.
        seq.SetLoops(-1);
    }

    public void ItemGetParticle(Vector2 vec) {
        Sound.instance.COIN_SE();
        itemAddParticle.transform.setPositionXY(vec);
        itemAddParticle.Emit(8);
    }

    public void CoinUpdate(int coin) {
        coinLB.text = coin.ToString();
    }

    public void ChangeCoinFrame() {
        coinFrameSP.spriteName = "common_coin_frame2";
    }

    public void SetActiveCoinFrame(bool value) {
        coinFrame.SetActive(value);
    }
    public void SetActiveSettingBtn(bool value) {
        settingBtn.SetActive(value);
    }

    public void SetActiveLoginBtn(bool flag) {
        // The pulse restarts only when the button is shown and already enabled, so a hidden or
        // disabled button stays still.
        if (flag && loginBtn.isEnabled) {
            seq.Restart();
        } else {
            seq.Pause();
        }
        loginBtn.gameObject.SetActive(flag);
    }
    public void SetEnabledLoginBtn(bool flag) {
        if (flag) {
            seq.Restart();
        } else {
            seq.Pause();
        }
        loginBtn.isEnabled = flag;
    }

    public bool ConfirmLoginBtnEnabled() {
        return loginBtn.isEnabled;
    }
}
