/*
 * Fills a stage intro banner from the stage indices, slides it in, pops the stage number, slides
 * it out, then hides itself and starts the puzzle.
 */
using UnityEngine;
using DG.Tweening;

public class PazzleCutIn : MonoBehaviour {

	[SerializeField] Transform cutIn;
	[SerializeField] Color[] stageColors;
	[SerializeField] string[] stageLvText;

	[SerializeField] UISprite stageIcon;
	[SerializeField] UISprite cutInFrame;
	[SerializeField] UILabel stageLvLB;
	[SerializeField] UILabel stageNumLB;
	
	public void showCutIn(int cource, int stageLv, int stageNum) {
		// stageLv indexes both stageColors and stageLvText, so each needs an entry per level.
		cutInFrame.color = stageColors[stageLv];
		stageIcon.spriteName = string.Format("top_stage{0}", cource);
		stageLvLB.text = stageLvText[stageLv];
		stageNumLB.text = stageNum.ToString();
		stageNumLB.transform.setScaleXY(0);
		cutIn.setLocalPositionX(855);
		gameObject.SetActive(true);

		// Timing: 0.5 s in, then 0.25 s wait and 0.125 s pop, then 0.5 s wait and 0.5 s out, for
		// about 1.875 s in total.
		Sequence s = DOTween.Sequence();
		s.Append(cutIn.DOLocalMoveX(0, 0.5f));
		s.Append(stageNumLB.transform.DOScale(1, 0.125f).SetDelay(0.25f).SetEase(Ease.OutBack));
		s.Append(cutIn.DOLocalMoveX(-855, 0.5f).SetDelay(0.5f));
		s.OnComplete(() => { 
			gameObject.SetActive(false);
			Pazzle.Instance.PazzleStart();
		});
	}
}
