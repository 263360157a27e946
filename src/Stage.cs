/*
 * Drives a three-page level picker (easy, normal, hard) inside a horizontally scrolling panel.
 * SetStageSelect fills every page's buttons and clear-count labels from an SPArray, and
 * confirmAnLock refreshes one page after a clear. tempLv holds the current page index 0 to 2. It
 * is changed by the next and previous buttons, by ChangePosition, or by the centering component
 * when a drag settles, and each of these ends in ChangeBtns. Pages sit 700 units apart: the scroll
 * view moves by -700 per page while the panel clip offset moves by +700, so the viewport stays
 * aligned.
 */
using UnityEngine;
using DG.Tweening;

public class Stage : MonoBehaviour {
	[SerializeField] private bool debugFlag;
	[SerializeField] private bool anlockFlag;
	[SerializeField] public int tempLv;
	[SerializeField] private int tempNum;
	[SerializeField] private int tempCount;

	//label
	[SerializeField] private UILabel stageLB;
	[SerializeField] private UILabel levelLB;
	[SerializeField] private UILabel clearLB;
	[SerializeField] private UILabel[] lvClearCountLB;

	//btn
	[SerializeField] private UIButton prevBtn;
	[SerializeField] private UIButton nextBtn;

	//stage etc.
	[SerializeField] private GameObject[] lvs;
	[SerializeField] private GameObject[] locks;
	[SerializeField] private GameObject lockObj;

	/// <summary>
	/// Filled in Awake so that index 0, 1 and 2 match the indexes of sp.stage and
	/// LevelByStageCount; confirmAnLock relies on it.
	/// </summary>
	[SerializeField] private StageButton[][] levelBtns;
	[SerializeField] private StageButton[] easy;
	[SerializeField] private StageButton[] normal;
	[SerializeField] private StageButton[] hard;
	[SerializeField] private UICenterOnChild center;
	[SerializeField] public UIScrollView scroll;
	[SerializeField] private UIPanel panel;

	void Awake(){
		levelBtns = new StageButton[3][];
		levelBtns[0] = easy;
		levelBtns[1] = normal;
		levelBtns[2] = hard;
	}

	void Start(){
		center.onFinished = OnMoveFinish;
	}

	public void SetAnLockLevel(int lv, bool value){
		// A lock overlay is shown when value is false; lv picks one overlay per level page.
		locks[lv].SetActive(!value);
	}

	public void AnLockLv(int lv){
		// While the object is inactive, the tween is skipped and the lock is hidden at once.
		if(gameObject.activeSelf){
			// notTap stays on for the 0.25s shrink and is cleared in the callback; the scale is
			// reset to 1 so a lock shown again later by SetAnLockLevel appears at full size.
			Pazzle.Instance.pazzleUI.notTap.SetActive(true);
			locks[lv].transform.DOScale(0f, 0.25f).OnComplete(()=>{
				HomeManager.Instance.homeUI.ItemGetParticle(locks[lv].transform.position);
				locks[lv].SetActive(false);
				Pazzle.Instance.pazzleUI.notTap.SetActive(false);
				locks[lv].transform.setScaleXYZ(1f);
			});
		}else{
			locks[lv].SetActive(false);
		}
	}

