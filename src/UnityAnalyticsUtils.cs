/*
 * Sends Unity Analytics custom events, each made of a fixed event name and a dictionary of
 * parameters. The methods are stateless and send the event at call time.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public static class UnityAnalyticsUtils
{
	/* Events */
	public static void LevelStart(string levelName) 
	{
		Analytics.CustomEvent("level_start", new Dictionary<string, object>() {{"level", levelName}} );
	}
	
	public static void LevelComplete(string levelName, int collectors, int time, int lives, int achievements) 
	{
		// Each of the five values goes out as its own parameter under a fixed key, so changing a
		// key changes the name recorded in analytics.
		Analytics.CustomEvent("level_complete", new Dictionary<string, object>() 
		{
			{"level", levelName},
			{"achievements", achievements},
			{"collectors", collectors},
			{"time", time},
			{"lives", lives},
		} );
	}

	public static void LevelFail(string levelName) 
	{
		Analytics.CustomEvent("level_fail", new Dictionary<string, object>() {{"level", levelName}} );
	}

	public static void AverageFPS(string levelName, float fps, bool safeFpsMode)
	{	
		// The mode is carried in the event name itself, FPS_30 or FPS_60, while the average and
		// level are sent as parameters.
		string tag = safeFpsMode ? "FPS_30" : "FPS_60";
		Analytics.CustomEvent(tag, new Dictionary<string, object>() {{"avg", fps}, {"level", levelName}} );
	}

	public static void Screen(string title) 
	{
		Analytics.CustomEvent("screen", new Dictionary<string, object>() {{"title", title}} );
	}

	/* ADD */
	public static void AddStarted(string lang) 
	{
		// The ad events carry only the language string as a parameter.
		Analytics.CustomEvent("AddStarted", new Dictionary<string, object>() {{"lang", lang}} );
	}

	public static void AddFinished(string lang) 
	{
		Analytics.CustomEvent("AddFinished", new Dictionary<string, object>() {{"lang", lang}} );
	}

	public static void AddSuggest(string lang) 
	{
		Analytics.CustomEvent("AddSuggest", new Dictionary<string, object>() {{"lang", lang}} );
	}
}
