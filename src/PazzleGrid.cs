using UnityEngine;
/// <summary>
/// パレット用グリッド子要素の位置の設定
/// </summary>
public class PazzleGrid : MonoBehaviour {

    [SerializeField]
    private bool vFlag;
    /// <summary>
    /// [int] 列数
    /// </summary>
    [SerializeField]
    private int column;
    /// <summary>
    /// [int] 固定数：2*, 2行固定
    /// </summary>
    [SerializeField]
    private int fixChildCount;
    /// <summary>
    /// [Transform] 右上座標
    /// </summary>
    [SerializeField]
    private Transform TOPRIGHT;
    /// <summary>
    /// [Transform] 左下座標
    /// </summary>
    [SerializeField]
    private Transform BOTTOMLEFT;
    /// <summary>
    /// [float] 固定横幅
    /// </summary>
    [SerializeField]
    private float fixWidth;
    /// <summary>
    /// [float] 固定高さ
    /// </summary>
    [SerializeField]
    private float fixHight;

    /// <summary>
    /// 子要素(pzl_g)の位置を設定
    /// </summary>
    private void setPosition() {
        // Children are placed in row-major order across two fixed rows, so the object needs at
        // least 2 * column children.
        int count = 0;
        for (int j = 0; j < 2; j++) {
            for (int i = 0; i < this.column; i++) {
                // Steps are fixed quarters of the range, so only column values up to 5 stay inside
                // ±fixWidth; e.g. fixWidth 4 gives i = 0 at -4, plus 1 offset → -3.
                float x = Mathf.Lerp(-this.fixWidth, this.fixWidth, i / 4.0f);
                // j / 2 puts the rows at -fixHight and 0; adding fixHight / 2 centres them, e.g.
                // fixHight 2 gives rows at -1 and 1.
                float y = Mathf.Lerp(-this.fixHight, this.fixHight, j / 2.0f);
                this.transform.GetChild(count++).setLocalPositionXY(x + fixWidth / 4, y + fixHight / 2);
            }
        }
    }
}
