/*
 * Runs the item-selection panel, which has four tabs in the same order as ItemType. Each tab's
 * UICenterOnChild holds one child per page. tempPage is the current page and maxPage is the number
 * of children. Prev and Next move the page and centre the view on it, and a finished drag reads
 * the page back from the centred child. The panel also switches between the item list and a view
 * of the selected item.
 */
using UnityEngine;

/// <summary>
/// MakeOver.
/// </summary>
public class Put : MonoBehaviour {

	[SerializeField]
	bool validateFlag;

	[SerializeField]
	int tabNum;
	[SerializeField]
	int tempPage;
	[SerializeField]
	int maxPage;


	[SerializeField]
	public SelectItemButton[] selectItemBtns;

	[SerializeField]
	public enum ItemType{
		Plant,
		Sweets,
		Ornament,
		Character
	}


	[SerializeField]
	public ItemType itemType;

	[SerializeField]
	GameObject selectView;
	[SerializeField]
	GameObject selectedView;


	[SerializeField]
	UISprite selectedItemSP;
	[SerializeField]
	UILabel selectedCountLB;



	[SerializeField]
	UIButton prevBtn;

	[SerializeField]
	UIButton nextBtn;

	[SerializeField]
	UIButton[] tabBtns;

	[SerializeField]
	GameObject[] tabViews;

	[SerializeField]
	UICenterOnChild[] tabCenters;


	[SerializeField]
	UILabel pageLB;

	[SerializeField]
	UILabel maxPageLB;

	[SerializeField]
	UILabel completeLB;

	void Start () {

		// Every tab reports to OnTabMoveFinish when its centring ends, so page state follows both
		// button presses and drags.
		for (int i = 0; i < tabCenters.Length; i++) {
			tabCenters [i].onFinished = OnTabMoveFinish;
		}
	
	}

	void OnEnable(){
		OnTab (itemType);
	}

	public void OnPrev(){

		if (tempPage == 0) {

			return;
		}

		nextBtn.isEnabled = true;

		tempPage--;

		pageLB.text = (tempPage + 1).ToString ();

		// The target child is found by index, so page N must be child N under the tab's centre
		// object.
		tabCenters [tabNum].CenterOn (tabCenters [tabNum].transform.GetChild (tempPage));

		// The buttons are enabled again from the new page number. On the first page Prev is
		// disabled, and on the last page Next is disabled.
		prevBtn.isEnabled = (tempPage == 0) ? false : true;
		nextBtn.isEnabled = (tempPage == maxPage-1) ? false : true;
	
	
	}

	public void OnNext(){

		if (tempPage == maxPage-1) {
			return;
		}

		nextBtn.isEnabled = true;

		tempPage++;

		pageLB.text = (tempPage + 1).ToString ();

		tabCenters [tabNum].CenterOn (tabCenters [tabNum].transform.GetChild (tempPage));

		prevBtn.isEnabled = (tempPage == 0) ? false : true;
		nextBtn.isEnabled = (tempPage == maxPage-1) ? false : true;

	}

	void OnTabMoveFinish(){

		// The page comes from the centred child's name, so children must be named with their
		// index. For example, a child named "2" shows page label "3". Any other name makes
		// int.Parse throw.
		tempPage = int.Parse (tabCenters [tabNum].centeredObject.name);

		pageLB.text = (tempPage + 1).ToString ();
	
		prevBtn.isEnabled = (tempPage == 0) ? false : true;
		nextBtn.isEnabled = (tempPage == maxPage-1) ? false : true;
	
	}


	public void OnPlantTab(){
		OnTab (ItemType.Plant);
	}

	public void OnSweetsTab(){

		OnTab (ItemType.Sweets);
	}

	public void OnOrnamentTab(){

		OnTab (ItemType.Ornament);
	}

	public void OnCharacterTab(){

		OnTab (ItemType.Character);
	}

	/// <summary>
	/// The arrays are indexed by the enum's integer value. When the type has not changed, the tab
	/// swap is skipped but the page count and labels are still refreshed; OnEnable relies on this.
	/// tempPage is not changed here.
	/// </summary>
	void OnTab(ItemType type){

		if (itemType != type) {

			itemType = type;

			// The previous tab's button is enabled again and its view is hidden. The new tab's
			// button is disabled, which marks it as the current tab.
			tabBtns [tabNum].isEnabled = true;
			tabViews [tabNum].SetActive (false);

			tabNum = (int)type;


			tabBtns [tabNum].isEnabled = false;
			tabViews [tabNum].SetActive (true);
		}

		maxPage = tabCenters [tabNum].transform.childCount;

		maxPageLB.text ="/"+ maxPage;

		Debug.Log ("tabNum : " + tabNum);

		// For example, 3 items collected out of 12 shows "コレクション 3/12".
		completeLB.text = string.Format( AppValue.Instance.MAKEOVER_COLLECTION,MakeOver.Instance.itemTypeCount [tabNum],AppValue.Instance.itemTypeMaxCount[tabNum]);
	}

	//選択中のアイテム表示
	public void ShowSelecedItem(int itemID){

		selectView.SetActive (false);
		selectedView.SetActive (true);

		selectedItemSP.spriteName = AppValue.Instance.GetItemSpriteName (itemID);
	}

	//選択中がFirstViewか否か
	public bool isSelected(){
		return selectedView.activeSelf;
	}

	public void HideSelectedItem(){
		selectView.SetActive (true);
		selectedView.SetActive (false);
	}

	public void SetSelectedItemCount(int count){
		selectedCountLB.text = count.ToString();
	}

}
