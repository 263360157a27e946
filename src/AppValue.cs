/*
 * Holds game tuning values, UI strings and lookup helpers, all reached through the static
 * Instance. Awake copies the single coin, level and item-count fields into arrays indexed by
 * difficulty (0 to 2) or item type (0 to 3). Other code can then look these values up by index.
 * Each string property returns its Japanese text whatever the system language is. Coinx2 doubles
 * the clear rewards in place.
 */
using UnityEngine;

public class AppValue : MonoBehaviour
{


	/// <summary>
	/// Assigned in Awake. Reading it before that gives null.
	/// </summary>
	public static AppValue Instance;

	[SerializeField]
	bool validateFlag;

	[SerializeField]
	public ItemData[] itemData;

	/// <summary>
	/// Slots 0, 1 and 2 are overwritten in Awake from LEVEL_EASY, LEVEL_NORMAL and LEVEL_HARD, so
	/// values set in the inspector for those slots do not survive.
	/// </summary>
	[SerializeField]
	public int[] LevelByStageCount;
	/// <summary>
	/// Slots 0 to 3 (plant, sweets, ornament, character) are filled in Awake. Put.OnTab reads them
	/// as the collection maximum for each tab.
	/// </summary>
	[SerializeField]
	public int[] itemTypeMaxCount;
	[SerializeField]
	int ITEM_PLANT;
	[SerializeField]
	int ITEM_SWEETS;
	[SerializeField]
	int ITEM_ORNAMENT;
	[SerializeField]
	int ITEM_CHARACTER;


	public int FREE_HINT = 1; //無料ヒント回数

	public int LEVEL_EASY = 10;
	public int LEVEL_NORMAL = 25;
	public int LEVEL_HARD = 25;


	/// <summary>
	/// Both arrays are read with the index wrapped by their own length, so a day count larger than
	/// the array wraps back to the start.
	/// </summary>
	public int[] LOGIN_BONUS_COIN; //ログインボーナスで配られるコインの配列 [曜日]
	public int[] LOGIN_BONUS_HINT; //ログインボーナスで配られるヒントの配列 [曜日]

	public int NEXT_MOVIEAD_COUNT = 5; //次回の動画広告閲覧可能数

	public int CLEAR_BONUS_COUNT = 5; //動画広告でパズルクリア報酬１．５倍のチャレンジ可能回数
	public int[] PAZZLE_CLEAR_COIN; //パズルのクリアごとにもらえるコインの配列　[EASY][NOMAL][HARD]
	public int[] PAZZLE_BONUS_RETRY_PERCENT; //動画広告で成功すると獲得できるボーナス　確率[EASY][NOMAL][HARD]

	public int COIN_ANLOCK_NORMAL = 500;
	public int COIN_ANLOCK_HARD = 1000;

	public int COIN_BARRICADE = 500; //コインでバリケード解除
	public int COIN_ITEMCOPY = 200; //コインでアイテムコピー
	public int COIN_BOXOPEN = 200; //こインでボックスオープン
	public int COIN_REMOVEROCK = 100;
	public int COIN_HEART = 50;

	public int COIN_CLEAR_EASY = 10;
	public int COIN_CLEAR_NORMAL = 30;
	public int COIN_CLEAR_HARD = 50;

	public int COIN_NEXT_MOVIE = 100; //追加動画広告閲覧権の購入料金

	public int SHOW_HEAT_TIME = 300; //ハート表示時間
	public int SHOW_GUST_TIME = 300; //コイン表示時間

	/// <summary>
	/// パズルピースの色番号。0は色なしのピース。
	/// 混色は二色の和（PazzlePallet.OnMixColorが重なったピースのcolorNumを足す）。
	/// </summary>
	public enum Color {
		/// <summary>
		/// The base colours are distinct powers of two, so each sum of two of them is unique and
		/// differs from every base colour. For example, 1 + 4 = 5 gives ORANGE.
		/// </summary>
		RED = 1,
		BLUE = 2,
		YELLOW = 4,
		VIOLET = RED + BLUE,
		ORANGE = RED + YELLOW,
		GREEN = BLUE + YELLOW
	}

