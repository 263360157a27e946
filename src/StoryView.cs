/*
 * Loads two story sets from JSON text resources on Awake and plays one story at a time. A static
 * call picks a story by index, and show resets to its first line and opens the panel. OnNext then
 * steps through the lines until it hides the panel again. The static calls go through the instance
 * stored in Awake, so Awake must have run first.
 */
using UnityEngine;

/// <summary>
/// ストーリーを読む画面。セリフを一つずつ表示し、最後のセリフの次で閉じる
/// </summary>
public class StoryView : MonoBehaviour {

	[SerializeField] private GameObject view;
	[SerializeField] private UILabel titleLB;
	[SerializeField] private UILabel serifLB;
	[SerializeField] private UISprite characterLSP;
	[SerializeField] private UISprite characterRSP;

	private static StoryView instance;
	private StoryDatas pazzleStory;
	private StoryDatas itemStory;
	private StoryData story;
	private int talkNum;

	void Awake(){
		instance = this;
		pazzleStory = JsonUtility.FromJson<StoryDatas>(Resources.Load<TextAsset>("PazzleStory").text);
		itemStory = JsonUtility.FromJson<StoryDatas>(Resources.Load<TextAsset>("ItemStory").text);
	}

	public static void setPazzleStory(int id){
		// id is a plain array index, so an id outside storyDataArray throws instead of showing
		// anything.
		instance.show(instance.pazzleStory.storyDataArray[id]);
	}

	public static void setItemStory(int id){
		instance.show(instance.itemStory.storyDataArray[id]);
	}

	private void show(StoryData data){
		story = data;
		talkNum = 0;
		titleLB.text = story.title;
		view.SetActive(true);
		showTalk();
	}

	/// <summary>
	/// 次のセリフへ。最後のセリフの後は閉じる
	/// </summary>
	public void OnNext(){
		talkNum++;
		if(talkNum >= story.talkDataArray.Length){
			view.SetActive(false);
			return;
		}
		showTalk();
	}

	/// <summary>
	/// 話している側のキャラクターだけ表示する。スプライト名はキャラクター名_表情
	/// </summary>
	private void showTalk(){
		TalkData talk = story.talkDataArray[talkNum];
		// Any position other than exactly "L" counts as right, so the right sprite is shown.
		bool left = talk.position == "L";
		characterLSP.gameObject.SetActive(left);
		characterRSP.gameObject.SetActive(!left);
		UISprite sp = left ? characterLSP : characterRSP;
		sp.spriteName = (left ? story.characterL : story.characterR) + "_" + talk.emotion;
		serifLB.text = talk.serif;
	}
}
