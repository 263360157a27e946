/*
 * Drives a puzzle session: it lays the pieces out in the tray slots, turns pointer down, drag and
 * up events into selecting, moving, rotating and reordering pieces, and runs the clear sequence.
 * PazzleSetting finds the frame, stage and piece parents by tag and must run before any input
 * handler; the handlers also do nothing until the PazzleStart coroutine sets playFlag. The
 * handlers share selection state in piece, moveFlag, rotateFlag and directFlag. PazzleDown sets
 * that state, PazzleDrag forwards pointer positions to the piece, and PazzleUp resolves the drop
 * and resets it. After every accepted move or rotation the pallets are remixed and ConfirmClear
 * checks the board.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

/// <summary>
/// パズル管理
/// </summary>
public class PazzleManager : MonoBehaviour {

    /// <summary>
    /// [bool] 作るフラグ
    /// </summary>
    [SerializeField]
    private bool createFlag;
    /// <summary>
    /// [bool] 整列フラグ？？
    /// </summary>
    [SerializeField]
    private bool debugSortFlag;
    /// <summary>
    /// [bool] デバグ用ヒント光りフラグ
    /// </summary>
    [SerializeField]
    private bool debugHintFlag;
    /// <summary>
    /// [float] ゲームプレイヤーに出す転換速度
    /// </summary>
    [SerializeField]
    private float time;
    /// <summary>
    /// [int] 選択しているピースの数
    /// </summary>
    [SerializeField]
    private int selectNum;
    /// <summary>
    /// [int] パズルクリアされた回数
    /// </summary>
    [SerializeField]
    private int clearCount;
    /// <summary>
    /// [int] フリーヒント数
    /// </summary>
    [SerializeField]
    private int freeHint;
    /// <summary>
    /// [bool] チュートリアルかどうか
    /// </summary>
    /// <remarks>もう使っていない</remarks>
    [SerializeField]
    private bool tutorialFlag;
    /// <summary>
    /// [bool] プレイ中かどうか
    /// </summary>
    /// <value>プレイ中の場合はtrue、それ以外はfalse</value>
    [SerializeField]
    private bool playFlag;
    /// <summary>
    /// [bool] 直接ピースがタップされたときに有効になるフラグ
    /// </summary>
    /// <value>直接ピースがタップされたときはtrue、それ以外はfalse</value>
    [SerializeField]
    private bool directFlag;
    /// <summary>
    /// [bool] ステージクリア中かどうか
    /// </summary>
    /// <value>ステージクリア中はtrue、それ以外はfalse</value>
    [SerializeField]
    private bool stageClearFlag;
    /// <summary>
    /// [bool] ピースを移動中かどうか
    /// </summary>
    /// <value>移動中の場合はtrue、それ以外はfalse</value>
    [SerializeField]
    private bool moveFlag;
    /// <summary>
    /// [bool] ピースを回転中かどうか
    /// </summary>
    /// <value>回転中の場合はtrue、それ以外はfalse</value>
    [SerializeField]
    private bool rotateFlag;
    /// <summary>
    /// [PazzlePiece] 現在選択しているピースの格納変数
    /// </summary>
    [HideInInspector]
    private PazzlePiece piece;
    /// <summary>
    /// [PazzlePiece] 選択するピースをまとめるための配列変数
    /// </summary>
    [SerializeField]
    private PazzlePiece[] pieces;
    /// <summary>
    /// [Vector3] タップ位置格納変数
    /// </summary>
    [HideInInspector]
    private Vector3 touchPos;
    /// <summary>
    /// [Vector3] 一時退避変数
    /// </summary>
    [HideInInspector]
    private Vector3 tempPos;
    /// <summary>
    /// [Collider2D] 当り判定格納変数
    /// </summary>
    [HideInInspector]
    private Collider2D collider2d;
    /// <summary>
    /// [Transform] ピースの予定地
    /// </summary>
    [SerializeField]
    private Transform selectTrans;
    /// <summary>
    /// [int] パズルピースマスク
    /// </summary>
    [HideInInspector]
    private int pieceMaskNum;
    /// <summary>
    /// [LayerMask] パズルピースマスク
    /// </summary>
    [SerializeField]
    private LayerMask pieceLayerMask;
    /// <summary>
    /// [GameObject] クリア時に出すエフェクト格納変数
    /// </summary>
    [SerializeField]
    private GameObject particle;
    /// <summary>
    /// [PazzleTalk] ゲームプレイ中のアドバイスを管理する変数
    /// </summary>
    [SerializeField]
    private PazzleTalk talk;

    /// <summary>
    /// [PazzleFrame] クリア条件が格納される変数
    /// </summary>
    [SerializeField]
    public PazzleFrame frame;
    /// <summary>
    /// [Transform] ステージを格納する
    /// </summary>
    [SerializeField]
    private Transform stageTrans;
    /// <summary>
    /// [Transform] パズルピースを格納する
    /// </summary>
    [SerializeField]
    private Transform pieceTrans;
    /// <summary>
    /// [Transform] 移動したパズルピースを格納する
    /// </summary>
    [SerializeField]
    private Transform moveTrans;


    void Start() {
        this.pieceMaskNum = (int)this.pieceLayerMask;
        // Random.Range with int bounds excludes the upper bound, so clearCount starts between 0
        // and 3; ConfirmClear then cycles it through 1 to 5.
        this.clearCount = Random.Range(0, 4);

        // With createFlag the session starts at once. Otherwise only the repeating advice timer is
        // scheduled, and ShowTalk does nothing until playFlag is set.
        if (this.createFlag) {
            this.PazzleSetting();
            GameManager.Instance.common.switchPazzleUI(true);
            GameManager.Instance.common.setActiveLoginBtn(false);
        } else this.Invoke("ShowTalk", this.time);
    }

    /// <summary>
    /// リトライ用：コルーチンをキャンセル
    /// </summary>
    public void retryStage() {
        // Stops the ShowTalk chain, which otherwise keeps rescheduling itself.
        this.CancelInvoke("ShowTalk");
    }

    /// <summary>
    /// ステージ選択に戻る用？
    /// </summary>
    public void backSelect() {
        this.CancelInvoke("ShowTalk");
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// PazzleSetの有効化
    /// </summary>
    public void PazzleSetting() {
        this.gameObject.SetActive(true);
        // Each setup grants one free hint and looks up the scene objects again by tag, so the
        // references always point at the stage currently in the scene.
        this.freeHint = 1;
        GameManager.Instance.common.freeHint();
        GameManager.Instance.common.hideClearUI();
        this.frame = GameObject.FindGameObjectWithTag("PAZZLEFRAME").GetComponent<PazzleFrame>();
        this.stageTrans = GameObject.FindGameObjectWithTag("STAGE").transform;
        this.pieceTrans = GameObject.FindGameObjectWithTag("PIECEPARENT").transform;
        this.moveTrans = GameObject.FindGameObjectWithTag("MOVEPARENT").transform;

        //stage、cameraの位置を程良い位置に
        if (this.frame.x % 2 == 0) {
            // An even dimension is offset by half a unit and an odd one is not. For example,
            // frame.x = 4 puts the stage and camera at x = 0.5, while frame.x = 5 puts them at x =
            // 0. The same rule is applied to y below.
            this.stageTrans.setPositionX(0.5f);
            Camera.main.transform.setPositionX(0.5f);
        } else {
            this.stageTrans.setPositionX(0);
            Camera.main.transform.setPositionX(0);
        }
        if (this.frame.y % 2 == 0) {
            this.stageTrans.setPositionY(0.5f);
            Camera.main.transform.setPositionY(0.5f);
        } else {
            this.stageTrans.setPositionY(0);
            Camera.main.transform.setPositionY(0);
        }
        // pieces keeps the original tray order. PazzleDown indexes it by a piece's name parsed as
        // an integer, and resetPiece restores the tray children in this order.
        this.pieces = this.pieceTrans.GetComponentsInChildren<PazzlePiece>();

        //ピースをセット
        for (int i = 0; i < this.pieceTrans.childCount; i++) {
            // Tray child i goes to slot child i, so selectTrans needs at least as many children as
            // pieceTrans.
            Vector2 v = this.selectTrans.GetChild(i).position;
            this.pieceTrans.GetChild(i).position = v;
        }
        this.StartCoroutine ("PazzleStart");
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    private IEnumerator PazzleStart() {
        // Waits 1.75 s plus 0.5 s, 2.25 s in total, before showing the pieces and enabling input
        // through playFlag.
        yield return new WaitForSeconds(1.75f);
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < this.pieces.Length; i++) {
            this.pieces[i].ShowPiece();
        }
        this.playFlag = true;
    }

    /// <summary>
    /// ヒントボタンが押されたときの処理
    /// </summary>
    public void PazzleHint() {
        // Ignored while a hint tween runs or once every hint is shown, so a press in either case
        // does not use up the free hint.
        if (this.frame.ConfirmPazzleHint()) return;
        // When no free hint is left, the press has no effect here.
        if (this.freeHint > 0) {
            this.freeHint--;
            GameManager.Instance.common.updateHint(false);
            this.frame.PazzleHint();
        }
    }

    /// <summary>
    /// 動画再生後のコールバック?
    /// </summary>
    public void PazzleHintMovie() {
    }

    /// <summary>
    /// タップ位置の座標取得
    /// フレームorピースのタップで処理分岐
    /// </summary>
    public void PazzleDown() {
        if (!this.playFlag) return;

        // Unlike the drop test in PazzleUp, this probe uses no layer mask, so the tag of whatever
        // collider is hit decides the action.
        this.touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        this.collider2d = Physics2D.OverlapPoint(touchPos);
        if (this.collider2d) {
            switch (this.collider2d.tag) {
                case ("PIECE"):
                    Sound.instance.PIECE_SE();
                    // A piece on the board is selected directly; its name must parse to its index
                    // in pieces.
                    this.SelectPiece(true, this.pieces[int.Parse(this.collider2d.name)]);
                    break;
                case ("SELECT"):
                    // A slot's name is its index. A slot past the last tray piece holds nothing
                    // and cancels the selection; with three pieces left, for example, slot 4 is
                    // empty.
                    int count = int.Parse(this.collider2d.name);
                    if (this.pieceTrans.childCount > count) {
                        Sound.instance.PIECE_SE();
                        this.selectNum = count;
                        this.SelectPiece(false, this.pieceTrans.GetChild(this.selectNum).GetComponent<PazzlePiece>());
                    } else {
                        this.CancelPiece();
                    }
                    break;
                case ("X"):
                    Sound.instance.PIECE_SE();
                    // The rotation handles act on the current piece, so a piece must already be
                    // selected. X and Y pass true or false to RotateDown, and the circular handle
                    // uses the other overload.
                    this.rotateFlag = true;
                    this.moveFlag = false;
                    this.piece.RotateDown(true, this.touchPos);
                    break;
                case ("Y"):
                    Sound.instance.PIECE_SE();
                    this.rotateFlag = true;
                    this.moveFlag = false;
                    this.piece.RotateDown(false, this.touchPos);
                    break;
                case ("Circumference"):
                    Sound.instance.PIECE_SE();
                    this.rotateFlag = true;
                    this.moveFlag = false;
                    this.piece.RotateDown(this.touchPos);
                    break;
                default:
                    // Any other collider, or no collider at all, drops the selection.
                    this.CancelPiece();
                    break;
            }
        } else this.CancelPiece();
    }

    /// <summary>
    /// Down→Drag→Upの間の移動処理
    /// </summary>
    public void PazzleDrag() {
        // Moving takes priority over rotating; with neither flag set the drag is ignored.
        if (this.moveFlag) {
            this.touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            this.piece.MovePress(this.touchPos);
        } else if (this.rotateFlag) {
            this.touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            this.piece.RotatePress(this.touchPos);
        }
    }

    /// <summary>
    /// Drag終了時処理
    /// フラグ条件によって処理を変更
    /// </summary>
    public void PazzleUp() {
        if (this.moveFlag) {
            // Only PazzleDrag updates touchPos, so equality with the position saved in SelectPiece
            // means a tap without a drag. In that case the piece stays selected and moveFlag stays
            // set.
            if (this.tempPos == this.touchPos) return;
            // An accepted drop from the tray reparents the piece to moveTrans, which shrinks
            // pieceTrans. The pieces after it, from selectNum to the new end, each slide down one
            // slot.
            if (this.piece.MoveUp()) {
                Sound.instance.PIECE_SE();
                if (!this.directFlag) {
                    this.piece.transform.parent = this.moveTrans;
                    this.SortPiece(this.selectNum, this.pieceTrans.childCount);
                }
                this.piece.Fit();
                this.frame.ConfirmPalletColor();
                this.ConfirmClear();
            } else {
                // A rejected drop is tested against the piece layer mask with a minimum depth of
                // -3. If nothing is hit, the piece goes back to where it was picked up.
                this.collider2d = Physics2D.OverlapPoint(this.touchPos, this.pieceMaskNum, -3);
                if (this.collider2d == null) {
                    Sound.instance.PIECE_SE();
                    this.piece.MoveDefPos();
                    this.piece.Cancel();
                } else if (this.collider2d.tag == "SELECT") {
                    Sound.instance.PIECE_SE();
                    if (this.directFlag) {
                        // For a board piece dropped on the tray, the slot index is clamped to the
                        // tray's count before reparenting, so dropping past the last piece appends
                        // it. Example: with three tray pieces, slot 5 gives count 3, and only the
                        // new last child is moved.
                        int count = Mathf.Min(int.Parse(this.collider2d.name), this.pieceTrans.childCount);
                        this.piece.transform.parent = this.pieceTrans;
                        this.piece.transform.SetSiblingIndex(count);
                        this.SortPiece(count, this.pieceTrans.childCount);
                        this.piece.BackChoices();
                        this.frame.ConfirmPalletColor();
                    } else {
                        // Reordering inside the tray clamps to the last existing index and re-lays
                        // only the range between the old and new positions. Example: with five
                        // pieces, selectNum 1 dropped on slot 3 makes the piece child 3, and
                        // SortPiece(1, 4) re-lays slots 1 to 3.
                        int count = Mathf.Min(int.Parse(this.collider2d.name), this.pieceTrans.childCount - 1);
                        if (this.selectNum != count) {
                            this.piece.transform.SetSiblingIndex(count);
                            if (count < this.selectNum) {
                                // Moving a piece earlier re-lays slots count through selectNum
                                // inclusive; selectNum is clamped so the range stays inside the
                                // tray.
                                this.selectNum = Mathf.Min(this.selectNum, this.pieceTrans.childCount - 1);
                                this.SortPiece(count, this.selectNum + 1);
                            } else this.SortPiece(this.selectNum, count + 1);
                            this.piece.BackChoices();
                        } else {
                            this.piece.MoveDefPos();
                            this.piece.Cancel();
                        }
                    }
                } else {
                    this.piece.MoveDefPos();
                    this.piece.Cancel();
                }
            }
            // Every drop outcome ends the selection. The rotate branch does not: it leaves piece
            // and rotateFlag set, so the same piece can be rotated again.
            this.piece = null;
            this.moveFlag = false;
            this.rotateFlag = false;
            this.directFlag = false;
        } else if (this.rotateFlag) {
            // Remixing and the clear check only follow a rotation that RotateUp accepts.
            if (this.piece.RotateUp()) {
                Sound.instance.PIECE_SE();
                this.frame.ConfirmPalletColor();
                this.ConfirmClear();
            }
        }
    }

    /// <summary>
    /// ピースのタップ落下処理時
    /// 選択したピース位置に代入
    /// </summary>
    /// <param name="direct">Bool値</param>
    /// <param name="p">PazzlePiece</param>
    private void SelectPiece(bool direct, PazzlePiece p) {
        // Pressing the piece that is already selected keeps its directFlag, while a different
        // piece cancels the old one first. In every case a move starts.
        if (this.piece == null) {
            this.piece = p;
            this.directFlag = direct;
            this.piece.Select();
        } else if (this.piece.name != p.name) {
            this.CancelPiece();
            this.piece = p;
            this.directFlag = direct;
            this.piece.Select();
        }
        // Saved so PazzleUp can tell a tap from a drag.
        this.tempPos = this.touchPos;
        this.moveFlag = true;
        this.piece.MoveDown(this.touchPos);
    }

    /// <summary>
    /// ピース選択処理の初期化
    /// </summary>
    private void CancelPiece() {
        // Does nothing when no piece is selected.
        if (this.piece) {
            this.piece.Cancel();
            this.piece = null;
            this.moveFlag = false;
            this.rotateFlag = false;
            this.directFlag = false;
        }
    }

    /// <summary>
    /// ピース整列関数
    /// </summary>
    /// <param name="from">始点</param>
    /// <param name="to">終点</param>
    private void SortPiece(int from, int to) {
        // Tweens tray child i to slot i over 0.1 s for every i in [from, to); to must not exceed
        // either parent's child count.
        for (int i = from; i < to; i++) {
            Vector2 v = this.selectTrans.GetChild(i).position;
            this.pieceTrans.GetChild(i).DOMove(v, 0.1f);
        }
    }

    /// <summary>
    /// 選択したピースの全初期化
    /// </summary>
    public void resetPiece() {
        this.piece = null;
        this.moveFlag = false;
        this.rotateFlag = false;
        // Returns every piece to the tray in the original pieces order at its slot position, then
        // remixes the pallets for the emptied board.
        for (int i = 0; i < this.pieces.Length; i++) {
            this.pieces[i].transform.parent = this.pieceTrans;
            this.pieces[i].transform.SetSiblingIndex(i);
            this.pieces[i].Reset(this.selectTrans.GetChild(i).position);
        }
        this.frame.ConfirmPalletColor();
    }

    /// <summary>
    /// ステージクリア判定
    /// </summary>
    private void ConfirmClear() {
        // A clear needs an empty tray, every frame cell covered and every pallet correct. A
        // covered board with wrong pallet colours shows the no-clear advice instead.
        if (this.pieceTrans.childCount <= 0) {
            if (this.frame.ConfirmCompletePazzle()) {
                if (this.frame.ConfirmCompletePallet()) {
                    this.playFlag = false;
                    this.CancelInvoke("ShowTalk");
                    this.clearCount++;
                    // clearCount cycles through 1 to 5; for example, 5 becomes 6 and wraps to 1.
                    if (this.clearCount == 6) this.clearCount = 1;
                    GameManager.Instance.common.switchPazzleUI(false);
                    this.StartCoroutine("Clear");
                    // With debugHintFlag, SetPazzleHint records the finished layout as hint
                    // blocks.
                    if (this.debugHintFlag) this.frame.SetPazzleHint(this.pieces.Length);
                } else this.talk.showNoClearTalk();
            }
        }
    }

    /// <summary>
    /// クリア処理
    /// </summary>
    private IEnumerator Clear() {
        // A piece still held when the board clears is fitted, and the selection state is reset.
        if (this.piece) {
            this.piece.Fit();
            this.piece = null;
            this.moveFlag = false;
            this.rotateFlag = false;
            this.directFlag = false;
        }
        yield return new WaitForSeconds(0.25f);
        // stageClearFlag shows the stage clear UI once and is then cleared. Otherwise the clear
        // sound, the result music and a 1.5 s particle effect come before the clear UI.
        if (this.stageClearFlag) {
            this.stageClearFlag = false;
            GameManager.Instance.common.showStageClearUI();
        } else {
            Sound.instance.CLEAR_SE();
            Sound.instance.RESULTBGM();
            this.particle.SetActive(true);
            yield return new WaitForSeconds(1.5f);
            this.particle.SetActive(false);
            GameManager.Instance.common.showClearUI();
        }
    }

    /// <summary>
    /// ゲームプレイ中の移動表示のオンオフを決める
    /// </summary>
    private void ShowTalk() {
        if (!this.playFlag) return;
        // While background is active the advice is skipped, but the timer is still rescheduled;
        // the chain ends once playFlag is false.
        if (GameManager.Instance.common.background.activeSelf) {
            this.Invoke("ShowTalk", this.time);
        } else {
            this.talk.showMovesTalk();
            this.Invoke("ShowTalk", this.time);
        }
    }
}
