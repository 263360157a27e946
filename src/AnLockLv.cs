/*
 * Confirmation dialog for opening a puzzle level with coins: OnEnable picks the artwork and price,
 * OnYes charges and unlocks, and OnNo only closes.
 */
using UnityEngine;

public class AnLockLv : MonoBehaviour {

	[SerializeField]
	private UISprite sp;
	[SerializeField]
	private UILabel lb;
	[SerializeField]
	private UIButton yes;
	[SerializeField]
	private int coin;

    /// <summary>
    /// Only anLockLv equal to 1 selects the normal artwork and cost; every other value takes the
    /// hard branch, and the cached coin is what OnYes later removes.
    /// </summary>
    void OnEnable() {
        if ( Pazzle.Instance.anLockLv == 1 ) {
            sp.spriteName = "dialog_nomal_open";
            coin = AppValue.Instance.COIN_ANLOCK_NORMAL;
        }
        else {
            sp.spriteName = "dialog_hard_open";
            coin = AppValue.Instance.COIN_ANLOCK_HARD;
        }
		yes.isEnabled = AppManager.Instance.ConfirmCoin( coin );
		lb.text = string.Format( "{0}コインを消費して\nレベルオープンしますか？" ,  coin );
    }

    public void OnYes() {
        GameManager.Instance.common.hide();
		AppManager.Instance.RemoveCoin( coin );
		Pazzle.Instance.AnLockLv();
    }

    public void OnNo() {
        GameManager.Instance.common.hide();
    }
}
