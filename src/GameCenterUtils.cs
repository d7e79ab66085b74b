/*
 * Activates the Google Play Games platform, keeps its object across scene loads and asks the
 * player to sign in once per run. On a successful sign-in it reports the total stars to a
 * leaderboard chosen by difficulty. The sign-in and report callbacks only log.
 */
using UnityEngine;
using GooglePlayGames;


public class GameCenterUtils : MonoBehaviour 
{
	/// <summary>
	/// Because this flag is static, scene reloads or extra instances do not prompt for sign-in
	/// again.
	/// </summary>
	static bool yaHePreguntadoNoMolestar = false;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		PlayGamesPlatform.Activate();
	}
	// Use this for initialization
	void Start () 
	{
		if(!yaHePreguntadoNoMolestar)
		{
			Social.localUser.Authenticate(AuthenticateSuccess);
			yaHePreguntadoNoMolestar = true;
		}
	}

	public static void ReportScore()
	{
		string hash = "YOUR_LEADERBOARD_ID_NORMAL";
		string hostilHash = "YOUR_LEADERBOARD_ID_HOSTIL";
		
		if (Social.localUser.authenticated) 
		{
			int totalStars = GameData.GetTotalStars();
			
			// NORMAL difficulty uses one leaderboard id, and any other difficulty uses the other.
			string realHash = LevelConfig.GetDifficulty().Equals(Difficulty.NORMAL) ? hash : hostilHash;
			
			Social.ReportScore(totalStars, realHash, ReportSuccess);
		}
	}
	
	public static void ReportAchievement(string id)
	{
		if (Social.localUser.authenticated) 
		{
			// A progress value of 100.0 marks the achievement fully complete.
			Social.ReportProgress(id, 100.0, ReportSuccess);
		}
	}
	
	public static void ShowScores()
	{
		Debug.Log("autenticated?" + Social.localUser.authenticated);
		
		if (Social.localUser.authenticated) 
		{
			Social.ShowLeaderboardUI();
		}
		else
		{
			Debug.Log("Not autenticated, autenticate");
			// While the player is signed out, no leaderboard is shown; a successful sign-in
			// reports the score but does not open the UI.
			Social.localUser.Authenticate(AuthenticateSuccess);
		}
	}
	
	static void AuthenticateSuccess(bool isTrue)
	{
		if(isTrue)
		{
			Debug.Log("Game center autenticate");
			ReportScore();
		}
		else
		{
			Debug.Log("Game center autenticate fail");
		}
	}

	static void ReportSuccess(bool isTrue)
	{
		if(isTrue)
		{
			Debug.Log("Game center score sent");
		}
		else
		{
			Debug.Log("Game center score fail");
		}
	}
}
