/*
 * Wraps Google Play Games sign-in, leaderboard score posting, the leaderboard and achievement
 * screens, and achievement unlocking in static calls through Unity's Social API. Initialize must
 * run first, since it activates the Play Games platform as the Social backend. Most calls check
 * Social.localUser.authenticated. The UI openers and LogIn_and_PostHighScore sign in on demand,
 * while Post_HighScore and UnlockAchievement do nothing when signed out.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public static class GameCenter {
	
	public static void Initialize(){
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder ().Build();
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = false;
		PlayGamesPlatform.Activate();
	}

	public static void LogIn( System.Action<bool> successCallback = null )
	{
		// The callback receives the authentication result; a null successCallback is allowed and
		// skipped.
		Social.localUser.Authenticate( (bool success) => {
			if( successCallback != null ){
				successCallback(success);
			}
		});
	}

	public static void LogOut()
	{
		PlayGamesPlatform.Instance.SignOut();
	}

	public static void Post_HighScore( int score )
	{
		if( Social.localUser.authenticated )
		{
			ReportScore( score );
		}
	}

	public static void LogIn_and_PostHighScore( int score, System.Action successCallback )
	{
		if( Social.localUser.authenticated )
		{
			ReportScore( score, successCallback );
		}else{
			// On this path the callback runs right after sign-in, before the score is sent, and
			// the leaderboard opens only once the report succeeds; when already signed in, the
			// callback waits for the report instead.
			LogIn( (bool success) => {
				if( success ){
					if( successCallback != null ){
						successCallback();
					}
					ReportScore( score, Open_Leaderboard );
				}
			});
		}
	}

	static void ReportScore( int score, System.Action successCallback = null )
	{
		// Posts to the single leaderboard set in AppConfig; a failed report is dropped, with no
		// retry and no callback.
		Social.ReportScore( score, AppConfig._GameCenter_LeaderboardID,(bool success) => {
				if( success && successCallback != null ){
						successCallback();
				}
			});
	}

	public static void Open_Leaderboard()
	{
		if( Social.localUser.authenticated )
		{
			Social.ShowLeaderboardUI();
		}else{
			LogIn( (bool success) => { 
				if( success ){
					Social.ShowLeaderboardUI();
				}
			});
		}
	}

	public static void Open_Achievement()
	{
		if( Social.localUser.authenticated ){
			Social.ShowAchievementsUI();
		}else{
			LogIn( (bool success) => {
				if( success ){
					Social.ShowAchievementsUI();
				}
			});
		}
	}

	public static void UnlockAchievement( string id, System.Action successCallback = null )
	{
		if( Social.localUser.authenticated )
		{
			// A progress of 100 marks the achievement as fully unlocked.
			Social.ReportProgress(id, 100.0f,(bool success) => {
				if( success && successCallback != null ){
					successCallback();
				}
			});

		}
	}
}
