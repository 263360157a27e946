/*
 * Shows the current quest's reward text, using the coin format for itemType 0 and the hint format
 * otherwise, and grants the reward when the dialog is closed.
 */
using UnityEngine;

public class QuestDialog : MonoBehaviour {

	[SerializeField]
	private UILabel questTxt;

	void OnEnable()
	{
		QuestData data = Quest.Instance.data;
		if (data.itemType == 0) {
			questTxt.text = string.Format (AppValue.Instance.CHALLENGE_GET_COIN, data.itemCount);
		} else {
			questTxt.text = string.Format (AppValue.Instance.CHALLENGE_GET_HINT, data.itemCount);
		}
	}

	public void OnClose()
	{
		Quest.Instance.GetRewardItem();
        SingletonMonoBehaviourFast<GameManager>.Instance.common.hide();
    }
}
