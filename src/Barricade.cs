/*
 * Barricade button: a tap opens a coming-soon or barricade dialog, and OnDeleteMove animates the
 * button away.
 */
using DG.Tweening;
using UnityEngine;

public class Barricade : MonoBehaviour {

	[SerializeField]
	private bool validateFlag;
	[SerializeField]
	private bool rockFlag;

	[SerializeField]
	private UIButton btn;

	public void isEnabled( bool value ) { btn.isEnabled = value; }

	public void OnSelect()
	{
		if(rockFlag) 
		{
			GameManager.Instance.common.ComingSoonDialog();
		}
		else GameManager.Instance.common.showBarricadeDialog();
	}

	public void OnDeleteMove()
	{
		btn.isEnabled = false;
		// The button is disabled first, then after a 0.5 s delay it shrinks to zero over 0.5 s
		// before the sound, hiding and HomeManager.OnPlaceMove run.
		btn.transform.DOScale( 0 , 0.5f ).SetEase((Ease.InOutBack)).OnComplete(()=>
		{
			Sound.instance.GET_SE();
			gameObject.SetActive( false );
			HomeManager.Instance.OnPlaceMove();
		}).SetDelay(0.5f);
	}
}
