/*
 * Loops a tutorial animation in which a finger moves onto a button and presses it, then a sprite
 * fades out while three pieces slide to their parent's origin and shrink, and finally the parent
 * shrinks away. It is built, resumed and paused the same way as the other HowTo components,
 * through the shared id "Howto".
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class HowTo6 : MonoBehaviour {
	[SerializeField] private Transform[] piece;
	[SerializeField] private Transform finger;
	[SerializeField] private Transform btn;
	[SerializeField] private Transform pieces;
	[SerializeField] private UISprite alph;
	[SerializeField] private Sequence seq;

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
			
			seq
			.Append(finger.DOMove(btn.position, 0.75f))
			.Append(finger.DOScale(0.9f, 0.1f).SetEase(Ease.Linear).SetDelay(0.5f).OnComplete(delegate(){finger.setScaleXYZ(1.0f);}))
			.Join(btn.DOScale(0.9f, 0.1f).SetEase(Ease.Linear).SetDelay(0.2f).OnComplete(delegate(){btn.setScaleXYZ(1);}))
			.Append(DOTween.ToAlpha(()=>alph.color, color=>alph.color=color, 0f, 0.5f))
			.Join(piece[0].DOLocalMove(Vector3.zero, 0.35f)).Join(piece[0].DOScale(0.35f, 0.35f).SetEase(Ease.Linear))
			.Join(piece[1].DOLocalMove(Vector3.zero, 0.35f)).Join(piece[1].DOScale(0.35f, 0.35f).SetEase(Ease.Linear))
			.Join(piece[2].DOLocalMove(Vector3.zero, 0.35f)).Join(piece[2].DOScale(0.35f, 0.35f).SetEase(Ease.Linear))
			.Append(pieces.DOScale(Vector3.zero, 0.5f).SetEase(Ease.Linear).SetDelay(1.0f))
			.OnStepComplete(delegate(){pieces.setScaleXYZ(1);})
			.SetDelay(1.0f)
			.SetLoops(-1)
			.SetId("Howto");
		}
	}
}
