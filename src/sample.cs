using DG.Tweening;
using UnityEngine;

/// <summary>
/// Gesture handler that turns a touched piece either by reversing it or rolling it, never both at
/// once per press.
/// </summary>
public class sample : MonoBehaviour {

	// 円
	[SerializeField]
	private Circle circle;

	// 逆回転中フラグ
	[SerializeField]
	private bool reverseFlag;

	// ロール中フラグ
	[SerializeField]
	private bool rollFlag;

	// x軸方向フラグ
	[SerializeField]
	private bool xFlag;

	// Transform
	[SerializeField]
	private Transform circleTrans;

	// Z回転値
	[SerializeField]
	private float rotate;

	// Z回転固定値(90°スワイプ版)
	[SerializeField]
	private float fixRotate;

	// 回転差分値
	[SerializeField]
	private float diffRotate;

	// 距離
	[SerializeField]
	private float distance;

	/// <summary>
	/// 回転開始
	/// </summary>
	/// <param name="target">回転させる矢印カラム</param>
	public void Down(Transform target) {
		circle.setRotateTarget(target, transform.position);
	}

	/// <summary>
	/// 回転完了
	/// </summary>
	public void Up() {
		reverseFlag = false;
		rollFlag = false;
	}

	/// <summary>
	/// 回転方向をスワイプ方向で決める(xFlag:x軸左右/false:y軸上下) 
	/// </summary>
	public void Press(Vector2 vec) {

		// Once a reverse or roll has started, further presses are ignored until Up clears the
		// flag.
		if(reverseFlag) {
			return;
		}

		if(rollFlag) {
			return;
		}

		// スワイプの角度・距離・軸
		rotate = Mathf.Atan2(vec.y, vec.x) * Mathf.Rad2Deg;
		distance = vec.magnitude;
		xFlag = Mathf.Abs(vec.x) >= Mathf.Abs(vec.y);

		// 60°より大きく動かしたら
		if(Mathf.Abs(Mathf.DeltaAngle(rotate, fixRotate)) > 60) {
			// Large angle needs more than 40 units of travel to roll; 40 or less does nothing.
			if(distance <= 40f) {
				return;
			}
			rollFlag = true;
		}
		else {
			// Small angle reverses only on a short swipe under 20 units; from 20 to 40 nothing
			// happens.
			if(distance >= 20f) {
				return;
			}
			reverseFlag = true;
			RoundAngle();
			// xFlag picks the left-right axis; false means up-down.
			if(xFlag) {
				circle.ReverseX();
			}
			else {
				circle.ReverseY();
			}
		}
	}

	private void RoundAngle() {
	}
}
