// Plain stand-ins' shared host part: resets what the outside-code and service stand-ins hold.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Fabric.Answers;
using GooglePlayGames;

internal static class StandIns
{
	// Called by Host.Reset(): every record cleared, every host setting back to its default
	internal static void Reset()
	{
		Social.Active = new Social.None();
		PlayGamesPlatform.signedIn = PlayGamesPlatform.SignInFails = false;
		PlayGamesPlatform.SignIns = PlayGamesPlatform.LeaderboardShows = 0;
		PlayGamesPlatform.Scores.Clear();
		PlayGamesPlatform.Achievements.Clear();
		Advertisement.Ready = true;
		Advertisement.Result = ShowResult.Finished;
		Advertisement.Shown.Clear();
		UnityEngine.Analytics.Analytics.Events.Clear();
		Answers.Events.Clear();
		iCloudKeyValueStore.DeleteAll();
	}

	// "name {key=value, ...}" for the logs
	internal static string Format(string name, IDictionary<string, object> d)
	{
		return d == null ? name : name + " {" + string.Join(", ", d.Select(p => p.Key + "=" + p.Value)) + "}";
	}
}