	public void SetStageSelect(int course, int lv, SPArray sp){
		// This uses tempLv as it stands before ChangePosition replaces it with lv.
		center.centeredObject = center.transform.GetChild(tempLv).gameObject;
		// For example, lv 2 gives a scroll x of -1400 and a clip offset of 1400.
		ChangePosition(lv);
		stageLB.text = string.Format ("コース {0}", course + 1);

		lvClearCountLB[0].text = string.Format ("{0} / {1}", sp.stage[0].clearCount, AppValue.Instance.LevelByStageCount[0]);
		lvClearCountLB[1].text = string.Format ("{0} / {1}", sp.stage[1].clearCount, AppValue.Instance.LevelByStageCount[1]);
		lvClearCountLB[2].text = string.Format ("{0} / {1}", sp.stage[2].clearCount, AppValue.Instance.LevelByStageCount[2]);

		// A locked button is disabled and its clear mark hidden whatever clearStage holds; an
		// unlocked one shows its clearStage flag. The three loops use the LEVEL_ constants as
		// bounds, so each button array needs at least that many entries.
		for(tempNum = 0; tempNum < AppValue.Instance.LEVEL_EASY; tempNum++){
			anlockFlag = sp.stage[0].anlockStage[tempNum];
			if(anlockFlag){
				easy[tempNum].isEnabled(true);
				easy[tempNum].clear(sp.stage[0].clearStage[tempNum]);
			}else{
				easy[tempNum].isEnabled(false);
				easy[tempNum].clear(false);
			}
		}

		for(tempNum = 0; tempNum < AppValue.Instance.LEVEL_NORMAL; tempNum++){
			anlockFlag = sp.stage[1].anlockStage[tempNum];
			if(anlockFlag){
				normal[tempNum].isEnabled(true);
				normal[tempNum].clear(sp.stage[1].clearStage[tempNum]);
			}else{
				normal[tempNum].isEnabled(false);
				normal[tempNum].clear(false);
			}
		}

		for(tempNum = 0; tempNum < AppValue.Instance.LEVEL_HARD; tempNum++){
			anlockFlag = sp.stage[2].anlockStage[tempNum];
			if(anlockFlag){
				hard[tempNum].isEnabled(true);
				hard[tempNum].clear(sp.stage[2].clearStage[tempNum]);
			}else{
				hard[tempNum].isEnabled(false);
				hard[tempNum].clear(false);
			}
		}
	}

	public void confirmAnLock(int lv){
		SPArray sp = Pazzle.Instance.GetCourseSPArray();
		// The bound here comes from LevelByStageCount, not from the LEVEL_ constants used in
		// SetStageSelect.
		tempCount = AppValue.Instance.LevelByStageCount[lv];
		for(tempNum = 0; tempNum < tempCount; tempNum++){
			anlockFlag = sp.stage[lv].anlockStage[tempNum];
			if(anlockFlag){
				levelBtns[lv][tempNum].isEnabled(true);
				levelBtns[lv][tempNum].clear(sp.stage[lv].clearStage[tempNum]);
			}else{
				levelBtns[lv][tempNum].isEnabled(false);
				levelBtns[lv][tempNum].clear(false);
			}
		}
		// The cleared count is read from Pazzle.GetLevelClearCount rather than from sp.
		lvClearCountLB[lv].text = string.Format ("{0} / {1}", Pazzle.Instance.GetLevelClearCount(lv), AppValue.Instance.LevelByStageCount[lv]);
	}

	public void clear(int stageID, int lv){
		// Rebuilds the whole row for that level rather than a single button.
		confirmAnLock(lv);
	}

	public void OnNextLv(){
		// 2 is the last page and 0 the first (see OnPrevLv).
		if(tempLv == 2) { return; }
		Debug.Log("OnNextLv");
		tempLv ++;
		ChangeBtns();

		// For example, tempLv 1 sets the scroll x to -700 and the clip offset to 700.
		scroll.transform.setLocalPositionX(-tempLv * 700f);
		panel.clipOffset = new Vector2(tempLv * 700f, 0f);
	}

	public void OnPrevLv(){
		if(tempLv == 0) { return; }
		Debug.Log("OnPrevLv");
		tempLv --;
		ChangeBtns();

		scroll.transform.setLocalPositionX(-tempLv * 700f);
		panel.clipOffset = new Vector2(tempLv * 700f, 0f);
	}

	public void ChangePosition(int lv){
		Debug.Log("ChangePosition : " + lv);
		tempLv = lv;
		scroll.transform.setLocalPositionX(-lv * 700f);
		panel.clipOffset = new Vector2(lv * 700f, 0f);

		ChangeBtns();
	}
	private void OnMoveFinish(){
		// Page objects must be named by their index ("0", "1", "2"), or int.Parse throws.
		tempLv = int.Parse(center.centeredObject.name);
		Debug.Log("OnMoveFinish : " + tempLv);
		ChangeBtns();
	}

	public void ChangeBtns(){
		// On page 0 only prev is disabled, on page 2 only next, and on page 1 both are enabled.
		prevBtn.isEnabled = !(tempLv == 0);
		nextBtn.isEnabled = !(tempLv == 2);
	}
}
