/*
 * Loops a short tutorial animation in which a finger moves onto a button, both shrink briefly as a
 * press, and then the finger sprite fades to transparent over one second. The sequence is built
 * once after the first frame, resumed on later enables and paused through the shared id "Howto"
 * when disabled.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class HowTo7 : MonoBehaviour {
	[SerializeField] private Transform finger;
	[SerializeField] private Transform btn;
	[SerializeField] private UISprite fingerSP;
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
			.Append(finger.DOScale(0.9f, 0.1f).SetEase(Ease.Linear).SetDelay(0.5f).OnComplete(delegate(){finger.setScaleXYZ(1);}))
			.Join(btn.DOScale(0.9f, 0.1f).SetEase(Ease.Linear).SetDelay(0.2f).OnComplete(delegate(){btn.setScaleXYZ(1);}))
			.Append(DOTween.ToAlpha(()=>fingerSP.color, color=>fingerSP.color=color, 0.0f, 1.0f))
			.SetDelay(1.0f)
			.SetLoops(-1)
			.SetId("Howto");
		}
	}
}
