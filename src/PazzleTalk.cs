using UnityEngine;

/// <summary>
/// パズル中のアドバイス（ふきだし）を管理
/// </summary>
public class PazzleTalk : MonoBehaviour {

    /// <summary>
    /// [string] クリアにならないときのセリフ
    /// </summary>
    private const string NO_CLEAR_TALK = "★マークの色がちがうみたい…\n色を重ねて同じ色を作ってね！";

    /// <summary>
    /// [GameObject] ふきだし
    /// </summary>
    [SerializeField]
    private GameObject balloon;
    /// <summary>
    /// [UILabel] ふきだしのセリフ
    /// </summary>
    [SerializeField]
    private UILabel talkLB;
    /// <summary>
    /// [float] ふきだしを出しておく時間
    /// </summary>
    [SerializeField]
    private float showTime = 3f;
    /// <summary>
    /// [string[]] アドバイスのセリフ（順番に出す）
    /// </summary>
    [SerializeField]
    private string[] movesTalks = {
        "ピースをタップするとリングが出るよ！\nリングをつかむと回転できるよ。",
        "リングをタテ・ヨコになぞると\nピースを反転できるよ！",
        "こまったときはヒントを見てみよう！",
        "やり直しボタンでピースを\n元の位置にもどせるよ。"
    };
    /// <summary>
    /// [int] 次に出すアドバイスの番号
    /// </summary>
    private int talkNum;

    /// <summary>
    /// アドバイスを出す
    /// </summary>
    public void showMovesTalk() {
        this.ShowTalk(this.movesTalks[this.talkNum]);
        this.talkNum = (this.talkNum + 1) % this.movesTalks.Length;
    }

    /// <summary>
    /// 全部置いたのに★の色が違うときのセリフを出す
    /// </summary>
    public void showNoClearTalk() {
        this.ShowTalk(NO_CLEAR_TALK);
    }

    /// <summary>
    /// ふきだしを出してshowTime後に消す
    /// </summary>
    private void ShowTalk(string text) {
        this.talkLB.text = text;
        this.balloon.SetActive(true);
        this.CancelInvoke("HideTalk");
        this.Invoke("HideTalk", this.showTime);
    }

    /// <summary>
    /// ふきだしを消す
    /// </summary>
    private void HideTalk() {
        this.balloon.SetActive(false);
    }
}
