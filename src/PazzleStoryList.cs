using UnityEngine;

/// <summary>
/// パズルストーリー用のリスト表示
/// </summary>
public class PazzleStoryList : MonoBehaviour
{
    /// <summary> クリア済みか </summary>
    [SerializeField] private bool clearFlag;
    /// <summary> ストーリーID </summary>
    [SerializeField] private int storyID;
    /// <summary> 対象のコース </summary>
    [SerializeField] private int courseID;
    /// <summary> 解放に必要なクリア数 </summary>
    [SerializeField] private int clearCount;

    /// <summary> 見るボタン </summary>
    [SerializeField] private UIButton watchBtn;
    /// <summary> クリアマーク </summary>
    [SerializeField] private GameObject label;
    /// <summary> NewMark </summary>
    [SerializeField] private GameObject newMark;

    /// <summary>
    /// 起動時のクリア確認
    /// </summary>
    public bool initClearConfrim(bool newFlag)
    {
        return clearConfirm(courseID, newFlag);
    }

    /// <summary>
    /// クリアに関係なく解放する
    /// </summary>
    public bool DebugAnLockClearConfrim(bool newFlag)
    {
        if (clearFlag) { return newFlag; }
        return anLock(newFlag);
    }

    /// <summary>
    /// クリア確認。クリアしたコースのものだけ確認する
    /// </summary>
    public bool clearConfirm(int courseID, bool newFlag)
    {
        // 解放済みなら newFlag をそのまま返す
        if (clearFlag) { return newFlag; }

        if (this.courseID == courseID && Pazzle.Instance.GetClearCount(courseID) >= clearCount)
        {
            return anLock(newFlag);
        }
        return false;
    }

    /// <summary>
    /// 解放
    /// </summary>
    private bool anLock(bool newFlag)
    {
        clearFlag = true;
        label.SetActive(true);
        watchBtn.isEnabled = true;
        watchBtn.normalSprite = "common_button";
        newMark.SetActive(newFlag);
        return newFlag;
    }

    /// <summary>
    /// 解放済みならストーリーを見る
    /// </summary>
    public void confirmStory()
    {
        if (clearFlag)
        {
            // Newマークが有効であれば消しておく
            if (newMark.activeSelf == true) { newMark.SetActive(false); }

            Sound.instance.DECISION_SE();
            Story.Instance.showPazzleStory(storyID);
        }
        else
        {
            Debug.Log("クエストがまだ達成されていません！");
        }
    }
}
