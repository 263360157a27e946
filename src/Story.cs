/*
 * Tracks which story entries have been read and drives the "new" badges. Read counts per entry are
 * kept in two PlayerPrefsX int arrays, one per list, indexed like the list arrays. An entry counts
 * as new when its list item's confirm method returns true when told whether its read count is
 * zero. pNewCount and iNewCount feed the two badge methods, and homeBadge stays on while either is
 * above zero. Instance is only assigned in Start.
 */
using UnityEngine;
using DG.Tweening;

public class Story : MonoBehaviour {
	[SerializeField] private bool debugFlag;
	[SerializeField] private bool anLockDebugFlag;
	[SerializeField] private UISprite debugSP;

	const string STORY_READCOUNT_PAZZLE = "STORY_READCOUNT_PAZZLE";
	const string STORY_READCOUNT_ITEM = "STORY_READCOUNT_ITEM";
	[SerializeField] private int pNewCount;
	[SerializeField] private int iNewCount;
	[SerializeField] private int[] pReadCounts;
	[SerializeField] private int[] iReadCounts;

	[SerializeField] private UIButton pazzleTab;
	[SerializeField] private UIButton itemTab;
	[SerializeField] private UILabel tabLB;
	[SerializeField] private GameObject pazzleSv;
	[SerializeField] private GameObject itemSv;
	[SerializeField] private GameObject homeBadge;
	[SerializeField] private PazzleStoryList[] pazzleStoryList;
	[SerializeField] private ItemStoryList[] itemStoryList;
	[SerializeField] private GameObject pazzleBadge;
	[SerializeField] private GameObject itemBadge;

	/// <summary>
	/// Null until Start has run.
	/// </summary>
	public static Story Instance { get; private set; }

	public void Start(){
		Instance = this;
		OnPazzle();

		// Loaded under fixed keys, with a length taken from each list so index i lines up with the
		// list entries.
		pReadCounts = PlayerPrefsX.GetIntArray(STORY_READCOUNT_PAZZLE, 0, pazzleStoryList.Length);
		iReadCounts = PlayerPrefsX.GetIntArray(STORY_READCOUNT_ITEM, 0, itemStoryList.Length);

		for(int i = 0; i < pazzleStoryList.Length; i++){
			// The argument is true for an entry never read; a true result counts it as new.
			if(pazzleStoryList[i].initClearConfrim(pReadCounts[i] == 0)){
				pNewCount ++;
			}
		}
		for(int i = 0; i < itemStoryList.Length; i++){
			if(itemStoryList[i].initClearConfrim(iReadCounts[i] == 0)){
				iNewCount ++;
			}
		}
		confirmPazzleBadge();
		confirmItemBadge();
	}

	public void OnDebugAnLock(){
		if(anLockDebugFlag) { return; }
		anLockDebugFlag = !anLockDebugFlag;
		debugSP.spriteName = anLockDebugFlag ? "switch_on" : "switch_off";

		//デバッグで解放させる
		//このときにConfirmはしてもセーブはしない
		if(anLockDebugFlag){
			// The results are ignored here, so the counts and badges are left as they were.
			for(int i = 0; i < pazzleStoryList.Length; i++){
				if(pazzleStoryList[i].DebugAnLockClearConfrim(true)){
				}
			}
			for(int i = 0; i < itemStoryList.Length; i++){
				if(itemStoryList[i].DebugAnLockClearConfrim(true)){
				}
			}
		}else{
			pReadCounts = PlayerPrefsX.GetIntArray(STORY_READCOUNT_PAZZLE, 0, pazzleStoryList.Length);
			iReadCounts = PlayerPrefsX.GetIntArray(STORY_READCOUNT_ITEM, 0, itemStoryList.Length);
			for(int i = 0; i < pazzleStoryList.Length; i++){
				if(pazzleStoryList[i].initClearConfrim(pReadCounts[i] == 0)){
					pNewCount ++;
				}
			}
			for(int i = 0; i < itemStoryList.Length; i++){
				if(itemStoryList[i].initClearConfrim(iReadCounts[i] == 0)){
					iNewCount ++;
				}
			}
			confirmPazzleBadge();
			confirmItemBadge();
		}
	}

	public void OnPazzle(){
		pazzleSv.SetActive(true);
		// The active tab's button is disabled so it cannot be pressed again.
		pazzleTab.isEnabled = false;
		itemSv.SetActive(false);
		itemTab.isEnabled= true;

		tabLB.text = AppValue.Instance.STORY_PAZZLE_HEADER;
	}
	public void OnItem(){
		pazzleSv.SetActive(false);
		pazzleTab.isEnabled = true;
		itemSv.SetActive(true);
		itemTab.isEnabled= false;

		tabLB.text = AppValue.Instance.STORY_ITEM_HEADER;
	}

	public void confirmPazzleStory(int courseID){
		// Reset before recounting so repeated calls do not pile up.
		pNewCount = 0;
		for(int i = 0; i < pazzleStoryList.Length; i++){
			if(pazzleStoryList[i].clearConfirm(courseID, pReadCounts[i] == 0)){
				pNewCount ++;
			}
		}
		confirmPazzleBadge();
	}

	public void confirmItemStory(){
		iNewCount = 0;
		for(int i = 0; i < itemStoryList.Length; i++){
			if(itemStoryList[i].clearConfrim(iReadCounts[i] == 0)){
				iNewCount ++;
			}
		}
		Debug.Log("confirmItemStory");
		confirmItemBadge();
	}

	public void showPazzleStory(int id){
		if(!anLockDebugFlag){
			// Only the first read lowers the new count; for example, a count of 0 decrements and
			// becomes 1, and later reads only raise the stored count.
			if(pReadCounts[id] == 0){
				pNewCount --;
				confirmPazzleBadge();
			}
			pReadCounts[id] ++;
			// Saved on every read; skipped while debug unlock is on, so entries viewed then remain
			// new.
			PlayerPrefsX.SetIntArray(STORY_READCOUNT_PAZZLE, pReadCounts);
		}
		StoryView.setPazzleStory(id);
	}

	public void showItemStory(int id){
		if(!anLockDebugFlag){
			if(iReadCounts[id] == 0){
				Debug.Log("showItemStory");
				iNewCount --;
				confirmItemBadge();
			}
			iReadCounts[id] ++;
			PlayerPrefsX.SetIntArray(STORY_READCOUNT_ITEM, iReadCounts);
		}
		StoryView.setItemStory(id);
	}

	private void confirmPazzleBadge(){
		// homeBadge is shown if either count is above zero and hidden only when both are zero.
		if(pNewCount > 0){
			homeBadge.SetActive(true);
			pazzleBadge.SetActive(true);
		}
		else{
			pazzleBadge.SetActive(false);
			if(iNewCount == 0){
				homeBadge.SetActive(false);
			}
		}
	}
	private void confirmItemBadge(){
		// Mirrors confirmPazzleBadge with the two counts swapped.
		if(iNewCount > 0){
			homeBadge.SetActive(true);
			itemBadge.SetActive(true);
			Debug.Log("SHOW ITEM BADGE");
		}
		else{
			itemBadge.SetActive(false);
			Debug.Log("HIDE ITEM BADGE");
			if(pNewCount == 0){
				homeBadge.SetActive(false);
			}
		}
	}
}
