/*
 * Holds the puzzle board's target cells, the hint images and the colour pallets, and answers the
 * clear checks that PazzleManager asks for. Start collects the active FRAME-tagged transforms, the
 * Hint images and the PazzlePallet components, so every later method depends on it having run.
 * Completion is tested physically: each frame cell's position is probed with the piece layer mask,
 * and each pallet is asked in turn whether its mixed colour matches. Hints are revealed one at a
 * time by a tween. PazzleHint and ConfirmPazzleHint share animeFlag and hintNum, so a new hint
 * cannot start before the previous one finishes.
 */
using UnityEngine;
using System.Linq;
using DG.Tweening;

/// <summary>
/// パズルのフレームを管理
/// </summary>
public class PazzleFrame : MonoBehaviour {

    /// <summary>
    /// [bool] チュートリアルかどうか
    /// </summary>
    /// <remarks>もう使っていない</remarks>
    /// <value>チュートリアルの場合はtrue、それ以外はfalse</value>
    public bool tutorialFlag;

    /// <summary>
    /// [string] ゲームトップでpzl_pを展開するためのステージ名
    /// </summary>
    /// <value>ステージ名</value>
    public string defaultStageName;
    /// <summary>
    /// [bool] デバグフラグ
    /// </summary>
    [SerializeField]
    private bool debug;
    /// <summary>
    /// [bool] アニメフラグ
    /// </summary>
    [SerializeField]
    private bool animeFlag;
    /// <summary>
    /// [Transform] パズルのフレーム部配列
    /// </summary>
    [SerializeField]
    private Transform[] frameTrans;
    /// <summary>
    /// [Transform] ヒントのフレーム部配列
    /// </summary>
    [SerializeField]
    private Transform[] hintTrans;
    /// <summary>
    /// [Transform] 一つ一つ光らせる用のヒント画像配列
    /// </summary>
    [SerializeField]
    private Transform[] hints;
    /// <summary>
    /// Filled in Start from the PazzlePallet components under paretParent; ConfirmCompletePallet
    /// and ConfirmPalletColor both loop over it.
    /// </summary>
    [SerializeField]
    private PazzlePallet[] pallets;
    /// <summary>
    /// [Vector3] 画像サイズ格納国
    /// </summary>
    [SerializeField]
    private Vector3 size;
    /// <summary>
    /// [int] 一時退避カウント変数
    /// </summary>
    [HideInInspector]
    private int count;
    /// <summary>
    /// [int] ヒント光らせているステージ数
    /// </summary>
    [HideInInspector]
    private int hintNum;
    /// <summary>
    /// [bool] デバグ用：背景フレーム
    /// </summary>
    [SerializeField]
    private bool dFlag;
    /// <summary>
    /// [bool] デバグ用：ヒント部フレーム
    /// </summary>
    [SerializeField]
    private bool vFlag;
    /// <summary>
    /// [bool] デバグ用：デフォルトでステージを出さない
    /// </summary>
    [SerializeField]
    private bool sFlag;
    /// <summary>
    /// [bool] 横enable
    /// </summary>
    [SerializeField]
    private bool lFlag;
    /// <summary>
    /// [int] ステージ横幅
    /// </summary>
    [SerializeField]
    public int x;
    /// <summary>
    /// [int] ステージ縦幅
    /// </summary>
    [SerializeField]
    public int y;
    /// <summary>
    /// [Transform] フレーム親オブジェクト
    /// </summary>
    [SerializeField]
    private Transform frameParent;
    /// <summary>
    /// [Transform] ヒント親オブジェクト
    /// </summary>
    [SerializeField]
    private Transform hintParent;
    /// <summary>
    /// [Transform] パレット親オブジェクト
    /// </summary>
    [SerializeField]
    private Transform paretParent;
    /// <summary>
    /// [GameObject] ブロックprefab
    /// </summary>
    [SerializeField]
    private GameObject blockPrefab;
    /// <summary>
    /// [GameObject] ヒントブロックprefab
    /// </summary>
    [SerializeField]
    private GameObject hintBlockPrefab;
    /// <summary>
    /// [int] ピースマスク
    /// </summary>
    [SerializeField]
    private int pieceMaskNum;
    /// <summary>
    /// [LayerMask] ピースレイヤーマスク
    /// </summary>
    [SerializeField]
    private LayerMask pieceLayerMask;

    /// <summary>
    /// フレーム、ヒント、パレットを取得
    /// ヒント画像の大きさを初期化して非表示に
    /// </summary>
    void Start() {
        // Only active children tagged FRAME count as cells to fill. GetComponentsInChildren
        // includes the parent itself, which is kept only if it carries the tag too.
        this.frameTrans = this.frameParent.GetComponentsInChildren<Transform>(false).Where(c => c.tag == "FRAME").ToArray();
        if (this.debug) {
            this.hintTrans = this.hintParent.GetComponentsInChildren<Transform>(false).Where(c => c.tag == "FRAME").ToArray();
        } else {
            // Outside debug mode the Hint images are gathered by name prefix, given scale 1 and
            // hidden until PazzleHint reveals them. In debug mode hints keeps its serialized
            // value, and PazzleHint then uses that array.
            this.hints = this.hintParent.GetComponentsInChildren<Transform>(false).Where(c => c.name.StartsWith("Hint")).ToArray();
            for (int i = 0; i < this.hints.Length; i++) {
                this.hints[i].setScaleXY(1);
                this.hints[i].gameObject.SetActive(false);
            }
        }
        this.pallets = this.paretParent.GetComponentsInChildren<PazzlePallet>();
        this.hintNum = 0;
        // The LayerMask converts to its bit mask, which the Physics2D overlap calls take as their
        // layerMask argument.
        this.pieceMaskNum = (int)this.pieceLayerMask;
    }

