using UnityEngine;
using DG.Tweening;

/// <summary>
/// パズルのピース
/// 名前はピース番号、タグはPIECE。ブロックごとのBoxCollider2Dをこのオブジェクトに持つ
/// </summary>
public class PazzlePiece : MonoBehaviour {

    /// <summary>
    /// [float] ドラッグ中のZ（Pazzleの選択欄判定 minDepth -3 より手前）
    /// </summary>
    private const float MOVE_Z = -5f;

    /// <summary>
    /// [int] ピースのColor Enum（0は色なし）
    /// </summary>
    public int colorNum;
    /// <summary>
    /// [Transform] ブロック親オブジェクト
    /// </summary>
    public Transform blockTrans;
    /// <summary>
    /// [bool] 回転できるか
    /// </summary>
    [SerializeField]
    private bool rotateFlag;
    /// <summary>
    /// [bool] 反転できるか
    /// </summary>
    [SerializeField]
    private bool reverseFlag;
    /// <summary>
    /// [GameObject] 選択時に出すリング
    /// </summary>
    [SerializeField]
    private GameObject ring;
    /// <summary>
    /// [GameObject] リングの回転部（Circumference）
    /// </summary>
    [SerializeField]
    private GameObject circumference;
    /// <summary>
    /// [GameObject] リングの反転部（X、Yの親）
    /// </summary>
    [SerializeField]
    private GameObject reverse;
    /// <summary>
    /// [float] 選択欄でのサイズ
    /// </summary>
    [SerializeField]
    private float choicesScale = 0.5f;
    /// <summary>
    /// [LayerMask] フレームレイヤーマスク
    /// </summary>
    [SerializeField]
    private LayerMask frameLayerMask;

    /// <summary>
    /// [Vector3] 掴んだ位置
    /// </summary>
    private Vector3 defPos;
    /// <summary>
    /// [Vector3] 掴んだときのサイズ
    /// </summary>
    private Vector3 defScale;
    /// <summary>
    /// [Vector3] タッチ位置とのずれ
    /// </summary>
    private Vector3 offset;
    /// <summary>
    /// [Vector2] 反転のタッチ開始位置
    /// </summary>
    private Vector2 downPos;
    /// <summary>
    /// [float] 回転のタッチ開始角度
    /// </summary>
    private float downAngle;
    /// <summary>
    /// [float] 回転開始時の角度
    /// </summary>
    private float defAngle;
    /// <summary>
    /// [int] 0:回転 1:X反転 2:Y反転 3:反転済み
    /// </summary>
    private int rotateMode;

    /// <summary>
    /// 選択：リングを出す
    /// </summary>
    public void Select() {
        this.ring.SetActive(true);
        this.circumference.SetActive(this.rotateFlag);
        this.reverse.SetActive(this.reverseFlag);
    }

    /// <summary>
    /// 選択解除：リングを消す
    /// </summary>
    public void Cancel() {
        this.ring.SetActive(false);
    }

    /// <summary>
    /// 移動開始
    /// </summary>
    /// <param name="pos">タッチ位置</param>
    public void MoveDown(Vector3 pos) {
        this.defPos = this.transform.position;
        this.defScale = this.transform.localScale;
        this.offset = this.defPos - pos;
    }

    /// <summary>
    /// 移動中：原寸で手前に
    /// </summary>
    /// <param name="pos">タッチ位置</param>
    public void MovePress(Vector3 pos) {
        this.transform.position = new Vector3(pos.x + this.offset.x, pos.y + this.offset.y, MOVE_Z);
        this.SetScale(1);
    }

    /// <summary>
    /// 移動終了
    /// </summary>
    /// <returns>すべてのブロックがフレーム上：true</returns>
    public bool MoveUp() {
        return this.ConfirmFrame();
    }

    /// <summary>
    /// フレームに合わせて置く
    /// </summary>
    public void Fit() {
        this.Snap();
        this.Cancel();
    }

    /// <summary>
    /// 掴んだ位置に戻す
    /// </summary>
    public void MoveDefPos() {
        this.transform.position = this.defPos;
        this.transform.localScale = this.defScale;
    }

