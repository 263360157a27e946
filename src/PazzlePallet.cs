/*
 * Works out each pallet's mixed colour from the pieces overlapping its position and compares it
 * with the expected colour. PazzleFrame calls OnMixColor after board changes and ConfirmCorrect
 * during the clear check. Start must run first to convert the layer mask and tint the star from
 * answerNum.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// パズルパレット
/// </summary>
public class PazzlePallet : MonoBehaviour {

    /// <summary>
    /// [bool] パレット品質フラグ
    /// </summary>
    [SerializeField]
    private bool colorFlag;
    /// <summary>
    /// [bool] パレット位置Flag
    /// </summary>
    [SerializeField]
    private bool posiFlag;
    /// <summary>
    /// Number of piece colliders seen at the last OnMixColor; the colour is recomputed only when
    /// this number changes.
    /// </summary>
    [SerializeField]
    private int count;
    /// <summary>
    /// パレット正解なのかを判別する用
    /// </summary>
    [SerializeField]
    private int answerNum;
    /// <summary>
    /// [int] パレットのColor Enum
    /// </summary>
    [SerializeField]
    private int colorNum;
    /// <summary>
    /// Frameの当り判定
    /// </summary>
    [SerializeField]
    private Collider2D[] colliders;
    /// <summary>
    /// パレットの適用色
    /// </summary>
    [SerializeField]
    private SpriteRenderer pallet;
    /// <summary>
    /// パレットのStar位置
    /// </summary>
    [SerializeField]
    private SpriteRenderer star;
    /// <summary>
    /// パレットマスク
    /// </summary>
    [HideInInspector]
    private int pieceMaskNum;
    /// <summary>
    /// パレットLayerMask
    /// </summary>
    [SerializeField]
    private LayerMask pieceLayerMask;


    [SerializeField] private Color orange;
    [SerializeField] private Color violet;

    void Start() {
        this.pieceMaskNum = (int)this.pieceLayerMask;
        this.setStarColor(answerNum, star);
    }

    /// <summary>
    /// answerNumとcolorNumの値比較
    /// </summary>
    /// <returns>正解はtrue、違うならfalse</returns>
    public bool ConfirmCorrect() {
        // Compares the last mixed value with answerNum; colorNum stays 0 until exactly two pieces
        // overlap.
        if (this.answerNum == this.colorNum) return true;
        else return false;
    }

    /// <summary>
    /// parentからパレットの子である色変換するピースのFrameに当たっているかを判定
    /// 正解ならcolorNumを合計した値を返す
    /// 不正解なら該当パレットの色を黒や透くす
    /// </summary>
    public void OnMixColor() {
        // Probes the pallet's own position with the piece mask, so only piece colliders stacked on
        // it count.
        this.colliders = Physics2D.OverlapPointAll(this.transform.position, this.pieceMaskNum);
        if (this.colliders != null) {
            // A change that keeps the same number of overlapping pieces leaves colorNum and the
            // tint as they were.
            if (this.colliders.Length != this.count) {
                this.count = this.colliders.Length;
                this.colorNum = 0;
                // Zero or one overlapping piece clears the tint, and three or more paint it black;
                // both cases leave colorNum at 0. Exactly two pieces sum their colorNum values,
                // and setBlockColor maps that sum onto an AppValue.Color case.
                if (this.count <= 1) {
                    this.pallet.color = Color.clear;
                } else if (3 <= this.count) {
                    this.pallet.color = Color.black;
                } else {
                    for (int i = 0; i < this.colliders.Length; i++) {
                        this.colorNum += this.colliders[i].GetComponent<PazzlePiece>().colorNum;
                    }
                    this.setBlockColor(this.colorNum, this.pallet);
                }
            }
        }
    }

    /// <summary>
    /// 切り替えるピースの表色や
    /// StarなどはAppValueに格納されているものをを使用するように変更済み
    /// </summary>
    /// <param name="colorNum">色を切り替えるピースのFrame</param>
    /// <param name="spr">変更するpalletの色</param>
    public void setBlockColor(int colorNum, SpriteRenderer spr) {
        // A value that matches no case leaves the sprite colour as it was.
        switch (colorNum) {
            case (int)AppValue.Color.RED:
                spr.color = AppValue.Instance.RED;
                break;
            case (int)AppValue.Color.BLUE:
                spr.color = AppValue.Instance.BLUE;
                break;
            case (int)AppValue.Color.YELLOW:
                spr.color = AppValue.Instance.YELLOW;
                break;
            case (int)AppValue.Color.VIOLET:
                spr.color = AppValue.Instance.VIOLET;
                break;
            case (int)AppValue.Color.ORANGE:
                spr.color = AppValue.Instance.ORANGE;
                break;
            case (int)AppValue.Color.GREEN:
                spr.color = AppValue.Instance.GREEN;
                break;
        }
    }

    /// <summary>
    /// [setBlockColor] 切り替えるStarの表色
    /// </summary>
    /// <param name="colorNum">色を切り替えるStarのFrame</param>
    /// <param name="spr">変更するStarの色</param>
    public void setStarColor(int colorNum, SpriteRenderer spr) {
        // Only the three mixed colours recolour the star; any other answerNum keeps the sprite's
        // existing colour.
        switch (colorNum) {
            case (int)AppValue.Color.VIOLET:
                spr.color = AppValue.Instance.STAR_VIOLET;
                break;
            case (int)AppValue.Color.ORANGE:
                spr.color = AppValue.Instance.STAR_ORANGE;
                break;
            case (int)AppValue.Color.GREEN:
                spr.color = AppValue.Instance.STAR_GREEN;
                break;
        }
    }
}
