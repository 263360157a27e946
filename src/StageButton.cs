/*
 * One stage cell. isEnabled swaps between a level-named sprite with its number shown and a lock
 * sprite with the number hidden, clear toggles the clear mark, and OnPush plays a sound and
 * reports the level index and stageNum to HomeManager.
 */
using UnityEngine;
using DG.Tweening;

public class StageButton : MonoBehaviour {

	[SerializeField] private bool debugFlag;
	[SerializeField] private bool debugLock;
	[SerializeField] private enum Level {easy, normal, hard};
	[SerializeField] private Level level;
	[SerializeField] private int stageNum;

	[SerializeField] private GameObject clearSP;
	[SerializeField] private UIButton btn;
	[SerializeField] private UILabel numLB;

	public void isEnabled(bool flag){
		if(flag){
			btn.isEnabled = true;
			// Concatenation uses the enum name, so normal gives "course_normal".
			btn.normalSprite = "course_" + level;
			numLB.gameObject.SetActive(true);
		}else{
			btn.isEnabled = false;
			btn.normalSprite = "course_lock";
			numLB.gameObject.SetActive(false);
		}
	}

	public void clear(bool flag){
		clearSP.SetActive(flag);
	}

	public void OnPush(){
		Sound.instance.STAGE_SE();
		// The cast yields 0, 1 or 2, matching the level indexes used by Stage.
		HomeManager.Instance.OnSelectStage((int)level, stageNum);
	}
}
