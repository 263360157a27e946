/*
 * Shows the items that one story quest needs and decides whether the quest is complete.
 * initClearConfrim fills in the sprites and counts, recounts existing check marks and then runs
 * clearConfrim. clearConfrim ticks each item the player owns enough of, according to MakeOver.
 * Once every required item is ticked, the entry is marked cleared, its watch button is enabled,
 * and confirmStory can open the matching story. The debug variants tick items without checking
 * ownership.
 */
using UnityEngine;

/// <summary>
/// ストーリークリア用のリスト表示
/// </summary>
public class ItemStoryList : MonoBehaviour
{
    /// <summary>　デバッグ用 </summary>
    [SerializeField] private bool debugFlag;

    /// <summary> クリア済みか </summary>
    [SerializeField] private bool clearFlag;
    /// <summary> クエスト用ID </summary>
    [SerializeField] private int storyQuestID;
    /// <summary> アイテム所持数 </summary>
    [SerializeField] private int clearCount;

    /// <summary> 表示用グリッド </summary>
    [SerializeField] private UIGrid grid;
    /// <summary> クエスト文 </summary>
    [SerializeField] private UILabel numLB;

    /// <summary> クリアに必要なアイテムのID </summary>
    [SerializeField] private int[] itemIDs;
    /// <summary> クリアに必要なアイテムの数 </summary>
    [SerializeField] private int[] itemCounts;

    /// <summary> クリアマーク </summary>
    [SerializeField] private GameObject[] checks;
    /// <summary> アイテムのスプライト </summary>
    [SerializeField] private UISprite[] itemSPs;
    /// <summary> アイテムの数表示 </summary>
    [SerializeField] private UILabel[] numLBs;

    /// <summary> 見るボタン </summary>
    [SerializeField] private UIButton watchBtn;
    /// <summary> クリアマーク </summary>
    [SerializeField] private GameObject label;
    /// <summary> NewMark </summary>
    [SerializeField] private GameObject newMark;

    /// <summary>
    /// checks, itemCounts and numLBs are read at every index below itemIDs.Length, so they need at
    /// least that many entries. Sprite slots beyond itemIDs.Length are hidden.
    /// </summary>
    public bool initClearConfrim(bool newFlag)
    {
        // アイテム総数をリセット
        clearCount = 0;

        // 各要素を設定
        for (int a = 0; a < itemSPs.Length; a++)
        {
            if(a < itemIDs.Length)
            {
                itemSPs[a].spriteName = AppValue.Instance.GetItemSpriteName(itemIDs[a]);
                numLBs[a].text = itemCounts[a].ToString();
                // 前回までに付いたチェックは数え直す
                if (checks[a].activeSelf) { clearCount++; }
            }
            else
            {
                itemSPs[a].gameObject.SetActive(false);
            }
        }

        // 表示調整 & クリア確認
        grid.Reposition();
        // Returns newFlag when the quest is or becomes cleared, and false otherwise.
        return clearConfrim(newFlag);
    }

    public bool DebugAnLockClearConfrim(bool newFlag)
    {
        return debugClearConfirm(newFlag);
    }

    /// <summary>
    /// クリア確認
    /// </summary>
    public bool clearConfrim(bool newFlag)
    {
        // Once cleared, the entry is not checked again and simply passes newFlag back.
        if (clearFlag) { return newFlag; }

        for (int a = 0; a < itemIDs.Length; a++)
        {
            clearCheck(a);
        }

        // Example: with three required items, one ticked earlier (clearCount 1) and two now owned
        // in full, clearCount reaches 3 and the quest clears. An empty itemIDs clears at once,
        // because 0 >= 0.
        if (clearCount >= itemIDs.Length)
        {
            clearFlag = true;
            label.SetActive(true);
            watchBtn.isEnabled = true;
            watchBtn.normalSprite = "common_button";
            newMark.SetActive(newFlag);
            return newFlag;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// クリア確認
    /// </summary>
    public bool debugClearConfirm(bool newFlag)
    {
        // Same as clearConfrim except that every unticked item is ticked regardless of ownership,
        // so an uncleared entry always clears on its first call.
        if (clearFlag) { return newFlag; }

        for (int a = 0; a < itemIDs.Length; a++)
        {
            debugClearCheck(a);
        }

        if (clearCount >= itemIDs.Length)
        {
            clearFlag = true;
            label.SetActive(true);
            watchBtn.isEnabled = true;
            watchBtn.normalSprite = "common_button";
            newMark.SetActive(newFlag);
            return newFlag;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// １ステージ内のチェック
    /// </summary>
    private void clearCheck(int num)
    {
        // 未クリア状態で、保有アイテム数が必要数を満たしているか?
        if (!checks[num].activeSelf &&
             MakeOver.Instance.EnoughOwnedItem(itemIDs[num], itemCounts[num]))
        {
            // Only unticked items add to the count, so repeated checks never count an item twice.
            clearCount++;
            checks[num].SetActive(true);
        }
    }

    /// <summary>
    /// １ステージ内のチェック
    /// </summary>
    private void debugClearCheck(int num)
    {
        // 未クリア状態であれば
        if (!checks[num].activeSelf)
        {
            clearCount++;
            checks[num].SetActive(true);
        }
    }


    /// <summary>
    /// クエストクリア時にイベントを見る
    /// </summary>
    public void confirmStory()
    {
        // セットされたアイテム数が、アイテム配列長以上であれば
        if(clearCount >= itemIDs.Length)
        {
            // Newマークが有効であれば消しておく
            if(newMark.activeSelf == true) { newMark.SetActive(false); }

            // Reached only when every required item has been ticked, the same threshold
            // clearConfrim uses.
            Sound.instance.DECISION_SE();
            Story.Instance.showItemStory(storyQuestID);
        }
        else
        {
            Debug.Log("クエストがまだ達成されていません！");
        }
    }
}