    /// <summary>
    /// 選択欄に戻す（位置はPazzle.SortPieceが動かす）
    /// </summary>
    public void BackChoices() {
        this.SetScale(this.choicesScale);
        this.Cancel();
    }

    /// <summary>
    /// 回転開始（リング）
    /// </summary>
    /// <param name="pos">タッチ位置</param>
    public void RotateDown(Vector3 pos) {
        this.rotateMode = 0;
        this.downAngle = this.GetAngle(pos);
        this.defAngle = this.transform.eulerAngles.z;
    }

    /// <summary>
    /// 反転開始（X、Y）
    /// </summary>
    /// <param name="x">X反転：true、Y反転：false</param>
    /// <param name="pos">タッチ位置</param>
    public void RotateDown(bool x, Vector3 pos) {
        this.rotateMode = x ? 1 : 2;
        this.downPos = pos;
    }

    /// <summary>
    /// 回転中：指に合わせて回す、なぞったら一度だけ反転
    /// </summary>
    /// <param name="pos">タッチ位置</param>
    public void RotatePress(Vector3 pos) {
        if (this.rotateMode == 0) {
            this.transform.setRotateZ(this.defAngle + this.GetAngle(pos) - this.downAngle);
        } else if (this.rotateMode != 3 && Vector2.Distance(this.downPos, pos) >= 0.2f) {
            Vector3 scale = this.transform.localScale;
            if (this.rotateMode == 1) scale.x = -scale.x;
            else scale.y = -scale.y;
            this.transform.localScale = scale;
            this.rotateMode = 3;
        }
    }

    /// <summary>
    /// 回転終了：90°単位にそろえる
    /// </summary>
    /// <returns>フレーム上のピースがまだフレームに収まる：true（フレームに合わせる）</returns>
    public bool RotateUp() {
        if (this.rotateMode == 0) {
            this.transform.setRotateZ(Mathf.Round(this.transform.eulerAngles.z / 90) * 90);
        }
        if (this.transform.parent.tag != "MOVEPARENT" || !this.ConfirmFrame()) return false;
        this.Snap();
        return true;
    }

    /// <summary>
    /// 選択欄の位置に回転・反転なしで戻す
    /// </summary>
    /// <param name="pos">選択欄の位置</param>
    public void Reset(Vector2 pos) {
        this.transform.position = pos;
        this.transform.setRotateZ(0);
        this.transform.localScale = new Vector3(this.choicesScale, this.choicesScale, 1);
        this.Cancel();
    }

    /// <summary>
    /// ピースを出す
    /// </summary>
    public void ShowPiece() {
        this.transform.DOScale(new Vector3(this.choicesScale, this.choicesScale, 1), 0.25f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// すべてのブロックがフレームのマス上にあるかを判定
    /// </summary>
    private bool ConfirmFrame() {
        for (int i = 0; i < this.blockTrans.childCount; i++) {
            if (!Physics2D.OverlapPoint(this.blockTrans.GetChild(i).position, (int)this.frameLayerMask)) return false;
        }
        return true;
    }

    /// <summary>
    /// 最初のブロックをその下のマスの中心に合わせて置く
    /// </summary>
    private void Snap() {
        Vector3 block = this.blockTrans.GetChild(0).position;
        Collider2D cell = Physics2D.OverlapPoint(block, (int)this.frameLayerMask);
        Vector3 pos = this.transform.position;
        if (cell) pos += cell.transform.position - block;
        pos.z = 0;
        this.transform.position = pos;
    }

    /// <summary>
    /// 反転を保ったままサイズを変える
    /// </summary>
    private void SetScale(float s) {
        Vector3 scale = this.transform.localScale;
        this.transform.localScale = new Vector3(scale.x < 0 ? -s : s, scale.y < 0 ? -s : s, 1);
    }

    /// <summary>
    /// ピースの中心から見たタッチ位置の角度
    /// </summary>
    private float GetAngle(Vector2 pos) {
        return Mathf.Atan2(pos.y - this.transform.position.y, pos.x - this.transform.position.x) * Mathf.Rad2Deg;
    }
}
