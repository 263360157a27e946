/*
 * Switches the puzzle screen's panels between play, stage clear, course clear and bonus states,
 * and drives the hint button and stage title. SetStageUI raises the notTap input blocker, and
 * among these methods only StartPazzle lowers it. The result panels share one background object,
 * whose active state tells SetStageUI and HideUI whether cleanup is needed. Stage names are also
 * sent to Analytics as START and CLEAR events.
 */
using UnityEngine;

public class PazzleUI : MonoBehaviour {

	[SerializeField]
    private GameObject stageUI;
	[SerializeField]
    private GameObject bonusUI;
    [SerializeField]
    private GameObject courseClearUI;

    [SerializeField]
    private GameObject clearUI;
	[SerializeField]
    private GameObject background;

	[SerializeField]
    private GameObject stageBtns;
    [SerializeField]
    private GameObject clearCoin;
    [SerializeField]
    private GameObject clearBtns;

    [SerializeField]
    public GameObject notTap;

	[SerializeField]
	private UIButton hintBtn;
	[SerializeField]
	private UILabel hintCountLB;
	[SerializeField]
    private UILabel clearCoinLB;	
	[SerializeField]
	private bool stageNameFlag;
	[SerializeField]
	public string stageName;
	[SerializeField]
	private UILabel stageLB;
	[SerializeField]
	private GameObject nextBtn;
	[SerializeField]
	private GameObject hintBalloon;
	[SerializeField]
	private Transform backBtn;
    [SerializeField]
    private GameObject clearParticle;

	/// <summary>
	/// Registering HintUpdate lets AppManager push new hint counts straight into the label.
	/// </summary>
	void Awake()
	{
		AppManager.Instance.SetHintAction( HintUpdate );
	}

	public void FreeHint()
	{
		hintCountLB.text = "FREE";
		hintBtn.isEnabled = true;
		hintBalloon.SetActive(true);
	}
	
	public void MovieHint()
	{
		// Without a ready ad the label reads 0 and the button is disabled, so no hint can be
		// requested.
		if( MovieAds.Instance.IsReadyMovie("hint") )
		{
			hintCountLB.text = "MOVIE";
			hintBtn.isEnabled = true;
		}
		else 
		{
			HintUpdate(0);
			hintBtn.isEnabled = false;
		}
		hintBalloon.SetActive(false);
	}

	public void HintUpdate( int hint )
	{
		hintCountLB.text = hint.ToString();
		hintBalloon.SetActive(false);
	}

	public void StartPazzle()
	{
        // Lifts the notTap blocker that SetStageUI raised, then offers the free hint.
        notTap.SetActive( false );
		FreeHint();
	}

	public void SetStageUI()
	{
        notTap.SetActive(true);
		stageUI.SetActive(true);
		stageBtns.SetActive(true);
		HomeManager.Instance.homeUI.SetActiveCoinFrame(false);
		// An active background means result panels are still up from a previous stage, so they are
		// cleared only in that case.
		if (background.activeSelf) 
		{
            bonusUI.SetActive(false);
			clearUI.SetActive(false);
			background.SetActive(false);
            courseClearUI.SetActive(false);
		}
	}

	public void StageEndUI()
	{
		stageBtns.SetActive(false);
		HintUpdate(AppManager.Instance.Hints);
		HomeManager.Instance.homeUI.SetActiveCoinFrame(true);
		hintBtn.isEnabled = false;
	}	

	public void HideUI()
	{	
		stageUI.SetActive(false);
		hintBtn.isEnabled = false;
		HintUpdate(AppManager.Instance.Hints);
		if (background.activeSelf) 
		{
            bonusUI.SetActive(false);
            // Unlike SetStageUI, this cleanup also hides the clear-coin panel.
            clearCoin.SetActive(false);
            clearUI.SetActive(false);
			background.SetActive(false);
            courseClearUI.SetActive(false);
		}
	}

	public void StageClearUI(bool next)
	{
		background.SetActive(true);
		clearUI.SetActive(true);
        if (next) {
            nextBtn.SetActive(true);
            // With a next button shown, the back button shifts left to -125 to sit beside it;
            // otherwise it returns to centre at 0.
            backBtn.setLocalPositionX(-125f);
        } else {
            nextBtn.SetActive(false);
            backBtn.setLocalPositionX(0f);
        }
	}

    public void CourseClearUI( bool next ) {

        Analytics.Instance.StageLogEvent( stageName, "CLEAR" );

		background.SetActive(true);
		clearUI.SetActive(true);
        clearBtns.SetActive(false);
		courseClearUI.SetActive(true);
        // Invoke finds the method by its name string, so renaming ShowClearBtns stops the buttons
        // from reappearing after the 2.5 s delay.
        Invoke("ShowClearBtns", 2.5f);
        if (next) {
            nextBtn.SetActive(true);
            backBtn.setLocalPositionX( -125f );
        } else {
            nextBtn.SetActive(false);
            backBtn.setLocalPositionX( 0f );
        }
    }

    public void ShowClearBtns() {
        clearBtns.SetActive(true);
    }

    public void ClearBonusUI(bool next)
    {
		hintBtn.isEnabled = false;
        stageBtns.SetActive(false);
        // Unlike StageClearUI, this turns the coin frame on and leaves clearUI off until
        // HideClearBonusUI swaps it in.
        bonusUI.SetActive(true);
		background.SetActive(true);
		HomeManager.Instance.homeUI.SetActiveCoinFrame(true);
        if (next) {
            nextBtn.SetActive(true);
            backBtn.setLocalPositionX(-125f); 
        } else {
            nextBtn.SetActive(false);
            backBtn.setLocalPositionX(0f); 
        }
	}

	public void HideClearBonusUI()
	{
		bonusUI.SetActive(false);
		clearUI.SetActive(true);
	}

	public void SetStageName( int course, int lv, int stage )
	{
		// Only lv 0, 1 and 2 set a name; any other value keeps the previous stageName, which is
		// still shown and logged as START.
		switch( lv )
		{
		case 0: stageName = string.Format( AppValue.Instance.PAZZLE_EASY_STAGENAME , course , stage ); break;
		case 1: stageName = string.Format( AppValue.Instance.PAZZLE_NORMAL_STAGENAME , course , stage ); break;
		case 2: stageName = string.Format( AppValue.Instance.PAZZLE_HARD_STAGENAME , course , stage ); break;
		}
		stageLB.text = stageName;

		Analytics.Instance.StageLogEvent( stageName, "START" );
	}

	public void ChangeStageName()
	{
		stageNameFlag = !stageNameFlag;
		// Only the switch back to false rewrites the label, restoring stageName.
		if( stageNameFlag )
		{

		}
		else
		{
			stageLB.text = stageName;	
		}
	}

    public void SetClearCoin(int coin) {

        Analytics.Instance.StageLogEvent( stageName, "CLEAR" );

        // A coin value of 30 shows as +30.
        clearCoinLB.text = string.Format( "+{0}" , coin );
    }

    public void SetActiveClearCoin(bool value) { clearCoin.SetActive( value ); }
    public void SetActiveClearParticle(bool value) { clearParticle.SetActive( value ); }

    public void SetActiveHintBtn(bool value) { hintBtn.gameObject.SetActive( value ); }
	public void SetEnabledHintBtn(bool value) { hintBtn.isEnabled = value; }
}
