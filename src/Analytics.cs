/*
 * Sets itself as a static singleton in Awake, then checks Firebase dependencies. If they are not
 * available, it asks Firebase to fix them asynchronously and checks again when that finishes.
 * Analytics collection is turned on, and the user property and user id are set, only once the
 * dependencies report Available. The public methods pass screen names and events straight to
 * FirebaseAnalytics under fixed parameter keys. Callers reach them through Instance, which is set
 * when Awake runs.
 */
using Firebase;
using Firebase.Analytics;
using UnityEngine;

public class Analytics : MonoBehaviour {

	public static Analytics Instance{get;private set;}

	Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;
	[SerializeField]
	bool testMode;

	// Use this for initialization
	void Awake () {
		Instance = this;
		dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
		if (dependencyStatus != Firebase.DependencyStatus.Available)
		{
			Firebase.FirebaseApp.FixDependenciesAsync().ContinueWith(task => {
				// The status is read again after the fix attempt, so Firebase is initialized only
				// if the fix worked; otherwise only an error is logged.
				dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
				if (dependencyStatus == Firebase.DependencyStatus.Available)
				{
					InitializeFirebase();
				}
				else
				{
					Debug.LogError(
						"Could not resolve all Firebase dependencies: " + dependencyStatus);
				}
			});
		}
		else
		{
			InitializeFirebase();
		}

	}


	void InitializeFirebase()
	{
		Debug.Log("Firebase dependencies: " + dependencyStatus);

		FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);

		FirebaseAnalytics.SetUserProperty(FirebaseAnalytics.UserPropertySignUpMethod, "Google");


		FirebaseAnalytics.SetUserId("AliceTierUser000");

	}

	public void Screen(string screenName,string screenClass){
	
		FirebaseAnalytics.SetCurrentScreen(screenName, screenClass);
	}

	public void LogEvent(string name,string type){
	
		FirebaseAnalytics.LogEvent(name,new Parameter(
			FirebaseAnalytics.ParameterContentType,type
		));
	}

	/// <summary>
	/// Unlike the two-argument overload, this sends an array with two parameters: the content type
	/// and the value.
	/// </summary>
	public void LogEvent(string name,string type,string value){
	
		FirebaseAnalytics.LogEvent(name,new Parameter[]{
			new Parameter(FirebaseAnalytics.ParameterContentType,type),
			new Parameter(FirebaseAnalytics.ParameterValue,value),
		});
	}

	/// <summary>
	/// The course number is sent as text under the level key. For example, course 3 logs "COURSE
	/// CLEAR" with level "3".
	/// </summary>
	public void CourseLogEvent(int course){

		FirebaseAnalytics.LogEvent("COURSE CLEAR",new Parameter(
			FirebaseAnalytics.ParameterLevel,course.ToString()
		));

	}

	public void StageLogEvent(string stage,string value){
		
		FirebaseAnalytics.LogEvent("STAGE",new Parameter[]{
			new Parameter(FirebaseAnalytics.ParameterLevel,stage),
			new Parameter(FirebaseAnalytics.ParameterValue,value),
		});
	
	}
}
