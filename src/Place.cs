/*
 * One garden tile whose itemID encodes its state: -1 is a rock, 0 is empty and a positive value
 * holds an item. Build's modes call the confirm methods to enable tiles by that state, and move,
 * clean and select animate the tile.
 */
using UnityEngine;
using DG.Tweening;

#region プレイスクラス


public class Place : MonoBehaviour {

#region フィールド
    /****デバック用****/

    [SerializeField]
    bool debugFlag;

    /*****************/

    [SerializeField]
    public int placeId;

    [SerializeField]
    public UISprite placeSP;

    [SerializeField]
    public UIButton placeBtn;

    [SerializeField]
    int itemID;
    #endregion
    #region メソッド

    public void confirmItem() {
        Debug.Log("TEST CONFIRMITEM");
        // A rock tile's button is hidden by clearing its default color.
        if( itemID == -1 ) {
            placeBtn.defaultColor = Color.clear;
            return;
        }
    }

    public void confirmMove() {
        Debug.Log("TEST confirmMove");
        placeBtn.isEnabled = itemID > 0;
    }

    public void confirmPut() {
        Debug.Log("TEST confirmPut");
        placeBtn.isEnabled = itemID >= 0;
    }

    public bool confirmRock() {
        return ( itemID < 0 );
    }

    /// <summary>
    /// Turns a rock into an empty, disabled tile and restores the white color that confirmItem
    /// cleared.
    /// </summary>
    public void removeRock() {
        itemID = 0;
        confirmItem();
        placeBtn.defaultColor = Color.white;
        placeBtn.isEnabled = false;
    }

    /// <summary>
    /// Rock tiles get the opposite state, so disabling every tile leaves rocks tappable for
    /// removal.
    /// </summary>
    public void setEnable( bool flag ) {
        if ( itemID == -1 ) {
            placeBtn.isEnabled = !flag;
        } else {
            placeBtn.isEnabled = flag;
        }
    }

    /// <summary>
    /// Swaps the sprite to mark the move source and pops the tile up from 0.75 scale after a 0.1
    /// second delay.
    /// </summary>
    public void select( bool flag ) {
        if ( flag ) {
            placeBtn.normalSprite = "top_set2";

            // 選択時のアニメーション
            transform.setScaleXY( 0.75f );
            transform.DOScale( 1.0f, 0.15f ).SetEase( Ease.OutBack ).SetDelay( 0.1f );
        } else {
            placeBtn.normalSprite = "top_set";
        }
    }

    public void move() {
        confirmItem();

        // Only tiles holding an item play the grow animation.
        if ( itemID <= 0 ) {
            return;
        }

        //生えるアニメーション
        placeSP.transform.setScaleXY( 0.25f );
        placeSP.transform.DOScale( 1, 0.125f ).SetEase( Ease.OutBack ).SetDelay( 0.1f );
    }

    public void clean() {

        // Empty and rock tiles have nothing to clear; for the others, itemID is reset only after
        // the 0.15 second shrink tween completes.
        if ( itemID <= 0 ) {
            return;
        }

        //消えるアニメーション
        placeSP.transform.DOScale( 0, 0.15f ).SetEase( Ease.OutBack ).OnComplete( () => {

            //画像と数値を削除して拡大率を戻す
            itemID = 0;
            placeSP.spriteName = string.Empty;
            placeSP.transform.setScaleXY( 1.0f );
            setEnable( false );
        } );

    }
    #endregion
}
#endregion
