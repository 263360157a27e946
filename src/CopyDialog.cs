/*
 * Confirms copying the selected item for coins. Each time it is enabled, it shows the coin frame,
 * the item's sprite and the copy cost. The yes button is enabled only if ConfirmCoin accepts that
 * cost. copy closes the dialog, adds the item through MakeOver and then deducts the cost; hide
 * only closes the dialog and the coin frame.
 */
using UnityEngine;


public class CopyDialog : MonoBehaviour {

    [SerializeField]
    UISprite itemSP;

    [SerializeField]
    UIButton yesBtn;

    [SerializeField]
    UILabel valueLB;

    void OnEnable()
    {
        // コインを消費して複製
        HomeManager.Instance.homeUI.SetActiveCoinFrame( true );
        
        itemSP.spriteName = AppValue.Instance.GetItemSpriteName( MakeOver.Instance.selectItemID );
        valueLB.text = string.Format( "{0}コイン消費して\nアイテムを1つふやしますか？" , AppValue.Instance.COIN_ITEMCOPY );
        if( AppManager.Instance.ConfirmCoin( AppValue.Instance.COIN_ITEMCOPY ) )
        {
            yesBtn.isEnabled = true;
        }
        else
        {
            yesBtn.isEnabled = false;
        }
    }

    public void hide(){
        GameManager.Instance.common.hide();
        HomeManager.Instance.homeUI.SetActiveCoinFrame( false );
    }

    //「はい」を押してもらった場合の処理
    public void copy()
    {
        GameManager.Instance.common.hide();
        MakeOver.Instance.AddItem();
        HomeManager.Instance.homeUI.SetActiveCoinFrame( false );

        // コイン消費
        AppManager.Instance.RemoveCoin( AppValue.Instance.COIN_ITEMCOPY );
    }
}