	[SerializeField]
	[Header("パズルピース色")]
	public UnityEngine.Color BLUE;
	public UnityEngine.Color YELLOW;
	public UnityEngine.Color RED;
	public UnityEngine.Color ORANGE;
	public UnityEngine.Color STAR_ORANGE;
	public UnityEngine.Color GREEN;
	public UnityEngine.Color STAR_GREEN;
	public UnityEngine.Color VIOLET;
	public UnityEngine.Color STAR_VIOLET;

	[SerializeField]
	[Header("パズル背景色")]
	public UnityEngine.Color[] STAGE_BACK;

	public string MAKEOVER_MOVE
	{
		get{
			if(Application.systemLanguage != SystemLanguage.Japanese){
			}
			return "いどう";
		}
	}

	public string MAKEOVER_CLEAN
	{
		get{
			if(Application.systemLanguage != SystemLanguage.Japanese){
			}
			return "しまう";
		}
	}

	public string MAKEOVER_PUT
	{
		get{
			if(Application.systemLanguage != SystemLanguage.Japanese){
			}
			return "おく";
		}
	}

	public string MAKEOVER_COPY{
	
		get{
			if(Application.systemLanguage != SystemLanguage.Japanese){
			}
			return "ふやす";
		}
	}

	public string MAKEOVER_HELP{

		get{
			if(Application.systemLanguage != SystemLanguage.Japanese){
			}
			return "ヘルプ";
		}
	}

	public string MAKEOVER_MOVE_HELP{

		get{
			if(Application.systemLanguage != SystemLanguage.Japanese){
			}
			return "設定中のアイテムを移動させることができます。\n１．移動させたいアイテムを選択\n２．移動先を選択";
		}
	}

	public string MAKEOVER_CLEAN_HELP{
	
		get{
			if(Application.systemLanguage != SystemLanguage.Japanese){
			}
			return "設置中のアイテムを収納できます。";
		}
	}
	public string MAKEOVER_COLLECTION{
	
		get{

			if(Application.systemLanguage != SystemLanguage.Japanese){
			} 
			// {0} is filled with the number of items collected and {1} with the maximum for the
			// tab, as Put.OnTab does. For example, "コレクション 3/12".
			return "コレクション {0}/{1}";
		}
	}

	public string PAZZLE_EASY_STAGENAME{

		get{
			if(Application.systemLanguage != SystemLanguage.Japanese){
			}

			return "コース {0} EASY  {1}";
		}
	}

	public string PAZZLE_NORMAL_STAGENAME{
		
		get{
			if(Application.systemLanguage != SystemLanguage.Japanese){
			}

			return "コース {0} NORMAL  {1}";
		}
	}

	public string PAZZLE_HARD_STAGENAME{
		
		get{
			if(Application.systemLanguage != SystemLanguage.Japanese){
			}

			return "コース {0} HARD  {1}";
		}
	}

	public string STORY_PAZZLE_HEADER{

		get{
			if(Application.systemLanguage != SystemLanguage.Japanese){
			}

			return "パズルを解いてストーリーを見よう";
		}
	}

	public string STORY_ITEM_HEADER{

		get{
			if(Application.systemLanguage != SystemLanguage.Japanese){
			}

			return "アイテムを集めてストーリーを見よう";
		}
	}

	public string CHALLENGE_GET_COIN{

		get{
			if(Application.systemLanguage != SystemLanguage.Japanese){
			}

			return "{0}コインを受け取りました！";
		}
	}

	public string CHALLENGE_GET_HINT{
		
		get{
			if(Application.systemLanguage != SystemLanguage.Japanese){
			}

			return "ヒントアイテム{0}個を\n受け取りました！";
		}
	}

	public string BOXOPEN_1BOX{

		get{
			if(Application.systemLanguage != SystemLanguage.Japanese){
			}

			return "1 BOX        {0}";
		}
	}

	public string BOXOPEN_RETRY_1BOX{
		
		get{
			if(Application.systemLanguage != SystemLanguage.Japanese){
			}

			return "もう1回      {0}";
		}
	}

