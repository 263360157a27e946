/*
 * Animates the login bonus calendar. Past days appear at once, today's entry grows in after half a
 * second, and only then is the close button enabled and the coin or hint effects run.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class LoginBonusDialog : MonoBehaviour {
	[SerializeField] private GameObject[] gets;
	[SerializeField] private UIButton closeBtn;
    
    void OnEnable(){
		if(closeBtn.isEnabled){
			closeBtn.isEnabled = false;
			for (int i = 0; i < gets.Length; i++) {
				gets[i].transform.setScaleXY(0);
			}
		}
		StartCoroutine("login");
    }

	IEnumerator login()
	{
		int userBonus = AppValue.Instance.GetLoginBonusCycle(AppManager.Instance.Login);
		Debug.Log("LOGIN1 : " + userBonus);
		for (int i = 0; i < userBonus; i++) {
			gets[i].transform.setScaleXY(1);
		}
		yield return new WaitForSeconds(0.5f);
		// gets needs more entries than userBonus. For example, with userBonus 2, gets[0] and
		// gets[1] show instantly and gets[2] is animated.
		gets[userBonus].transform.DOScale(1, 0.125f).OnComplete(delegate() {
			closeBtn.isEnabled = true;
			Debug.Log("LOGIN2 : " + userBonus);
			if(AppValue.Instance.GetLoginBonusCoin(userBonus) != 0)
			{
				AppManager.Instance.UpdateCoinsEffect();
			}
			if(AppValue.Instance.GetLoginBonusHint(userBonus) != 0)
			{
				AppManager.Instance.UpdateHintEffect();
			}
		});
	}

	public void Hide()
	{
		for (int i = 0; i < gets.Length; i++) {
			gets[i].transform.setScaleXY(0);
		}
		closeBtn.isEnabled = false;
        SingletonMonoBehaviourFast<GameManager>.Instance.common.hide();
    }

}