    /// <summary>
    /// パズルが完成しているかを判定
    /// </summary>
    /// <returns>完成：true；未完成：false</returns>
    public bool ConfirmCompletePazzle() {
        // Returns false at the first cell with no piece collider over it, so an empty frameTrans
        // counts as complete. The shared field count serves as the loop index.
        for (this.count = 0; this.count < this.frameTrans.Length; this.count++) {
            if (!Physics2D.OverlapPoint(this.frameTrans[this.count].position, this.pieceMaskNum)) return false;
        }
        return true;
    }

    /// <summary>
    /// パレットの色が正しいかを判定
    /// </summary>
    /// <returns>完成：true, 未完成：false</returns>
    public bool ConfirmCompletePallet() {
        // Every pallet must report its answer correct; with no pallets the result is true.
        for (int i = 0; i < this.pallets.Length; i++) {
            if (!this.pallets[i].ConfirmCorrect()) return false;
        }
        return true;
    }

    /// <summary>
    /// ヒントが表示されているかを判定
    /// </summary>
    /// <returns>すべて表示：true, 未完成：false</returns>
    public bool ConfirmPazzleHint() {
        // While a hint is animating this returns true, so the caller ignores the hint button until
        // OnComplete clears animeFlag. It also returns true once hintNum has reached the number of
        // hint images.
        return this.animeFlag || this.hintNum == this.hints.Length;
    }

    /// <summary>
    /// ヒントを一つ表示
    /// ヒント数を+1
    /// </summary>
    public void PazzleHint() {
        // Precondition: hintNum is below hints.Length, which PazzleManager checks through
        // ConfirmPazzleHint first. hintNum is only incremented in OnComplete, so the OnStart
        // lambda still activates the same image the tween scales. Example: the image starts at
        // scale 2, waits 0.5 s, then shrinks to 1 over 0.5 s with an overshoot.
        this.animeFlag = true;
        this.hints[this.hintNum].setScaleXY(2);
        this.hints[this.hintNum].DOScale(1, 0.5f).SetDelay(0.5f).SetEase(Ease.OutBack)
         .OnStart(() => this.hints[this.hintNum].gameObject.SetActive(true))
         .OnComplete(() => { this.hintNum++; this.animeFlag = false; Sound.instance.DONE_SE(); });
    }

    /// <summary>
    /// パレットの色を混合の色に
    /// </summary>
    public void ConfirmPalletColor() {
        for (int i = 0; i < this.pallets.Length; i++) {
            this.pallets[i].OnMixColor();
        }
    }

    /// <summary>
    /// ヒント表示のステージの初期化
    /// </summary>
    /// <param name="num">パズルピースの数</param>
    public void SetPazzleHint(int num) {
        // Adds one empty container per piece, named Hint0, Hint1 and so on, under hintParent. The
        // loop below puts each generated block under the child whose index is the piece's name
        // parsed as an integer.
        for (int i = 0; i < num; i++) {
            var obj = new GameObject("Hint" + i);
            obj.transform.parent = this.hintParent;
        }

        Collider2D[] colliders;
        Color color = Color.white;
        for (this.count = 0; this.count < this.frameTrans.Length; this.count++) {
            // Each covered frame cell produces a half-transparent block at the cell's position,
            // one block per overlapping piece collider.
            colliders = Physics2D.OverlapPointAll(this.frameTrans[this.count].position, this.pieceMaskNum);
            foreach (var c in colliders) {
                if (c) {
                    var hint = Instantiate(this.hintBlockPrefab);
                    hint.name = "Block_Hint";
                    hint.transform.position = this.frameTrans[this.count].position;
                    // colorNum 0 copies the colour of the piece's first block sprite, and the
                    // named colours use fixed values; violet, for example, becomes (0.502, 0,
                    // 0.502). Because color is declared outside the loop, a colorNum that matches
                    // no case reuses the previous block's colour, which is white for the first
                    // block.
                    switch (c.GetComponent<PazzlePiece>().colorNum) {
                        case 0:
                            color = c.GetComponent<PazzlePiece>().blockTrans.GetChild(0).GetComponent<SpriteRenderer>().color;
                            break;
                        case (int)AppValue.Color.RED:
                            color = Color.red;
                            break;
                        case (int)AppValue.Color.BLUE:
                            color = Color.blue;
                            break;
                        case (int)AppValue.Color.YELLOW:
                            color = Color.yellow;
                            break;
                        case (int)AppValue.Color.VIOLET:
                            color = new Color(128 / 255f, 0, 128 / 255f);
                            break;
                        case (int)AppValue.Color.ORANGE:
                            color = new Color(1, 128 / 255f, 0);
                            break;
                        case (int)AppValue.Color.GREEN:
                            color = Color.green;
                            break;
                    }
                    // Alpha 0.5 applies to every branch, including colours copied from the piece.
                    color.a = 0.5f;
                    hint.GetComponent<SpriteRenderer>().color = color;
                    hint.transform.parent = hintParent.GetChild(int.Parse(c.name));
                }
            }
        }
    }
}
