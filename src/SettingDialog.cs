/*
 * Shows sound switches and app info, and chooses the in-puzzle or home panel on each enable. While
 * howToFlag is set, opening the dialog sets playFlag false and closing it sets playFlag true
 * again.
 */
using UnityEngine;

public class SettingDialog : MonoBehaviour {

	[SerializeField]
	UISprite bgmSP;
	[SerializeField]
	UISprite seSP;

	[SerializeField]
	GameObject homeSetting;
	[SerializeField]
	GameObject pazzleSetting;

	[SerializeField]
	UILabel version;
	[SerializeField]
	UILabel screenSize;

	/// <summary>
	/// The labels and switch sprites are set once here, not on each enable.
	/// </summary>
	void Start ()
	{
		Debug.Log ("SettingDialog");
		version.text = ("ver" + Application.version);
		screenSize.text = string.Format ("X{0} : Y{1}", Screen.width, Screen.height);
		confirmBgm (AppManager.Instance.bgmFlag);
		confirmSe (AppManager.Instance.seFlag);
	}

	void OnEnable()
	{
		if (Pazzle.Instance.howToFlag) {
			Pazzle.Instance.playFlag = false;
			homeSetting.SetActive (false);
			pazzleSetting.SetActive (true);
		} else {
			homeSetting.SetActive (true);
			pazzleSetting.SetActive (false);
		}
	}

	public void OnClose()
	{
		if (Pazzle.Instance.howToFlag) {
			Pazzle.Instance.playFlag = true;
		}
        SingletonMonoBehaviourFast<GameManager>.Instance.common .hide();
    }

	public void switchBgm()
	{
		// The switch sprite follows the bool returned by OnBGM, the same pattern switchSe uses
		// with OnSE.
		confirmBgm (AppManager.Instance.OnBGM ());
    }

	public void switchSe()
	{
		confirmSe (AppManager.Instance.OnSE ());
    }

	void confirmBgm(bool flag)
	{
		bgmSP.spriteName = flag?"switch_on":"switch_off";
	}

	void confirmSe(bool flag)
	{
		seSP.spriteName = flag? "switch_on" : "switch_off";
	}
}
