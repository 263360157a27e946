/*
 * Shows a pickaxe pop at a rock's position, then hides the pickaxe and has MakeOver remove the
 * rock display.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 岩を壊すときのツルハシ演出
/// </summary>
public class Rock : MonoBehaviour {

	[SerializeField]
	Transform pickTrans;

	/// <summary>
	/// 岩の場所でツルハシを振り、終わったら岩の表示を消す
	/// </summary>
	public void OnActive(bool big, Vector3 position){

		// A big rock uses 1.5 times scale.
		float scale = big ? 1.5f : 1f;

		pickTrans.position = position;
		pickTrans.setScaleXY (scale);
		pickTrans.gameObject.SetActive (true);
		Sound.instance.PIECE_SE ();

		Sequence s = DOTween.Sequence ();
		// The pickaxe grows to 1.3 times its scale over 0.15 s and then shrinks back over 0.15 s;
		// for a big rock this is 1.5 to 1.95 to 1.5.
		s.Append (pickTrans.DOScale (scale * 1.3f, 0.15f).SetEase (Ease.OutBack));
		s.Append (pickTrans.DOScale (scale, 0.15f).SetEase (Ease.Linear));
		s.OnComplete (() => {
			pickTrans.gameObject.SetActive (false);
			// The rock is removed only after the tween finishes, not when OnActive returns.
			MakeOver.Instance.RemoveRockDisplay ();
		});
	}
}
