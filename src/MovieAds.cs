/*
 * Plays rewarded video ads from Unity Ads or AdfurikunMovieRewardUtility. IsReadyMovie polls both
 * and records which one is ready. ShowMovie reads those flags, so it must come after IsReadyMovie;
 * it prefers the Adfurikun video and stores the finish and fail callbacks in the static events.
 * Unity results arrive in the Show result callback, and Adfurikun ones arrive in
 * MovieRewardCallback, which Start registers only when the system language is Japanese.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;
using System.Collections;

//広告全般を扱うスクリプト
// ・Unityアドとの通信
public class MovieAds : MonoBehaviour {
	public static MovieAds Instance { get; private set;}

	public bool testMode = true;

	public string IOS_GAME_ID = "[0000000]";
	public string ANDROID_GAME_ID = "[0000000]";

	private bool adfuriMovie = false;
	private bool unityMovie = false;

	void Awake() {
		Instance = this;
		Advertisement.Initialize(ANDROID_GAME_ID, testMode);
	}

	void Start() {
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			Debug.Log ("MovieRewardCallback setMovieRewardSrcObj");
			AdfurikunMovieRewardUtility.instance.setMovieRewardSrcObject (gameObject);
		}
	}



	public bool IsReadyMovie(string spotID)
	{
		unityMovie = Advertisement.IsReady (spotID);
		adfuriMovie = AdfurikunMovieRewardUtility.instance.isPreparedMovieReward ();
		return adfuriMovie || unityMovie;
	}

	/// <summary>
	/// The movie quest is counted before any check, and if neither flag is set nothing plays and no
	/// callback runs.
	/// </summary>
	public void ShowMovie(string spotID, Action finish, Action fail)
	{
		Quest.Instance.OnMovieQuest ();

		Finished = finish;
		Failed = fail;

		if (adfuriMovie) {
			Debug.Log ("MovieRewardCallback ShowMovie Adfuri");
			adfuriMovie = false;
			AdfurikunMovieRewardUtility.instance.playMovieReward ();
			return;
		}

		// unity
		if (unityMovie) {
			Debug.Log ("MovieRewardCallback ShowMovie Unity");
			unityMovie = false;
			Advertisement.Show (spotID, new ShowOptions {
				resultCallback = result => {
					// Only a full view calls Finished, and a skip counts as failure; both events
					// are then cleared for the next ad.
					switch (result) {
					case ShowResult.Finished:
						if (Finished != null)
							Finished ();
						break;
					case ShowResult.Skipped:
					case ShowResult.Failed:
						if (Failed != null)
							Failed ();
						break;
					}
					Finished = null;
					Failed = null;
				}
			});
			return;
		}

	}

	public static event Action Finished = delegate {};
	public static event Action Failed = delegate {}; 

	static Action<ShowResult> da;



	/// <summary>
	/// The status arrives in vars[0]; only completion and error run a callback, after which both
	/// events are cleared.
	/// </summary>
	public void MovieRewardCallback(ArrayList vars)
	{
		int reason = (int)vars[0];
		string madokaid = (string)vars[1];
		string zoneid = (string)vars[2];

		switch ((AdfurikunMovieRewardUtility.ADF_MovieStatus)reason)
		{
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.AD_PREPARED  :
			Debug.Log ("MovieRewardCallback 準備完了");
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.AD_STARTED   :
			Debug.Log ("MovieRewardCallback 再生開始");
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.AD_COMPLETED :
			Debug.Log ("MovieRewardCallback 再生完了");
			if(Finished != null)
			{
				Finished.Invoke();
				Finished = null;
				Failed = null;
			}
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.AD_ERROR     :
			Debug.Log ("MovieRewardCallback 再生失敗");
			if(Failed != null)
			{
				Failed.Invoke();
				Finished = null;
				Failed = null;
			}
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.AD_CLOSE     :
			Debug.Log ("MovieRewardCallback 動画を閉じた");
			break;
		}
	}


}
