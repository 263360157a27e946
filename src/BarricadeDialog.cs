/*
 * Yes is enabled only while AppManager confirms enough coins for COIN_BARRICADE; pressing it
 * removes the barricade, then hides the dialog.
 */
using UnityEngine;

public class BarricadeDialog : MonoBehaviour {
	
	[SerializeField]
	private UIButton yesBtn;

	public void OnEnable()
	{
		yesBtn.isEnabled = AppManager.Instance.ConfirmCoin( AppValue.Instance.COIN_BARRICADE );
	}

	public void OnYes()
	{
		HomeManager.Instance.RemoveBarricade();
		GameManager.Instance.common.hide();
	}

	public void OnNo()
	{
        GameManager.Instance.common.hide();
	}
}
