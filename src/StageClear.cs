/*
 * Plays the clear overlay each time the object is enabled. It sets the stage sprite from the
 * selected course, runs the show coroutine, and repeats small particle bursts. OnDisable stops the
 * bursts, hides the overlay parts again and resumes the music, so the next enable starts from the
 * hidden state.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class StageClear : MonoBehaviour {
	[SerializeField] private Transform clear;
	[SerializeField] private UISprite stage;
	[SerializeField] private UISprite back;
	[SerializeField] private ParticleSystem particle;

	void OnEnable(){
		// selectCourse is zero-based, so course 0 loads "top_stage1".
		stage.spriteName = "top_stage" + (Pazzle.Instance.selectCourse + 1);
		stage.MakePixelPerfect();
		stage.transform.setScaleXY(0f);
		StartCoroutine ("show");
		// The first small burst fires after 1.5s, then one every second until OnDisable cancels
		// it.
		InvokeRepeating("startParticle", 1.5f, 1.0f);

	}

	void OnDisable(){
		CancelInvoke("startParticle");
		clear.setScaleXY(0f);
		back.alpha = 0f;
		// Scale is reset to 0.035, while startParticle sets 0.03 before each burst.
		particle.transform.setScaleXYZ(0.035f);
		Sound.instance.ResumeBgm();
	}

	private void startParticle(){
		// Each burst lands at a random point in x -0.45..0.45 and y 0..0.75.
		particle.transform.setPositionXY(Random.Range(-0.45f, 0.45f), Random.Range(0f, 0.75f));
		particle.transform.setScaleXYZ(0.03f);
		particle.Emit(10);
	}

	private IEnumerator show(){
		yield return new WaitForSeconds(0.25f);
		Sound.instance.PauseBgm();
		// The sequence below runs for about 2.6s: a 0.5s fade, then the stage scale (0.5s delay
		// plus 0.25s) with a 30-particle burst at its start, then the two Complete scales (0.625s
		// and 0.725s including delays).
		Sound.instance.COMP_SE();

		// The sequence is made after the wait, so it starts with its tweens in place.
		var seq = DOTween.Sequence();

		//DoTweenの内容はざっくり
		//黒背景フェードイン
		//stageが中央で拡大
		//stageから花火（particle）表現
		//Completeが中央で拡大
		//Completeを元の大きさに戻して終わり
		seq.Append(DOTween.To (() => back.alpha, (float alpha) => back.alpha = alpha, 1f, 0.5f))
			.Append(stage.transform.DOScale(1f, 0.25f).SetDelay(0.5f).SetEase(Ease.OutBack).OnStart(() => 
				particle.Emit(30)
			))
			.Append(clear.DOScale(1.35f, 0.125f).SetDelay(0.5f).SetEase(Ease.OutBack))
			.Append(clear.DOScale(1f, 0.125f).SetDelay(0.6f).SetEase(Ease.Linear));
	}
}
