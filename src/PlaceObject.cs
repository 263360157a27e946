/*
 * Controls one placement slot: its button and the sprite of the item placed there. Sprite names
 * come from AppValue.GetItemSpriteName. Placing an item pops the sprite in with a scale tween.
 * Clearing shrinks it out and then resets it. Pressing the slot sends placeID to MakeOver.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// プランター/テーブルなどの設置場所
/// </summary>
public class PlaceObject : MonoBehaviour {

	[SerializeField]
	bool validateFlag;

    [SerializeField]
	public int fieldID;

	[SerializeField]
	public int placeID;


	[SerializeField]
	UIButton placeBtn;


	[SerializeField]
	UISprite placeItemSP;


	//設置したアイテムのスプライトを変更する
	public void ChangeSpriteItem(int itemID){
		placeItemSP.spriteName =AppValue.Instance.GetItemSpriteName (itemID);

	}




	public void PutItem(int itemID){
	

		ChangeSpriteItem (itemID);

		if(itemID!=0){
			
			// A tween still running on the sprite is stopped first, so the new pop-in animation is
			// not fought by an earlier one.
			if (DOTween.IsTweening (placeItemSP.transform)){
				DOTween.Kill (placeItemSP.transform);
			}

			// The sprite grows from 0.15 to full size in 0.25 seconds. OutBack makes it overshoot
			// slightly before settling.
			placeItemSP.transform.setScaleXY (0.15f);
			placeItemSP.transform.DOScale (1f, 0.25f).SetEase (Ease.OutBack);


		}

	}

	public void CleanItem(bool enable = true){

		if (DOTween.IsTweening (placeItemSP.transform)){
			// Passing true jumps any running tween to its end before the shrink starts.
			DOTween.Kill (placeItemSP.transform,true);
		}

		placeItemSP.transform.DOScale (0f, 0.25f).SetEase (Ease.OutBack).OnComplete(()=>{
			placeItemSP.spriteName = string.Empty;	
			placeItemSP.transform.setScaleXY (1f);
			// The button's enabled state changes only after the shrink finishes, and the scale is
			// put back to 1 so the next PutItem starts from a normal size.
			isEnable(enable);
		});


	}

	//ロックしているブロックをさわって外す時の関数
	public void PutRock(){

		// A rocked slot keeps a clickable button but makes it transparent, so only the rock sprite
		// shows.
		placeBtn.defaultColor = Color.clear;
		placeBtn.isEnabled = true;

		placeItemSP.spriteName = AppValue.Instance.GetItemSpriteName(-1);

	}

	//ロックを外したとき
	public void RemoveRock(){

		placeBtn.defaultColor = Color.white;
		placeBtn.isEnabled = false;

		placeItemSP.spriteName = AppValue.Instance.GetItemSpriteName(0);

	}

	public void isEnable(bool enabled){
		placeBtn.isEnabled = enabled;
	}

	public void OnPush(){
		Debug.Log ("OnPush");
		MakeOver.Instance.OnSelectPlace(placeID);


		placeBtn.transform.setScaleXY (0.75f);
		placeBtn.transform.DOScale (1, 0.15f).SetDelay(0.1f).SetEase(Ease.OutBack);
	}


	//セレクトされたらsetをオレンジに
	public void Selected(bool selected){

		if(selected){
			placeBtn.normalSprite = "top_set2";
		}
		else{
			placeBtn.normalSprite = "top_set";
		}

	}
}
