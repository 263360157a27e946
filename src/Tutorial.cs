/*
 * Runs one-time guided tutorials for the puzzle and its first clear, box opening, garden make-over
 * and a rock, with pending state read from PlayerPrefs. Each Start method points the shared
 * tutoBtns, count and TutoNext at one tutorial's button list and step function. It also makes this
 * object the NGUI generic event handler, so every press and click reaches it. OnPress cancels
 * presses on anything but the expected button, and OnClick calls TutoNext, which shows step
 * count's finger and balloon text and then increments count. Past the last button, the step
 * function clears the handler and calls that tutorial's End method.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class Tutorial : MonoBehaviour {

	/// <summary>
	/// Holds the current tutorial's step function; it is assigned directly rather than added to, so
	/// each click runs one step function, and the empty default does nothing before any tutorial
	/// starts.
	/// </summary>
	public event Action TutoNext = () => {};

	private const string PAZZLE_TUTORIAL = "PAZZLE_TUTORIAL";
	private const string BOXOPEN_TUTORIAL = "BOXOPEN_TUTORIAL";
	private const string MAKEOVER_TUTORIAL = "MAKEOVER_TUTORIAL";
	private const string ROCK_TUTORIAL = "ROCK_TUTORIAL";

	/// <summary>
	/// Set in Awake; other code reaches the tutorial through it.
	/// </summary>
	public static Tutorial Instance { get; private set; }
	
	/// <summary>
	/// True while that tutorial is pending; PlayerPrefs holds 1 for pending and 0 for done, and a
	/// missing key counts as pending.
	/// </summary>
	[SerializeField] bool tutoPFlag;
	[SerializeField] bool tutoBFlag;
	[SerializeField] bool tutoMFlag;
	/// <summary>
	/// While true, OnPress cancels every press, even on the expected button.
	/// </summary>
	[SerializeField] bool waitFlag;
	public  bool tutoRFlag;

	[SerializeField] Transform Finger;
	[SerializeField] Transform FingerFlip;
	[SerializeField] Transform Balloon;
	[SerializeField] UILabel BalloonLB;
	
	[SerializeField] GameObject common;
	[SerializeField] GameObject nextBtn;
	/// <summary>
	/// Name of the only object a press may select; the match is by name, so another object with the
	/// same name also passes.
	/// </summary>
	[SerializeField] string tapButtonName;
	/// <summary>
	/// Index of the step the next TutoNext call shows; every step function increments it after each
	/// call, including the one that ends the tutorial.
	/// </summary>
	[SerializeField] int count;	
	/// <summary>
	/// Keeps a cost that a tutorial sets to zero and writes back at its end; it also supplies the
	/// item copy price shown in make-over step 10.
	/// </summary>
	[SerializeField] int tempValue;

	[SerializeField] Transform[] tutoBtns;
	[SerializeField] Transform[] pazzleTutoBtns;
	[SerializeField] Transform[] pazzleClearTutoBtns;
	[SerializeField] Transform[] maekTutoBtns;
	[SerializeField] Transform[] boxOpenTutoBtns;

	/// <summary>
	/// The button's first original click handler, kept so it can be run and put back once the
	/// tutorial hook is removed.
	/// </summary>
	[SerializeField] EventDelegate tempMakeOverDelegate;
	[SerializeField] EventDelegate tempBoxOpenDelegate;
	[SerializeField] Transform character;
	[SerializeField] UILabel characterLB;
	[SerializeField] GameObject rockObj;
	[SerializeField] GameObject emotion;
	[SerializeField] GameObject balloon;
	[SerializeField] Transform[] rockTutoBtns;
	[SerializeField] UIButton characterBtn;

	void Awake() {
		Instance = this;
		tutoPFlag = PlayerPrefs.GetInt(PAZZLE_TUTORIAL, 1) == 1;
		tutoBFlag = PlayerPrefs.GetInt(BOXOPEN_TUTORIAL, 1) == 1;
		tutoMFlag = PlayerPrefs.GetInt(MAKEOVER_TUTORIAL, 1) == 1;
		tutoRFlag = PlayerPrefs.GetInt(ROCK_TUTORIAL, 1) == 1;
	}

	/// <summary>
	/// A pending make-over tutorial replaces the make-over button's handlers with
	/// MakeOverTutoStart; otherwise a pending rock tutorial is set up here, since MakeOverTutoEnd
	/// sets it up in the other case.
	/// </summary>
	void Start() {
		if (tutoMFlag) {
			tempMakeOverDelegate = HomeManager.Instance.makeOverBtn.onClick[0];
			var makeOverDelegate = new EventDelegate(MakeOverTutoStart);
			HomeManager.Instance.makeOverBtn.onClick.Clear();
			HomeManager.Instance.makeOverBtn.onClick.Add(makeOverDelegate);
		}
		else if (tutoRFlag) {
			RockTutoSetting();
		}

		if (tutoBFlag) {
			// The box button keeps its own handler and gains BoxOpenSelectStart after it, so both
			// run on that tap.
			tempBoxOpenDelegate = HomeManager.Instance.boxOpenBtn.onClick[0];
			var boxOpenDelegate = new EventDelegate(BoxOpenSelectStart);
			HomeManager.Instance.boxOpenBtn.onClick.Add(boxOpenDelegate);
		}
	}

	/// <summary>
	/// Returns true only when it has just started the puzzle tutorial.
	/// </summary>
	public bool ConfirmPazzleTuto() {
		if (tutoPFlag) {
			PazzleTutoStart();
			return true;
		}
		else {
			return false;
		}
	}

	/// <summary>
	/// As generic handler this object sees presses on every widget; clearing selectedObject keeps
	/// the pressed widget from acting on the press.
	/// </summary>
	void OnPress(bool isPressed) {
		if (isPressed) {
			string touchButtonName = UICamera.currentTouch.current.name;
			if (touchButtonName != tapButtonName || waitFlag) {
				Debug.Log("OnPress : " + touchButtonName);
				UICamera.selectedObject = null;
			}
		}
	}

	/// <summary>
	/// Advances the current tutorial one step on each click that reaches this handler.
	/// </summary>
	void OnClick() {
		Debug.Log("OnClick : " + UICamera.currentTouch.current.name);
		TutoNext();
	}
	
	/// <summary>
	/// Resets finger and balloon to zero scale so they pop in again; a null target makes the step
	/// wait on the next button instead of a highlighted widget.
	/// </summary>
	void MoveFinger(Transform target) {
		Finger.setScaleXY(0f);
		Balloon.setScaleXY(0f);
			
		if (target == null) {
			tapButtonName = nextBtn.name;
			nextBtn.SetActive(true);
			Finger.gameObject.SetActive(false);
		}
		else {
			// Takes the name from tutoBtns, not target, so tutoBtns must be the array the caller
			// indexed with count.
			tapButtonName = tutoBtns[count].name;
			Finger.gameObject.SetActive(true);
			Finger.setPositionXY(target.position);
		}
	
		// The balloon grows after 0.5 s over 0.25 s, then the finger waits another 0.5 s and
		// grows, appearing about 1.25 s after the call.
		Sequence s = DOTween.Sequence();
		s.Append(Balloon.DOScale(1f,0.25f).SetEase(Ease.OutBack).SetDelay(0.5f));
		if (Finger.gameObject.activeSelf) {
			s.Append(Finger.DOScale(1f,0.25f).SetEase(Ease.OutBack).SetDelay(0.5f));
		}
	}

	public void OnNext() {
		nextBtn.SetActive(false);
	}

	#region PazzleTutoStart
	public void PazzleTutoStart() {
		Debug.Log("PazzleTutoStart");
		Analytics.Instance.LogEvent("チュートリアル", "パズル", "開始");

		count = 0;
		common.SetActive(true);
		// tutoBtns must be set before the first TutoNext, since MoveFinger reads names from it.
		tutoBtns = pazzleTutoBtns;
		TutoNext = PazzleTutoNext;
		UICamera.genericEventHandler = gameObject;
		// Shows step 0 at once, before the home view and stage scroll are locked below.
		TutoNext();

		HomeManager.Instance.fieldView.enabled = false;
		Pazzle.Instance.stageSelect.scroll.enabled = false;

		HomeManager.Instance.homeUI.SetActiveLoginBtn(false);
		Pazzle.Instance.pazzleUI.notTap.SetActive(false);
	}

	void PazzleTutoNext() {
		if (count < pazzleTutoBtns.Length) {
			MoveFinger(pazzleTutoBtns[count]);

			switch (count) {
			case 0 :
				BalloonLB.text = "アリスティアへようこそ！\nまずはパズルコース１をタップしましょう。";
				break;
			case 1 :
				BalloonLB.text = "今回はEasy1を選択しましょう。\nチュートリアル後は好きなステージから\n遊ぶことができます。";
				break;
			}
		}
		else {
			// Clearing the handler first returns input to normal widgets before the end logic
			// runs.
			UICamera.genericEventHandler = null;
			PazzleTutoEnd();
		}
		count++;
	}

	void PazzleTutoEnd() {
		Debug.Log("PazzleTutoEnd");
		common.SetActive(false);
		// Cleared only in memory; the saved key is cleared at step 0 of the first-clear tutorial,
		// so quitting before a clear runs this tutorial again next launch.
		tutoPFlag = false;
		AppManager.Instance.GameStart();
		Analytics.Instance.LogEvent("チュートリアル", "パズル", "終了");

		tutoBtns = new Transform[0];
		TutoNext = null;

		HomeManager.Instance.fieldView.enabled = true;
		Pazzle.Instance.stageSelect.scroll.enabled = true;
	}
	#endregion

	#region PazzleClearTutoStart
	public void PazzleClearTutoStart() {
		Debug.Log("PazzleClearTutoStart");
		Analytics.Instance.LogEvent("チュートリアル", "パズル初クリア", "開始");

		count = 0;
		common.SetActive(true);
		UICamera.genericEventHandler = gameObject;
		tutoBtns = pazzleClearTutoBtns;
		TutoNext = PazzleClearTutoNext;
		TutoNext();
	}

	void PazzleClearTutoNext() {
		if (count <	pazzleClearTutoBtns.Length) {
			MoveFinger(pazzleClearTutoBtns[count]);

			switch (count) {
			case 0 :
				// Marks the puzzle tutorial done in PlayerPrefs.
				PlayerPrefs.SetInt(PAZZLE_TUTORIAL, 0);
				Balloon.setLocalPositionY(-400);
				BalloonLB.text = "初クリアおめでとうございます！\n初回クリア特典として\n1000コインプレゼントしました！";
				// Step 0 grants 1000 coins, and step 1 adds the selected level's clear bonus on
				// top.
				AppManager.Instance.AddCoin(1000);
				AppManager.Instance.UpdateCoinsEffect();
				break;

			case 1 :
				Pazzle.Instance.pazzleUI.SetActiveClearCoin(true);
				AppManager.Instance.AddCoin(AppValue.Instance.GetPazzleClearCoin(Pazzle.Instance.selectLv));
				AppManager.Instance.UpdateCoinsEffect();
				BalloonLB.text = "パズルをクリアすると\nクリアボーナスのコインがもらえます！";
				break;

			case 2 :
				BalloonLB.text = "次のパズルをやりたいときは\n緑のボタンをタップして進んでね！";
				break;
			}
		}
		else {
			UICamera.genericEventHandler = null;
			PazzleClearTutoEnd();
		}
		count++;
	}

	void PazzleClearTutoEnd() {
		Debug.Log("PazzleClearTutoEnd");
		common.SetActive(false);
		Analytics.Instance.LogEvent("チュートリアル", "パズル初クリア", "終了");
		tutoBtns = null;
		TutoNext = null;
	}
	#endregion

	#region MakeOverTutoStart
	/// <summary>
	/// Bound to the make-over button while that tutorial is pending. With the box tutorial still
	/// pending, it runs that from step 0 instead and leaves this hook in place, so the make-over
	/// tutorial starts on a later tap.
	/// </summary>
	public void MakeOverTutoStart() {
		Debug.Log("MakeOverTutoStart");

		if (tutoBFlag) {
			BoxOpenNoItemStart();
		}
		else {
			// Runs the original handler for this tap, then restores it so later taps skip this
			// method.
			tempMakeOverDelegate.Execute();
			HomeManager.Instance.makeOverBtn.onClick.Clear();
			HomeManager.Instance.makeOverBtn.onClick.Add(tempMakeOverDelegate);

			Analytics.Instance.LogEvent("チュートリアル", "模様替え", "開始");
			HomeManager.Instance.OnPlaceMove(0);
			
			// Example: with COIN_ITEMCOPY at 300, tempValue becomes 300, copying costs 0 during
			// the tutorial, step 10 shows 300, and MakeOverTutoEnd writes 300 back.
			tempValue = AppValue.Instance.COIN_ITEMCOPY;
			AppValue.Instance.COIN_ITEMCOPY = 0;

			count = 0;
			common.SetActive(true);
			UICamera.genericEventHandler = gameObject;
			tutoBtns = maekTutoBtns;
			// TutoNext is not called here, so step 0 appears on the next click.
			TutoNext = MakeOverTutoNext;
			HomeManager.Instance.fieldView.enabled = false;
		}
	}

	void MakeOverTutoNext() {
		if (count < maekTutoBtns.Length) {
			MoveFinger(maekTutoBtns[count]);
			
			switch (count) {
			case 0 :
				Balloon.setLocalPositionY(-270);
				BalloonLB.text = "庭にアイテムをおきましょう！\n「おく」をタップすると\n庭におけるアイテムが表示されます。";
				break;
			
			case 1 :
				BalloonLB.text = "ゲットしたアイテムを\n庭におくことができます。";
				break;
				
			case 2 :
				BalloonLB.text = "アイテムは緑の四角が\n表示されている場所に\nおくことができます。";
				break;
				
			case 3 :
				FingerFlip.setDirectionY(true);
				BalloonLB.text = "アイテムがおけました！\nアイテムをゲットしたら\nどんどんおいていきましょう♪";
				break;

			case 4 :
				MakeOver.Instance.OnClose();
				FingerFlip.setDirectionY(false);
				BalloonLB.text = "アイテムは移動もできます。\n「いどう」をタップしてください。";
				break;
				
			case 5 :
				BalloonLB.text = "移動させたいアイテムを選びましょう。";
				break;
				
			case 6 :
				BalloonLB.text = "次は移動したい場所を選びましょう！\n※選択中の四角は赤色になります。";
				break;
				
			case 7 :
				FingerFlip.setDirectionY(true);
				BalloonLB.text = "アイテムを移動させました！\nアイテム同士の場所を\n交換することもできます。";
				break;

			case 8 :
				FingerFlip.setDirectionY(false);
				BalloonLB.text = "「このアイテムがもう１つあれば…」\nと思ったら、アイテムをふやそう！\n「ふやす」をタップしてください。";
				break;
				
			case 9 :
				BalloonLB.text = "ふやしたいアイテムを選びましょう。\nゲットしているアイテムなら\nどれでも選べます。";
				break;
				
			case 10 :
				Balloon.setLocalPositionY(-200);
				BalloonLB.text = string.Format("アイテムをふやす時は\n{0}コインを消費します。\nコインが足りないとふやせません。\n※今回はコインを消費しません！", tempValue);
				break;
				
			case 11 :
				FingerFlip.setDirectionY(true);
				BalloonLB.text = "選んだアイテムがふえましたね！\n庭に同じアイテムをならべたい時に\nふやしましょう！";
				break;
				
			case 12 :
				FingerFlip.setDirectionY(false);
				BalloonLB.text = "おいたアイテムはしまうことができます。\n「しまう」をタップしてください。";
				break;
				
			case 13 :
				BalloonLB.text = "しまいたいアイテムを選びましょう！";
				break;
				
			case 14 :
				FingerFlip.setDirectionY(true);
				BalloonLB.text = "アイテムをしまいました！\n※「全てしまう」をタップすると\nおいてあるアイテムを全てしまえます。";
				break;
				
			case 15 :
				BalloonLB.text = "これでさいごです！\n庭のセーブをしましょう！";
				break;
				
			case 16 :
				FingerFlip.setDirectionY(false);
				BalloonLB.text = "庭をセーブするときは「YES」\n庭をセーブしないときは「NO」";
				break;
			}
		}
		else {
			UICamera.genericEventHandler = null;
			MakeOverTutoEnd();
		}
		count++;
	}

	/// <summary>
	/// Grants 5 hints and 500 coins, saves completion, then prepares the rock tutorial that
	/// follows.
	/// </summary>
	void MakeOverTutoEnd() {
		common.SetActive(false);
		AppManager.Instance.AddHint(5);
		AppManager.Instance.AddCoin(500);
		AppManager.Instance.UpdateHintEffect();
		AppManager.Instance.UpdateCoinsEffect();
		GameManager.Instance.common.showTutorialEndDialog();
		AppValue.Instance.COIN_ITEMCOPY = tempValue;
		tutoMFlag = false;
		PlayerPrefs.SetInt(MAKEOVER_TUTORIAL, 0);
		PlayerPrefs.Save();
		tutoBtns = null;
		TutoNext = null;
		HomeManager.Instance.fieldView.enabled = true;

		RockTutoSetting();
	}
	#endregion

	#region BoxOpentTutoStart
	/// <summary>
	/// Entered from the make-over button: starts at step 0, the two garden-intro steps, and puts
	/// back the box button's original handler.
	/// </summary>
	public void BoxOpenNoItemStart() {
		Debug.Log("BoxOpenNoItemStart");

		count = 0;
		BoxOpenTutoStart();
		HomeManager.Instance.boxOpenBtn.onClick.Clear();
		HomeManager.Instance.boxOpenBtn.onClick.Add(tempBoxOpenDelegate);
	}

	public void BoxOpenSelectStart() {
		Debug.Log("BoxOpenSelectStart");

		// Entered from the box button: starts at step 2, skipping the two garden-intro steps.
		count = 2;
		BoxOpenTutoStart();
		HomeManager.Instance.boxOpenBtn.onClick.Clear();
		HomeManager.Instance.boxOpenBtn.onClick.Add(tempBoxOpenDelegate);
	}

	/// <summary>
	/// Callers set count first, since this does not reset it; TutoNext is not called, so the first
	/// step shows on the next click.
	/// </summary>
	public void BoxOpenTutoStart() {
		Debug.Log("BoxOpenTutoStart");

		Analytics.Instance.LogEvent("チュートリアル", "模様替え", "開始");

		common.SetActive(true);
		UICamera.genericEventHandler = gameObject;
		tutoBtns = boxOpenTutoBtns;
		TutoNext = BoxOpenTutoNext;
		HomeManager.Instance.fieldView.enabled = false;
		HomeManager.Instance.homeUI.SetActiveLoginBtn(false);
	}

	void BoxOpenTutoNext() {
		Debug.Log("BoxOpenTutoNext : " + count);
		if (count < boxOpenTutoBtns.Length) {
			MoveFinger(boxOpenTutoBtns[count]);

			switch (count) {
			case 0 :
				BalloonLB.text = "「ハコニワ」では、アイテムをおいて\n庭をデコレーションすることができます！\nさっそくやってみましょう！";
				break;
				
			case 1 :
				FingerFlip.setDirectionY(true);
				BalloonLB.text = "あっ！庭におけるアイテムがありません！\nボックスオープンで\nアイテムをゲットしましょう！";
				break;
			
			case 2 :
				FingerFlip.setDirectionY(false);
				Balloon.setLocalPositionY(-410);
				BalloonLB.text = "あつめたコインで\nボックスをオープンしましょう！";
				break;
				
			case 3 :
				Box.Instance.SetTutoItemData();
				BalloonLB.text = "今回は無料でオープンできます。\nボタンをタップしてください！";
				break;
				
			case 4 :
				// waitFlag blocks all taps until BoxOpenWaitEnd runs 1.25 s later, covering the box-open
				// animation.
				waitFlag = true;
				Balloon.gameObject.SetActive(false);
				Box.Instance.select01.isEnabled = false;
				Invoke("BoxOpenWaitEnd", 1.25f);
				break;
			
			case 5 :
				FingerFlip.setDirectionY(true);
				BalloonLB.text = "アイテムをあつめることで\n読めるストーリーもあります！\nコンプリートめざして\nがんばってください♪";
				break;

			// Hides the balloon and re-enables select01, which step 4 disabled.
			case 6 :
				Balloon.gameObject.SetActive(false);
				Box.Instance.select01.isEnabled = true;
				break;
				
			case 7 :
				Balloon.setLocalPositionY(-410);
				Balloon.gameObject.SetActive(true);
				BalloonLB.text = "手に入れたアイテムは「ハコニワ」から\n庭におくことができるよ！\n自分好みに庭をかざっちゃおう！";
				break;
			}
		}
		else {
			UICamera.genericEventHandler = null;
			BoxOpenTutoEnd();
		}
		count++;
	}

	void BoxOpenWaitEnd() {
		waitFlag = false;
		Balloon.gameObject.SetActive(true);
		Box.Instance.SetBoxItemData();
		Balloon.setLocalPositionY(-235);
		BalloonLB.text = "アイテムをゲットしました！";
	}

	/// <summary>
	/// Saves completion at once with PlayerPrefs.Save.
	/// </summary>
	void BoxOpenTutoEnd() {
		Debug.Log("BoxOpenTutoEnd");
		common.SetActive(false);
		tutoBFlag = false;
		PlayerPrefs.SetInt(BOXOPEN_TUTORIAL, 0);
		PlayerPrefs.Save();
		tutoBtns = null;
		TutoNext = null;
		HomeManager.Instance.fieldView.enabled = true;
		HomeManager.Instance.homeUI.SetActiveLoginBtn(true);
	}
	#endregion

	/// <summary>
	/// Has an effect only while the rock tutorial is pending.
	/// </summary>
	public void SetActiveRockTutoBtn(bool value) {
		if (tutoRFlag) {
			characterBtn.gameObject.SetActive(value);
		}
	}

	public void RockTutoSetting() {
		rockObj.SetActive(true);
		// Loops forever (-1): wait 1 s, then two 50-unit hops in place over 0.5 s, until
		// RockTutoStart kills it.
		character.DOLocalJump(character.localPosition, 50, 2, 0.5f, false).SetDelay(1).SetLoops(-1);
	}

	public void RockTutoStart() {
		Analytics.Instance.LogEvent("チュートリアル", "岩", "開始");

		// Cleared only in memory; the saved key is cleared at step 2.
		tutoRFlag = false;
		// Kills the jump loop with complete set, snapping it to its end, then forces y to 5.
		character.DOKill(true);
		character.setLocalPositionY(5f);
		count = 0;
		Finger.gameObject.SetActive(false);
		common.SetActive(true);
		UICamera.genericEventHandler = gameObject;
		tutoBtns = rockTutoBtns;
		TutoNext = RockTutoNext;
		HomeManager.Instance.fieldView.enabled = false;
		// Same cost swap as the make-over tutorial, for rock removal; RockTutoEnd restores it.
		tempValue = AppValue.Instance.COIN_REMOVEROCK;
		AppValue.Instance.COIN_REMOVEROCK = 0;
		HomeManager.Instance.homeUI.SetActiveLoginBtn(false);
	}

	public void RockTutoEnd() {
		Analytics.Instance.LogEvent("チュートリアル", "岩", "終了");
		common.SetActive(false);
		tutoBtns = null;
		TutoNext = null;
		HomeManager.Instance.fieldView.enabled = true;
		AppValue.Instance.COIN_REMOVEROCK = tempValue;
		HomeManager.Instance.homeUI.SetActiveLoginBtn(true);
	}

	void RockTutoNext() {
		if (count < rockTutoBtns.Length) {
			MoveFinger(rockTutoBtns[count]);

			switch (count) {
			case 0 :
				balloon.SetActive(true);
				emotion.SetActive(false);
				Balloon.gameObject.SetActive(false);
				characterLB.text = "この岩をこわさなきゃ\nいけないんだ！\nてつだって！";

				break;

			case 1 :
				balloon.SetActive(false);
				Balloon.gameObject.SetActive(true);
				Balloon.setLocalPositionY(-170);
				BalloonLB.text = "今回は無料で\nこわすことができます！";
				
				break;

			case 2 :
				PlayerPrefs.SetInt(ROCK_TUTORIAL, 0);
				PlayerPrefs.Save();
				// Taps stay blocked until the character's exit tween completes; RockTutoThanks advances
				// step 3 itself after 2 s.
				waitFlag = true;
				Invoke("RockTutoThanks", 2f);
				Balloon.gameObject.SetActive(false);
				break;

			case 3 :
				// Shrinks the character after a 2 s delay; on completion it runs the next step
				// with count 4, which ends the tutorial when rockTutoBtns has four entries, then
				// deactivates this object.
				character.DOScale(0f, 0.5f).SetEase(Ease.InOutBack).OnStart(()=>{
					characterBtn.isEnabled = false;
				}).OnComplete(()=>{
					waitFlag = false;
					RockTutoNext();
					gameObject.SetActive(false);
				}).SetDelay(2f);
				break;
			}
		}
		else {
			UICamera.genericEventHandler = null;
			RockTutoEnd();
		}
		count++;
	}

	/// <summary>
	/// Shows the character's thank-you text and runs step 3 without a click.
	/// </summary>
	void RockTutoThanks() {
		balloon.SetActive(true);
		characterLB.text = "ありがとう！\n他の岩もこわして\nくれるとうれしいな！\nじゃあね！";
		RockTutoNext();
	}
}
