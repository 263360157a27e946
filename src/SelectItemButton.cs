/*
 * One item button in the selection list. AnLock enables the button. SetItemCount updates the count
 * label and plays a particle effect there only when the button is active. A press sends itemID to
 * MakeOver.OnSelectItem.
 */
using UnityEngine;


/// <summary>
/// MakeOver.
/// </summary>
public class SelectItemButton : MonoBehaviour {

	[SerializeField]
	bool validateFlag;

	//アイテムID
	[SerializeField]
	public int itemID;

	//コレクションボタン
	[SerializeField]
	public UIButton selectBtn;

	[SerializeField]
	UILabel countLB;



	//アンロック済みに変更する
	public void AnLock(){
	
		selectBtn.isEnabled = true;
	}

	public void SetItemCount(int count){
		if (gameObject.activeInHierarchy) {
			HomeManager.Instance.homeUI.ItemGetParticle (countLB.transform.position);
		}
		countLB.text = count.ToString();

	}

	public void OnPush(){

		MakeOver.Instance.OnSelectItem (itemID);
	}
}
