/*
 * Plays a looping tutorial animation in which a finger moves onto a button, then four times
 * presses it and pops in the next hint, after which the pieces shrink away and the loop restarts.
 * Start builds the sequence once, a frame late. OnEnable resumes it on later enables, and
 * OnDisable pauses it through the id "Howto", which the other HowTo components also use.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

public class HowTo5 : MonoBehaviour {
	[SerializeField] private Transform[] hints;
	[SerializeField] private Transform finger;
	[SerializeField] private Transform btn;
	[SerializeField] private Transform pieces;
	[SerializeField] private Sequence seq;

	/// <summary>
	/// Waiting to the end of the first frame means DOMove below captures btn.position as it is
	/// then; the target does not follow the button if it moves later.
	/// </summary>
	private IEnumerator Start() {
		yield return new WaitForEndOfFrame();

		HowTo();
	}

	private void OnEnable() {
		if (seq != null) {
			HowTo();
		}
	}

	private void OnDisable() {
		DOTween.Pause("Howto");
	}

	private void HowTo() {
		if (seq != null) {
			seq.Play();
		} else {
			seq = DOTween.Sequence();
			
			// Each press step joins a finger shrink with a button shrink. Each hint is activated
			// only when its scale-up to 2 finishes, so it appears at double size and then shrinks
			// to 1. hints needs at least four entries.
			seq
			.Append(finger.DOMove(btn.position, 0.75f))
			.Append(finger.DOScale(0.9f, 0.1f).SetEase(Ease.Linear).SetDelay(0.5f).OnComplete(delegate(){finger.setScaleXYZ(1);}))
			.Join(btn.DOScale(0.9f, 0.1f).SetEase(Ease.Linear).SetDelay(0.2f).OnComplete(delegate(){btn.setScaleXYZ(1);}))
			.Append(hints[0].DOScale(2.0f, 0.5f).OnComplete(delegate(){hints[0].gameObject.SetActive(true);}))
			.Append(hints[0].DOScale(1.0f, 0.5f).SetEase(Ease.Linear))
			.Append(finger.DOScale(0.9f, 0.1f).SetEase(Ease.Linear).SetDelay(0.5f).OnComplete(delegate(){finger.setScaleXYZ(1);}))
			.Join(btn.DOScale(0.9f, 0.1f).SetEase(Ease.Linear).SetDelay(0.2f).OnComplete(delegate(){btn.setScaleXYZ(1);}))
			.Append(hints[1].DOScale(2.0f, 0.5f).OnComplete(delegate(){hints[1].gameObject.SetActive(true);}))
			.Append(hints[1].DOScale(1.0f, 0.5f).SetEase(Ease.Linear))
			.Append(finger.DOScale(0.9f, 0.1f).SetEase(Ease.Linear).SetDelay(0.5f).OnComplete(delegate(){finger.setScaleXYZ(1);}))
			.Join(btn.DOScale(0.9f, 0.1f).SetEase(Ease.Linear).SetDelay(0.2f).OnComplete(delegate(){btn.setScaleXYZ(1);}))
			.Append(hints[2].DOScale(2.0f, 0.5f).OnComplete(delegate(){hints[2].gameObject.SetActive(true);}))
			.Append(hints[2].DOScale(1.0f, 0.5f).SetEase(Ease.Linear))
			.Append(finger.DOScale(0.9f, 0.1f).SetEase(Ease.Linear).SetDelay(0.5f).OnComplete(delegate(){finger.setScaleXYZ(1);}))
			.Join(btn.DOScale(0.9f, 0.1f).SetEase(Ease.Linear).SetDelay(0.2f).OnComplete(delegate(){btn.setScaleXYZ(1);}))
			.Append(hints[3].DOScale(2.0f, 0.5f).OnComplete(delegate(){hints[3].gameObject.SetActive(true);}))
			.Append(hints[3].DOScale(1.0f, 0.5f).SetEase(Ease.Linear))
			.Append(pieces.DOScale(Vector3.zero, 0.5f).SetEase(Ease.Linear).SetDelay(1.0f))
			.OnStepComplete(delegate(){
				// SetActive and setScaleXYZ calls are not tweened values, so this callback runs
				// after every loop to hide all hints and reset pieces before the next pass.
				for(int ii = 0; ii < hints.Length; ii++){
					hints[ii].gameObject.SetActive(false);
				}
				pieces.setScaleXYZ(1);
			})
			.SetDelay(1.0f)
			.SetLoops(-1)
			.SetId("Howto");
		}
	}
}
