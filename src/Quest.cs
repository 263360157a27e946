/*
 * Keeps a running count per QuestType and a received flag per quest in PlayerPrefs. The On…Quest
 * methods add to a count, save it and call confirmQuest, which enables the buttons of quests that
 * are reached but not yet received and turns on the home badge. A quest button calls
 * OnSelectQuest, which records the chosen quest and shows the confirmation dialog; GetRewardItem
 * later pays the reward and marks that quest as received.
 */
using UnityEngine;

/// <summary>
/// チャレンジ画面。タイプごとの回数と受け取り済みの報酬を保存する
/// </summary>
public class Quest : MonoBehaviour {

	const string QUEST_COUNTS = "QUEST_COUNTS";
	const string QUEST_GETS = "QUEST_GETS";

	/// <summary> チャレンジ（questBtns, questLBs と同じ並び） </summary>
	[SerializeField] private QuestData[] questDatas;
	[SerializeField] private UIButton[] questBtns;
	/// <summary> 進み具合の表示 </summary>
	[SerializeField] private UILabel[] questLBs;
	/// <summary> ホームメニューのバッジ </summary>
	[SerializeField] private GameObject homeBadge;

	/// <summary> QuestType ごとの回数 </summary>
	[SerializeField] private int[] counts;
	/// <summary> 受け取り済みなら 1 </summary>
	[SerializeField] private int[] gets;

	/// <summary> 選ばれたチャレンジ（QuestDialog が読む） </summary>
	public QuestData data = new QuestData();
	private int selectID;

	public static Quest Instance { get; private set; }

	void Awake(){
		Instance = this;
		// counts gets one slot per QuestType name, so (int)type indexes it directly. gets gets one
		// slot per quest, zero-filled when nothing is saved yet.
		counts = PlayerPrefsX.GetIntArray(QUEST_COUNTS, 0, System.Enum.GetNames(typeof(QuestType)).Length);
		gets = PlayerPrefsX.GetIntArray(QUEST_GETS, 0, questDatas.Length);
		confirmQuest();
	}

	public void OnCoinQuest(int amount){ addCount(QuestType.Coin, amount); }
	public void OnItemGetQuest(){ addCount(QuestType.Item, 1); }
	public void OnMovieQuest(){ addCount(QuestType.Movie, 1); }
	public void OnHintQuest(){ addCount(QuestType.Hint, 1); }
	public void OnPazzleQuest(){ addCount(QuestType.PazzleClear, 1); }

	private void addCount(QuestType type, int amount){
		counts[(int)type] += amount;
		PlayerPrefsX.SetIntArray(QUEST_COUNTS, counts);
		confirmQuest();
	}

	/// <summary>
	/// 達成して未受け取りのチャレンジのボタンを有効にし、１つでもあればバッジを出す
	/// </summary>
	private void confirmQuest(){
		bool badge = false;
		for(int i = 0; i < questDatas.Length; i++){
			int count = counts[(int)questDatas[i].questType];
			int need = questDatas[i].clearCount;
			// A quest is reached only while it is unreceived and the count meets clearCount, so a
			// paid quest never re-enables its button.
			bool reached = gets[i] == 0 && count >= need;
			questBtns[i].isEnabled = reached;
			// The shown progress is capped at the target; a count of 7 with clearCount 5 reads
			// "5/5".
			questLBs[i].text = string.Format("{0}/{1}", Mathf.Min(count, need), need);
			badge |= reached;
		}
		homeBadge.SetActive(badge);
	}

	/// <summary>
	/// チャレンジのボタンから呼ぶ。押されたボタンのチャレンジを選んでダイアログを出す
	/// </summary>
	public void OnSelectQuest(){
		// Finds the quest by the pressed button's position, so questBtns must be in the same order
		// as questDatas.
		selectID = System.Array.IndexOf(questBtns, UIButton.current);
		data = questDatas[selectID];
		GameManager.Instance.common.showConfirmQuestDialog();
	}

	/// <summary>
	/// 報酬を受け取る。受け取り済みなら何もしない
	/// </summary>
	public void GetRewardItem(){
		// selectID comes from the last OnSelectQuest, so a second call for the same quest pays
		// nothing.
		if(gets[selectID] == 1) { return; }
		gets[selectID] = 1;
		PlayerPrefsX.SetIntArray(QUEST_GETS, gets);

		// itemType 0 pays coins; any other value pays hints.
		if(data.itemType == 0){
			AppManager.Instance.AddCoin(data.itemCount);
			AppManager.Instance.UpdateCoinsEffect();
		}else{
			AppManager.Instance.AddHint(data.itemCount);
			AppManager.Instance.UpdateHintEffect();
		}
		confirmQuest();
	}
}
