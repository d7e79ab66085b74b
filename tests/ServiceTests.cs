/*
 * Checks sound scheduling and the game's service wrappers through the counts and lists the service
 * classes record. It covers Play Games sign-in and posts, events sent to Fabric Answers and Unity
 * Analytics, and iCloud key-value merges with PlayerPrefs. The constructor clears two private
 * static flags by reflection and stores 3 stars for level (1,1) and 2 for (2,4). Every test
 * therefore starts from 5 stars over two levels, the score and crowns count the tests expect.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Analytics;
using Fabric.Answers;
using GooglePlayGames;
using Xunit;

public class ServiceTests : SceneTest
{
	public ServiceTests()
	{
		const BindingFlags S = BindingFlags.NonPublic | BindingFlags.Static;
		// These static flags would carry over from an earlier test, so both are set back to false.
		typeof(GameCenterUtils).GetField("yaHePreguntadoNoMolestar", S).SetValue(null, false);
		typeof(FabricAnalyticsUtils).GetField("sentProgress", S).SetValue(null, false);
		PlayerPrefs.SetInt(GameData.GetStarsKey(1, 1), 3);
		PlayerPrefs.SetInt(GameData.GetStarsKey(2, 4), 2);
	}

	static void Add<T>() => LevelScene.Add(typeof(T).Name, "Untagged", typeof(T));

	[Fact]
	public void TheTrackStartsAfterASecondAndMenusKeepIt()
	{
		Sound s = LevelScene.AddSound();
		s.mapAudio.clip = new AudioClip("map", 60);
		LevelScene.Add("LevelSpecifics", "Untagged", typeof(LevelSpecifics)).GetComponent<LevelSpecifics>().environment = Sound.SoundEnvironment.MAPA;
		// After one second the map track is not yet playing; two frames later it is, at volume
		// 0.8.
		Host.RunSeconds(1);
		Assert.False(s.mapAudio.isPlaying);
		Host.RunFrames(2);
		Assert.True(s.mapAudio.isPlaying);
		Assert.Equal(0.8f, s.mapAudio.volume);
		// Switching to WELLCOME keeps the map track playing; a MUERTE clip halves its volume to
		// 0.4, and FadeOut stops it within 0.4 s.
		s.LevelStart(Sound.SoundEnvironment.WELLCOME);
		Host.RunSeconds(4);
		Assert.True(s.mapAudio.isPlaying);
		Assert.False(s.wellcomeAudio.isPlaying);
		s.Play(Sound.Clips.MUERTE);
		Assert.Equal(0.4f, s.mapAudio.volume);
		s.FadeOut();
		Host.RunSeconds(0.4f);
		Assert.False(s.mapAudio.isPlaying);
	}

	[Fact]
	public void DisabledEffectsLeaveLuzAndANewLevelRestoresThem()
	{
		Sound s = LevelScene.AddSound();
		s.TemporallyDisableEffects();
		// With effects disabled the jump is silent, but LUZ and the named clip credit still play;
		// the unknown name none logs no error, which is checked at the end.
		s.Play(Sound.Clips.JUMP); s.Play(Sound.Clips.LUZ); s.Play("credit"); s.Play("none");
		Assert.False(s.jumpAudio.isPlaying);
		Assert.True(s.luzAudio.isPlaying && s.credit.isPlaying);
		// A new level start restores effects, and after 1.1 s one of the two fuego sources is
		// playing.
		s.LevelStart(Sound.SoundEnvironment.LEVEL2);
		s.Play(Sound.Clips.JUMP);
		Assert.True(s.jumpAudio.isPlaying);
		Host.RunSeconds(1.1f);
		Assert.True(s.fuegoAudio.isPlaying || s.fuegoAudio2.isPlaying);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SignsInOncePostsStarsAndAchievements()
	{
		Add<GameCenterUtils>();
		Host.RunFrames(1);
		// A second GameCenterUtils adds no second sign-in, and the 5 stars are posted to the
		// normal leaderboard.
		Add<GameCenterUtils>();
		Host.RunFrames(1);
		Assert.Equal(1, PlayGamesPlatform.SignIns);
		Assert.Equal(5, PlayGamesPlatform.Scores["YOUR_LEADERBOARD_ID_NORMAL"]);
		GameCenterUtils.ReportAchievement("a");
		GameCenterUtils.ShowScores();
		Assert.Equal(100, PlayGamesPlatform.Achievements["a"]);
		Assert.Equal(1, PlayGamesPlatform.LeaderboardShows);
	}

	[Fact]
	public void AFailedSignInPostsNothingAndShowScoresSignsIn()
	{
		// HOSTIL difficulty selects the hostil leaderboard. After the failed sign-in nothing is
		// posted; ShowScores then signs in again and posts 5, but does not show the board.
		PlayerPrefs.SetInt(LevelConfig.DIFFICULTY, (int)Difficulty.HOSTIL);
		PlayGamesPlatform.SignInFails = true;
		Add<GameCenterUtils>();
		Host.RunFrames(1);
		GameCenterUtils.ReportAchievement("a");
		Assert.Empty(PlayGamesPlatform.Scores);
		Assert.Empty(PlayGamesPlatform.Achievements);
		PlayGamesPlatform.SignInFails = false;
		GameCenterUtils.ShowScores();
		Assert.Equal(2, PlayGamesPlatform.SignIns);
		Assert.Equal(0, PlayGamesPlatform.LeaderboardShows);
		Assert.Equal(5, PlayGamesPlatform.Scores["YOUR_LEADERBOARD_ID_HOSTIL"]);
	}

	[Fact]
	public void EventsReachBothServicesAndProgressGoesOnce()
	{
		Application.systemLanguage = SystemLanguage.Spanish;
		Host.RunSeconds(8); // the menu, then the level
		Application.LoadLevel("L2");
		Host.RunSeconds(2);
		AnalyticsUtils.Screen("Menu");
		AnalyticsUtils.Screen("Map");
		// Progress follows only the first screen event. Answers gets both the level-name event and
		// Complete:L1, and the fail event uses the loaded level L2 and the difficulty.
		AnalyticsUtils.LevelComplete("L1", 2, 30, 3, 1);
		AnalyticsUtils.LevelFail("4,5");
		AnalyticsUtils.AddStarted();
		Assert.Equal(new[] { "screen", "Progress", "screen", "L1", "Complete:L1", "Level Fail", "Fail:L2 NORMAL", "Add_started" }, Answers.Events.Select(e => e.Name));
		var p = Answers.Events[1].Attributes;
		// Two levels have stars, and 3 + 2 = 5 crowns.
		Assert.Equal((2, 5, "NORMAL", "Spanish"), ((int)p["levelsCompleted"], (int)p["crowns"], p["difficulty"], p["lang"]));
		Assert.Equal((1.0, true, 30), (Answers.Events[3].Score, Answers.Events[3].Success, Answers.Events[3].Attributes["time"]));
		Assert.Equal(60, (float)Answers.Events[3].Attributes["fps"], 0);
		Assert.Equal("4,5", Answers.Events[5].Attributes["Coord"]);
		Assert.Equal(new[] { "screen", "screen", "level_complete", "level_fail", "AddStarted" }, Analytics.Events.Select(e => e.Name));
		Assert.Equal(2, Analytics.Events[2].Data["collectors"]);
		Assert.Equal("Spanish", Analytics.Events[4].Data["lang"]);
	}

	[Fact]
	public void CloudProgressMergesBothWaysAndDeletes()
	{
		string a = GameData.GetStarsKey(1, 1), b = GameData.GetStarsKey(2, 3);
		iCloudKeyValueStore.SetInt(a, 1);
		iCloudKeyValueStore.SetInt(b, 2);
		// no ICloudUtils object: skipped
		Utils.ICloudSync();
		Utils.DeleteICloudProgress();
		Assert.Equal(0, PlayerPrefs.GetInt(b));
		// Nothing changed: b is still 0 locally and both cloud keys remain.
		Assert.Equal(2, iCloudKeyValueStore.Values.Count);
		LevelScene.Add("ICloudUtils", "Untagged", typeof(iCloudUtils));
		Utils.ICloudSync();
		// Merging copies the cloud's b = 2 into PlayerPrefs and the local a = 3 over the cloud's
		// 1; deleting then clears only the cloud.
		Assert.Equal(2, PlayerPrefs.GetInt(b));
		Assert.Equal(3, iCloudKeyValueStore.GetInt(a));
		Utils.DeleteICloudProgress();
		Assert.Empty(iCloudKeyValueStore.Values);
		Assert.Equal(3, PlayerPrefs.GetInt(a));
	}
}
