/*
 * Offers two ways to remove a rock. Paying coins is enabled only when ConfirmCoin approves the
 * cost, and watching a "breakRock" movie ad is enabled only when one is ready.
 */
using UnityEngine;

public class RemoveRockDialog : MonoBehaviour {

	[SerializeField]
	UIButton coinBtn;
	[SerializeField]
	UIButton movieBtn;
	[SerializeField]
	UILabel coinBtnLB;

	void OnEnable()
	{
		coinBtnLB.text = AppValue.Instance.ROCK_REMOVE_COIN;
		coinBtn.isEnabled = AppManager.Instance.ConfirmCoin(AppValue.Instance.COIN_REMOVEROCK);
		movieBtn.isEnabled = MovieAds.Instance.IsReadyMovie("breakRock");
	}

	public void hide()
	{
        SingletonMonoBehaviourFast<GameManager>.Instance.common.hide();
    }

	public void coin()
	{
		AppManager.Instance.RemoveCoin(AppValue.Instance.COIN_REMOVEROCK);
		MakeOver.Instance.RemoveRock();
        SingletonMonoBehaviourFast<GameManager>.Instance.common.hide();
    }

	public void movie()
	{
		// The dialog closes right away, and RemoveRock runs as the ad's callback.
		MovieAds.Instance.ShowMovie("breakRock", MakeOver.Instance.RemoveRock, null);
        SingletonMonoBehaviourFast<GameManager>.Instance.common.hide();
    }
}
