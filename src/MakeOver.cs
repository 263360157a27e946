/*
 * Runs the garden editing mode over a saved layout (placeDatas, one item ID per place, -1 for a
 * rock) and saved item records (itemStatus), each paired with a working copy that edits change.
 * Awake loads both from PlayerPrefs and SaveData and builds the copies, and Start draws the places
 * and unlocks the buttons of owned items. A menu handler sets makeMenu, then OnSelectPlace and
 * OnSelectItem turn taps into move, clean or put edits on the copies. Save writes the copies back
 * and stores them and Undo does the reverse, while rock removal and AddItem save at once.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;

public class MakeOver : MonoBehaviour
{

	public static MakeOver Instance;

	private const string PLAYER_PLACEDATA = "PLAYER_PLACEDATA";

	private const string PLAYER_ITEMDATA = "PLAYER_ITEMDATA";

	private const string PLAYER_ITEMTYPECOUNT = "PLAYER_ITEMTYPECOUNT";

	[SerializeField]
	private bool validateFlag;

	/// <summary>
	/// Read only when no item data is saved: true seeds both record arrays from itemStatusTest.
	/// </summary>
	[SerializeField]
	private bool anlockTest;

	/// <summary>
	/// Cast to int to index menuObjs in OnMenu and OnClose, so the panels there must follow this
	/// order.
	/// </summary>
	public enum MakeMenu
	{
		None,
		Move,
		Clean,
		Put,
		Copy
	}
	[SerializeField]
	public MakeMenu makeMenu;

	private bool moveFlag;

	/// <summary>
	/// Set by any edit to the working copies; Hide uses it to offer the save dialog.
	/// </summary>
	private bool editFlag;

	public int selectItemID;

	private int selectPlaceID;

	[SerializeField]
	private Put put;

	[SerializeField]
	private PlaceObject[] places;

	[SerializeField]
	private Rock pick;

	/// <summary>
	/// One entry per place, at the same index as places: -1 is a rock, 0 is empty, and a positive
	/// value is an item ID.
	/// </summary>
	[SerializeField]
	private int[] placeDatas;
	[HideInInspector]
	private int[] placeDatasCopy;
	/// <summary>
	/// Indexed by item type; AddItem adds one for each item ID the first time it becomes owned.
	/// </summary>
	[SerializeField]
	public int[] itemTypeCount;
	
	/// <summary>
	/// Saved records indexed by item ID; edits change itemStatusCopy until Save or Undo.
	/// </summary>
	[SerializeField]
	private ItemState[] itemStatus;
	[HideInInspector]
	private ItemState[] itemStatusCopy;
	[SerializeField]
	public ItemState[] itemStatusTest;

	[SerializeField]
	private Transform menuBtnsTrans;

	[SerializeField]
	private GameObject[] menuObjs;

	[SerializeField]
	private GameObject menuBtns;

	[SerializeField]
	private GameObject help;

	[SerializeField]
	private GameObject header;

	[SerializeField]
	private UILabel headerLB;

	[SerializeField]
	private UILabel helpLB;

	[SerializeField]
	private UILabel helpBtnLB;

	void Awake()
	{
		Instance = this;

		if (PlayerPrefs.HasKey (PLAYER_PLACEDATA)) {
			placeDatas = PlayerPrefsX.GetIntArray (PLAYER_PLACEDATA);
		}

		if (PlayerPrefs.HasKey (PLAYER_ITEMTYPECOUNT)) {
			itemTypeCount = PlayerPrefsX.GetIntArray (PLAYER_ITEMTYPECOUNT);
		}
		placeDatasCopy = new int[placeDatas.Length];
		placeDatas.CopyTo(placeDatasCopy,0);

		if (SaveData.ContainsKey (PLAYER_ITEMDATA)) {
			Debug.Log ("読み込み : JsonItemDatas");

			this.itemStatus = SaveData.GetClass<ItemStatus> (PLAYER_ITEMDATA, null).itemStateArray;
			itemStatusCopy = CopyUtil.DeepCopy (this.itemStatus);
		} else {
			Debug.Log ("初読み込み : DefaultValue");
			if (anlockTest) {
				this.itemStatus = CopyUtil.DeepCopy (itemStatusTest);
				itemStatusCopy = CopyUtil.DeepCopy (itemStatusTest);
			} else {
				itemStatusCopy = CopyUtil.DeepCopy (this.itemStatus);
			}

		}
	}

	void Start()
	{
		int placeLength = places.Length;

		for (int i = 0; i < placeLength; i++) {
			if (placeDatas[i] == -1) {
				places[i].PutRock ();
			} else {
				places [i].ChangeSpriteItem (placeDatas [i]);
			}
		}

		// Starts at 1 because ID 0 stands for an empty place, not an item; only owned items get
		// their button unlocked and counted.
		for (int i = 1; i < itemStatus.Length; i++) {
			if (itemStatus[i].owned != 0) {
				put.selectItemBtns[i].AnLock();
				put.selectItemBtns [i].SetItemCount (itemStatus [i].getRemain());
			}

		}
	}

	public void Show()
	{
		StartCoroutine ("ShowMenuTween");

	}

	private void Hide()
	{

		if (editFlag) {
			editFlag = false;
			GameManager.Instance.common.showSaveDialog ();
		}


		Pazzle.Instance.pazzleUI.SetActiveHintBtn(true);
		HomeManager.Instance.homeUI.SetActiveCoinFrame (true);
		HomeManager.Instance.homeUI.SetActiveSettingBtn (true);

		HomeManager.Instance.OnBackHome ();
		HomeManager.Instance.SetActiveFieldBtns (true);

	}

	/// <summary>
	/// Shrinks each menu button to half size, waits one frame so that scale applies, then tweens it
	/// back to full size over 0.2 seconds.
	/// </summary>
	IEnumerator ShowMenuTween()
	{
		int tempCount = menuBtnsTrans.childCount;

		for (int i = 0; i < tempCount; i++) {
			menuBtnsTrans.GetChild (i).setScaleXY (0.5f);
		}

		yield return null;

		for (int i=0; i<tempCount; i++) {
			menuBtnsTrans.GetChild (i).DOScale (1f, 0.2f).SetEase (Ease.OutBack);
		}
	}

	/// <summary>
	/// Works as a layered back button: from the top menu it leaves editing, in Put with an item
	/// picked it only drops the pick, and otherwise it cancels a pending move and returns to the
	/// menu.
	/// </summary>
	public void OnClose()
	{

		if (makeMenu == MakeMenu.None) {
			Debug.Log ("模様替え終了");
			Hide();
			return;
		}

		if (makeMenu == MakeMenu.Put && put.isSelected ()) {
			put.HideSelectedItem ();
			return;
		}

		if (moveFlag) {
			moveFlag = false;
			places [selectPlaceID].Selected (false);
		}


		// Back at the menu only rock places take taps, which OnSelectPlace turns into the rock
		// removal dialog.
		ConfirmPlaceRock ();
		header.SetActive (false);
		menuObjs[(int)makeMenu].SetActive (false);
		makeMenu = MakeMenu.None;
		menuBtns.SetActive (true);
		StartCoroutine ("ShowMenuTween");

	}

	/// <summary>
	/// Writes both layout arrays and saves at once, so a removed rock stays removed even if the
	/// other edits are undone.
	/// </summary>
	public void RemoveRock()
	{
		placeDatas [selectPlaceID] = 0;
		placeDatasCopy [selectPlaceID] = 0;

		pick.OnActive (places [selectPlaceID].name == "PlaceObjBig", places [selectPlaceID].transform.position);

		PlayerPrefsX.SetIntArray (PLAYER_PLACEDATA, placeDatas);
		PlayerPrefs.Save();
	}

	public void RemoveRockDisplay()
	{
		places [selectPlaceID].RemoveRock ();
	}

	public void AddItem()
	{
		AddItem (selectItemID);

	}
	public void AddItem(int itemID)
	{


		// For the first copy of an item, this counts its type, unlocks its button and notifies the
		// quests; the records are then saved outside the Save/Undo cycle.
		if (itemStatus [itemID].owned == 0) {
			itemTypeCount [AppValue.Instance.itemData [itemID].type] += 1;
			PlayerPrefsX.SetIntArray (PLAYER_ITEMTYPECOUNT, itemTypeCount);

			put.selectItemBtns [itemID].AnLock ();

			Quest.Instance.OnItemGetQuest ();

		}


		itemStatus [itemID].addOwned();
		itemStatusCopy [itemID].addOwned ();

		put.selectItemBtns [itemID].SetItemCount (itemStatusCopy [itemID].getRemain());

		ItemStatus tempItemStatus = new ItemStatus();
		tempItemStatus.itemStateArray = itemStatus;

		SaveData.SetClass (PLAYER_ITEMDATA, tempItemStatus);
		SaveData.Save ();

		//アイテムストーリー
		Story.Instance.confirmItemStory ();

	}

	/// <summary>
	/// Swaps the working contents of two places, so if from holds 5 and to holds 0, the result is
	/// from 0 and to 5; the target may be empty because the first tap enabled every non-rock place.
	/// </summary>
	void MovePlaceItem(int fromPlaceID, int toPlaceID)
	{

		if (fromPlaceID == toPlaceID) {
			return;
		}

		Sound.instance.TWINS_SE ();
		editFlag = true;
		int itemIDFrom = placeDatasCopy [fromPlaceID];
		int itemIDTo = placeDatasCopy [toPlaceID];

		placeDatasCopy [fromPlaceID] = itemIDTo;
		placeDatasCopy [toPlaceID] = itemIDFrom;

		places [fromPlaceID].PutItem(itemIDTo);
		places [toPlaceID].PutItem(itemIDFrom);

		places [fromPlaceID].Selected (false);

	}


	/// <summary>
	/// Returns a placed item to stock: its record loses one install, the place becomes 0 and its
	/// button count is refreshed; an empty place does nothing.
	/// </summary>
	void CleanPlaceItem(int placeID)
	{

		int itemID = placeDatasCopy [placeID];

		if (itemID == 0) {
			return;
		}

		editFlag = true;

		itemStatusCopy [itemID].exceptInstalled();
		placeDatasCopy [placeID] = 0;

		places [placeID].CleanItem(makeMenu == MakeMenu.Put);

		put.selectItemBtns[itemID].SetItemCount(itemStatusCopy[itemID].getRemain());

	}

	/// <summary>
	/// Tapping a place that holds the selected item puts it away. Otherwise, with a place holding 3
	/// and item 7 selected with 1 left, item 3 is uninstalled and 7 installed, leaving 0 of 7.
	/// </summary>
	void ChangePlaceItem(int placeID)
	{
		int pastItemID = placeDatasCopy [placeID];

		editFlag = true;

		if (pastItemID == selectItemID) {
			Sound.instance.CLOSE_SE ();
			CleanPlaceItem (placeID);

		} else {

			int count = itemStatusCopy [selectItemID].getRemain();

			if (count > 0) {

				Sound.instance.ITEM_SE ();


				//古いアイテムを除く
				if (pastItemID > 0) {
					itemStatusCopy [pastItemID].exceptInstalled();
					put.selectItemBtns [pastItemID].SetItemCount (itemStatusCopy [pastItemID].getRemain());
				}

				placeDatasCopy [placeID] = selectItemID;

				itemStatusCopy [selectItemID].addInstalled();

				places [placeID].PutItem (selectItemID);
				put.selectItemBtns [selectItemID].SetItemCount (itemStatusCopy [selectItemID].getRemain());

			} else {

				Sound.instance.ERROR_SE ();
			}
		}


	}

	public void OnSelectPlace(int placeID)
	{

		if (makeMenu != MakeMenu.None) {

			switch (makeMenu) {
			case MakeMenu.Move:

				if (moveFlag) {
					moveFlag = false;
					MovePlaceItem (selectPlaceID, placeID);
				} else {

					Sound.instance.ITEM_SE ();

					moveFlag = true;
					selectPlaceID = placeID;

					places [placeID].Selected (true);
					ConfirmPlacePutItem ();
				}
				break;
			case MakeMenu.Clean:

				Sound.instance.CLOSE_SE ();
				CleanPlaceItem (placeID);
				break;
			case MakeMenu.Put:
				ChangePlaceItem (placeID);
				put.SetSelectedItemCount (itemStatusCopy [selectItemID].getRemain());
				break;
			}

		} else {

			// Taps are ignored while the tutorial flag is set; selectPlaceID is kept for
			// RemoveRock after the dialog.
			if (Tutorial.Instance.tutoRFlag) {
				return;
			}

			selectPlaceID = placeID;

			//岩選択中
			if (placeDatas [placeID] == -1) {

				GameManager.Instance.common.showRemoveRockDialog ();

			} 
		}
	}

	public void OnSelectItem(int itemID)
	{
		selectItemID = itemID;

		// OnPut disabled every place, so picking an item is what opens the non-rock places.
		if (makeMenu == MakeMenu.Put) {
			ConfirmPlacePutItem ();

			put.ShowSelecedItem (itemID);
			put.SetSelectedItemCount (itemStatusCopy [itemID].getRemain());
		} else {

			GameManager.Instance.common.showCopyDialog ();

			HomeManager.Instance.homeUI.SetActiveCoinFrame (true);

		}
	}

	public void OnCleanALL()
	{
		Sound.instance.CLOSE_SE ();
		for (int i = 0; i < placeDatasCopy.Length; i++) {
			// Clears only item-holding places whose fieldID matches the home's current fieldNum.
			if (placeDatasCopy [i] > 0 && places [i].fieldID == HomeManager.Instance.fieldNum) {
				CleanPlaceItem (i);
			}
		}
	}

	public void ShowHelp()
	{
		if (help.activeSelf) {


			help.SetActive (false); 
			helpBtnLB.text = "HELP";
		} else {

			switch (makeMenu) {
			case MakeMenu.None:
				helpLB.text = "庭を編集できます。\nメニューを選択してください";
				break;
			case MakeMenu.Move:
				helpLB.text = string.Format("{0}\n{1,-38}\n{2,-42}","設置中のアイテムを移動させることができます。","1.移動させたいアイテムを選ぶ","2.移動させたい場所を選ぶ");
				break;
			case MakeMenu.Clean:
				helpLB.text = "設置中のアイテムをしまうことができます。\n※「全てしまう」を選択すると画面内に設置中の\nアイテムを全てしまいます。";
				break;
			case MakeMenu.Put:
				helpLB.text = "庭におくアイテムを選びましょう。\nゲットしたアイテムのみ\nおくことができます。";
				break;
			case MakeMenu.Copy:
				helpLB.text = "複製したいアイテムを選択しましょう。\n入手済みアイテムならどれでも選べます。";
				break;
			}

			help.SetActive (true);
			helpBtnLB.text = "CLOSE ×";
		}
	}

	public void Save()
	{

		//カウント上書き
		placeDatasCopy.CopyTo (placeDatas, 0);
		// The records are deep-copied, so later edits to the working copy don't reach the saved
		// ones.
		itemStatus = CopyUtil.DeepCopy (itemStatusCopy);

		PlayerPrefsX.SetIntArray (PLAYER_PLACEDATA, placeDatas);
		PlayerPrefs.Save ();

		ItemStatus tempItemStatus = new ItemStatus();
		tempItemStatus.itemStateArray = itemStatus;

		SaveData.SetClass (PLAYER_ITEMDATA, tempItemStatus);
		SaveData.Save ();

		HomeManager.Instance.OnBackHome ();
	}

	/// <summary>
	/// Copies the saved layout and records back over the working copies, then redraws every place
	/// and the counts of owned items.
	/// </summary>
	public void Undo()
	{

		//カウント上書き
		placeDatas.CopyTo (placeDatasCopy, 0);
		itemStatusCopy = CopyUtil.DeepCopy (itemStatus);

		for (int i = 0; i < places.Length; i++) {
			places [i].ChangeSpriteItem (placeDatas [i]);
		}

		for (int i = 1; i < itemStatus.Length; i++) {
			if (itemStatus[i].owned != 0) {
				put.selectItemBtns [i].SetItemCount (itemStatus [i].getRemain());
			}
		}

		HomeManager.Instance.OnBackHome ();
	}

	public bool ConfirmOwnedItem(int itemID)
	{

		return itemStatus [itemID].confirmOwned();
	}

	public bool EnoughOwnedItem(int itemID,int count)
	{
		return itemStatus [itemID].owned >= count;
	}

	//メニュー
	public void OnMove()
	{
		OnMenu (MakeMenu.Move);
		headerLB.text = AppValue.Instance.MAKEOVER_MOVE;
		ConfirmPlaceMoveItem ();
	}

	public void OnClean()
	{
		OnMenu (MakeMenu.Clean);
		headerLB.text = AppValue.Instance.MAKEOVER_CLEAN;
		ConfirmPlaceMoveItem ();
	}

	public void OnPut()
	{
		OnMenu (MakeMenu.Put);
		headerLB.text = AppValue.Instance.MAKEOVER_PUT;
		// No place, rock or not, takes a tap until an item is selected.
		for (int i = 0; i < places.Length; i++) {
			places [i].isEnable (false);
		}
	}
	public void OnCopy()
	{
		OnMenu (MakeMenu.Copy);
		headerLB.text = AppValue.Instance.MAKEOVER_COPY;
	}

	/// <summary>
	/// The enum value picks the panel in menuObjs, and any open help is closed with its label
	/// reset.
	/// </summary>
	void OnMenu(MakeMenu menu)
	{
		makeMenu = menu;

		menuObjs[(int)menu].SetActive (true);
		menuBtns.SetActive (false);
		header.SetActive (true);


		//ヘルプがONだったらオフに
		if (help.activeSelf) {
			help.SetActive (false);
			helpBtnLB.text = AppValue.Instance.MAKEOVER_HELP;

		}
	}

	/// <summary>
	/// This method enables only places holding an item, ConfirmPlacePutItem enables any non-rock
	/// place, and ConfirmPlaceRock enables only rocks.
	/// </summary>
	void ConfirmPlaceMoveItem()
	{
		int tempCount = placeDatasCopy.Length;
		for (int i = 0; i < tempCount; i++) {
			places [i].isEnable (placeDatasCopy[i] > 0);
		}
	}

	void ConfirmPlacePutItem()
	{
		int tempCount = placeDatasCopy.Length;
		for (int i = 0; i < tempCount; i++) {
			places [i].isEnable (placeDatasCopy[i] >= 0);
		}
	}

	void ConfirmPlaceRock()
	{
		int tempCount = placeDatasCopy.Length;
		for (int i = 0; i < tempCount; i++) {
			places [i].isEnable (placeDatasCopy[i] == -1);
		}
	}



}
