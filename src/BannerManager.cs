/*
 * Wraps the Adfurikun banner. Start sets up a custom-size ad at a fixed position when AppManager
 * reports iPhone10, and the standard banner otherwise. Show and Hide call whichever of the two was
 * set up, and they do nothing once noAdFlag is set.
 */
using UnityEngine;

/// <summary>
/// アドフリ広告
/// </summary>
public class BannerManager : MonoBehaviour {

	public static BannerManager Instance{get;private set;}

	[SerializeField]
	bool noAdFlag;

	[SerializeField]
	string iphoneID;

	// Use this for initialization
	void Awake () {
		Instance = this;
	}

	void Start(){

		if (AppManager.Instance.iPhone10)
		{
			AdfurikunUtility.instance.addCustomSizeAd(iphoneID, 30, 725, default(AdfurikunUtility.AdSize), default(AdfurikunBannerAd.AndroidTransition), true);
		}
		else {
			AdfurikunUtility.instance.AdSetting ();
		}


	}

	public void Show(){
		if (noAdFlag) {
			return;
		}
		if (AppManager.Instance.iPhone10)
		{
			AdfurikunUtility.instance.showCustomSizeAd();
		} else {
			AdfurikunUtility.instance.showBannerAd ();
		}
	}

	public void Hide(){
		if (noAdFlag) {
			return;
		}
		if (AppManager.Instance.iPhone10)
		{
			AdfurikunUtility.instance.hideCustomSizeAd();
		}
		else {
			AdfurikunUtility.instance.hideBannerAd ();
		}
	}

	public void Remove(){
		
		// Hide has to run before the flag is set, because once the flag is set Hide returns
		// without doing anything and the banner would stay visible.
		Hide ();
		noAdFlag = true;
	}

}