	public string ROCK_REMOVE_COIN{
		
		get{
			if(Application.systemLanguage != SystemLanguage.Japanese){
			}

				// COIN_REMOVEROCK is read each time this is called, so a price changed in the
				// inspector shows up in the text.
				return string.Format("{0}コインでこわす", COIN_REMOVEROCK);

		}
	}


	void Awake(){

		Instance = this;


		// The arrays must already hold at least 3, 3 and 4 elements, or these writes throw.
		// PAZZLE_CLEAR_COIN is reset from the COIN_CLEAR values each time Awake runs.
		PAZZLE_CLEAR_COIN[0] = COIN_CLEAR_EASY;
		PAZZLE_CLEAR_COIN[1] = COIN_CLEAR_NORMAL;
		PAZZLE_CLEAR_COIN[2] = COIN_CLEAR_HARD;

		LevelByStageCount[0] = LEVEL_EASY;
		LevelByStageCount[1] = LEVEL_NORMAL;
		LevelByStageCount[2] = LEVEL_HARD;

		itemTypeMaxCount[0] = ITEM_PLANT;
		itemTypeMaxCount[1] = ITEM_SWEETS;
		itemTypeMaxCount[2] = ITEM_ORNAMENT;
		itemTypeMaxCount[3] = ITEM_CHARACTER;
	}


    #region 動画広告リンク

    public string[] APP_LINKS_APPLE;
    public string[] APP_LINKS_GOOGLE;


    public string GetLinkURL(int num)
    {
        // Only the iPhone player uses the Apple list. Every other platform, the editor included,
        // uses the Google list at the same index.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return APP_LINKS_APPLE[num];
        }


        return APP_LINKS_GOOGLE[num];
    }

    #endregion

    /// <summary>
    /// An ID of 0 means no item and gives an empty name. A negative ID gives the rock sprite. A
    /// positive ID indexes itemData, and the type's prefix is joined to num. For example, type 1
    /// with num 4 gives "top_sweets4". An unknown type gives an empty name.
    /// </summary>
    public string GetItemSpriteName(int itemID){

		if(itemID == 0){
			return string.Empty;
		}

		if(itemID < 0){
			return "top_rock";
		} 

		int num = itemData[itemID].num;

		switch(itemData[itemID].type){

		case 0:
			{
				return "top_plant"+num;
			}
		case 1:
			{
				return "top_sweets"+num;
			}
		case 2:
			{
				return "top_ornament" + num;
			}
		case 3:
			{
				return "top_chara" + num;
			}
		}
	
		return string.Empty;
	}

	public int GetLoginBonusCoin(int num){
		// The index wraps by the array length. With 7 entries, num 9 reads slot 2.
		return LOGIN_BONUS_COIN[num%LOGIN_BONUS_COIN.Length];
	}

	public int GetLoginBonusHint(int num){
		return LOGIN_BONUS_HINT[num%LOGIN_BONUS_HINT.Length];
	}

	public int GetLoginBonusCycle(int num){
		// The cycle position is taken from the coin array's length, so it matches the coin and
		// hint lookups only when both arrays have the same length.
		return num%LOGIN_BONUS_COIN.Length;
	}

	public int GetPazzleClearCoin(int lv){
		return PAZZLE_CLEAR_COIN[lv];
	}

	/// <summary>
	/// Random.Range(0,100) with ints yields 0 to 99, so a value of 30 succeeds on 30 of 100 draws.
	/// </summary>
	public bool GetPazzleBonusRetry(int num){
		return (Random.Range(0,100)) < PAZZLE_BONUS_RETRY_PERCENT[num];
	}

	/// <summary>
	/// Each call doubles the current values, so calling it twice gives four times the reward. Awake
	/// sets the base values again.
	/// </summary>
	public void Coinx2(){

		for(int i=0;i<PAZZLE_CLEAR_COIN.Length;i++){
			PAZZLE_CLEAR_COIN[i]*=2;
		}
	}
}
