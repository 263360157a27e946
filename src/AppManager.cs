/*
 * Keeps the player's coin and hint balances, the daily login-bonus state and the music and
 * sound-effect switches, loading them from PlayerPrefs in Awake and writing each change straight
 * back. Other screens reach it through the static Instance and subscribe to CoinsUpdated and
 * HintsUpdated to redraw balances. Start pushes the loaded balances and sound settings out once,
 * then either waits for OnStart or goes straight to GameStart. Login bonuses run in two steps:
 * OnCheckLogin unlocks the login button when the saved day has come, and LoginBonus pays out and
 * saves the next day.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AppManager : MonoBehaviour
{
    public static AppManager Instance;

    /// <summary>
    /// Both events start with an empty handler, so Invoke is safe even before any screen has
    /// subscribed.
    /// </summary>
    public static event Action<int> CoinsUpdated = amount => { };

    public static event Action<int> HintsUpdated = amount => { };

    [SerializeField] private bool resetFlag;
    [SerializeField] public bool iPhone10;
    [SerializeField] public bool bgmFlag;
    [SerializeField] public bool seFlag;

    //プレイヤー初期化
    const string PLAYER_LOGIN = "PLAYER_LOGIN";
    const string PLAYER_DAY = "PLAYER_DAY";
    const string PLAYER_COINS = "PLAYER_COINS";
    const string PLAYER_HINTS = "PLAYER_HINTS";
    const string PLAYER_BGM = "PLAYER_BGM";
    const string PLAYER_SE = "PLAYER_SE";

    [SerializeField] private GameObject title;
    [SerializeField] private Tutorial tutorial;

    [SerializeField] string Day;
    public int Login;
    [SerializeField] private int _coin;
    [SerializeField] private int _hint;

    [SerializeField] private ParticleSystem coinParticle;
    [SerializeField] private ParticleSystem hintParticle;

    public int Coins
    {
        get => _coin;
        private set => _coin = value;
    }
    public int Hints
    {
        get => _hint;
        private set => _hint = value;
    }
    /// <summary>
    /// Clears both SaveData and PlayerPrefs, then reloads the "Game" scene so that Awake reads
    /// every value again from its defaults.
    /// </summary>
    public void Reset()
    {
        SaveData.Clear();
        SaveData.Save();
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        SceneManager.LoadScene("Game");
    }


    void Awake()
    {
        Application.targetFrameRate = 30; //フレームレートの設定
        Input.multiTouchEnabled = false;   //マルチタップの設定

        Instance = this;

        // With no saved day, the default is today, so the first OnCheckLogin always finds the
        // bonus due.
        Day = PlayerPrefs.GetString(PLAYER_DAY, DateTime.Today.ToString());
        Login = PlayerPrefs.GetInt(PLAYER_LOGIN, 0);

        // The fallback is the field's current serialized value, so values set in the inspector act
        // as first-run balances.
        Coins = PlayerPrefs.GetInt(PLAYER_COINS, Coins);
        Hints = PlayerPrefs.GetInt(PLAYER_HINTS, Hints);

        bgmFlag = PlayerPrefs.GetInt(PLAYER_BGM, 1) == 1;
        seFlag  = PlayerPrefs.GetInt(PLAYER_SE, 1) == 1;

        iPhone10 = Screen.width == 1125 && Screen.height == 2436;
    }

    void Start()
    {
        CoinsUpdated.Invoke(Coins);
        HintsUpdated.Invoke(Hints);
        ConfirmBGM();
        ConfirmSE();
        // With the title already hidden there is no start step to wait for, so play begins at
        // once.
        if (!title.activeSelf) { GameStart(); }
    }

    public void OnStart()
    {
        Destroy(title);
        title = null;
        // notTap is turned on here and stays on until GameStart runs after loading; GameStart
        // leaves it on only while tutorial.ConfirmPazzleTuto returns true.
        Loading.instance.OnLoading(GameStart);
        Pazzle.Instance.pazzleUI.notTap.SetActive(true);
    }

    public void GameStart()
    {
        if (!tutorial.ConfirmPazzleTuto()) {
            Pazzle.Instance.pazzleUI.notTap.SetActive(false);
        }        
        HomeManager.Instance.StartHeart();
    }

    //********** ゲーム終了の判定用メソッド ***************
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Debug.Log("OnApplicationPause : YES");
            
        }
        else
        {
            Debug.Log("OnApplicationPause : NO");
            OnCheckLogin();
        }
    }
    void OnApplicationQuit()
    {
        Debug.Log("OnApplicationQuit");
    }

    /// <summary>
    /// Day is moved to tomorrow only in memory here; it is saved only when LoginBonus is claimed.
    /// If the app closes first, the old day is read again on the next launch and the button comes
    /// back. Example: saved day is yesterday, today is the 5th, so Day becomes the 6th and the
    /// button is enabled.
    /// </summary>
    public void OnCheckLogin()
    {
        // While the button is already enabled the bonus is still unclaimed, so Day must not be
        // moved further ahead.
        if(HomeManager.Instance.homeUI.ConfirmLoginBtnEnabled()) { return; }
        DateTime d = DateTime.Parse(Day);
        DateTime t = DateTime.Today;
        
        if (d <= t)
        {
            Day = t.AddDays(1).ToString();
            Debug.Log("TODAY LOGIN : " + t);
            Debug.Log("NEXT LOGIN  : " + Day);
            HomeManager.Instance.homeUI.SetEnabledLoginBtn(true);
        }
    }
    public void LoginBonus()
    {
        SingletonMonoBehaviourFast<GameManager>.Instance.common.showLoginDialog();
        HomeManager.Instance.homeUI.SetEnabledLoginBtn(false);
        // Login is read before the increment, so the first claim uses table index 0.
        AddCoin(AppValue.Instance.GetLoginBonusCoin(Login));
        AddHint(AppValue.Instance.GetLoginBonusHint(Login));
        Login++;

        PlayerPrefs.SetString(PLAYER_DAY, Day.ToString());
        PlayerPrefs.SetInt(PLAYER_LOGIN, Login);
    }

    //********** 呼びだし元の実装（コイン管理） ************

    public void SetCoinAction(Action<int> func)
    {
        CoinsUpdated += func;
    }

    public bool ConfirmCoin(int amount)
    {
        return Coins >= amount;
    }

    /// <summary>
    /// Saves the balance but raises no event; callers refresh the display afterwards, as GetHeart
    /// does with UpdateCoinsEffect.
    /// </summary>
    public void AddCoin(int amount)
    {
        if (amount <= 0) { return; }
        Coins += amount;
        Quest.Instance.OnCoinQuest(amount);
        PlayerPrefs.SetInt(PLAYER_COINS, Coins);
    }

    public void RemoveCoin(int amount)
    {
        if (amount <= 0) { return; }

        Coins -= amount;
        PlayerPrefs.SetInt(PLAYER_COINS, Coins);
        CoinsUpdated.Invoke(Coins);
    }

    public void UpdateCoinsDelay(float time)
    {
        // Invoke finds the method by its string name, so renaming UpdateCoinsEffect breaks this
        // delay without a compile error.
        Invoke("UpdateCoinsEffect", time);
    }
    public void UpdateCoins()
    {
        Sound.instance.COIN_SE();
        CoinsUpdated.Invoke(Coins);
    }
    public void UpdateCoinsEffect()
    {
        Sound.instance.COIN_SE();
        coinParticle.Emit(8);
        CoinsUpdated.Invoke(Coins);
    }

    //********** 呼びだし元の実装（ヒント管理） ************
    
    public void SetHintAction(Action<int> func)
    {
        HintsUpdated += func;
    }

    public bool ConfirmHint()
    {
        return Hints > 0;
    }

    public void AddHint(int amount)
    {
        if(amount <= 0) { return; }
        Hints += amount;
        PlayerPrefs.SetInt(PLAYER_HINTS, Hints);
    }

    public void RemoveHint()
    {
        Hints--;
        PlayerPrefs.SetInt(PLAYER_HINTS, Hints);
        HintsUpdated.Invoke(Hints);
    }

    public void UpdateHints()
    {
        Sound.instance.COIN_SE();
        HintsUpdated.Invoke(Hints);
    }
    public void UpdateHintEffect()
    {
        Sound.instance.COIN_SE();
        hintParticle.Emit(8);
        HintsUpdated.Invoke(Hints);
    }

    //********** 呼びだし元の実装（BGM） ********************
    public bool OnBGM()
    {
        // The new state is saved as 1 or 0, matching the default of 1 read in Awake.
        bgmFlag = !bgmFlag;
        if (bgmFlag)
        {
            PlayerPrefs.SetInt(PLAYER_BGM, 1);
        }
        else
        {
            PlayerPrefs.SetInt(PLAYER_BGM, 0);
        }
        ConfirmBGM();
        return bgmFlag;
    }
    void ConfirmBGM()
    {
        Sound.instance.muteBgm(bgmFlag);
    }

    public bool OnSE()
    {
        seFlag = !seFlag;
        if (seFlag)
        {
            PlayerPrefs.SetInt(PLAYER_SE, 1);
        }
        else
        {
            PlayerPrefs.SetInt(PLAYER_SE, 0);
        }
        ConfirmSE();
        return seFlag;
    }
    void ConfirmSE()
    {
        Sound.instance.muteSE(seFlag);
    }
}
