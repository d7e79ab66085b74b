/*
 * Builds Fabric Answers events from gameplay data. Each method packs its values into a
 * string-keyed attribute dictionary and logs it through Answers.LogCustom, and level start and end
 * are also sent as the built-in level events. Several events are logged twice: once under a fixed
 * name and once under a name prefixed with the level, so they can be grouped either way. A static
 * flag makes the first Screen call after the class loads also emit a one-off Progress snapshot,
 * built from GameData totals, difficulty and language.
 */
using UnityEngine;
using System.Collections.Generic;
using Fabric.Answers;

public static class FabricAnalyticsUtils {
  /// <summary>
  /// Set after the first Screen call so Progress is logged only once; nothing in this class clears
  /// it.
  /// </summary>
  private static bool sentProgress = false;

  public static void LevelStart(string levelName) {
    // The second event embeds the level name in the event name itself, for example "Start:Level3".
    Answers.LogLevelStart(levelName, null);
    Answers.LogCustom("Start:" + levelName, null);
  }

  public static void LevelComplete(string levelName, int collectors, int time, int lives,
                                   int achievements) {
    var attributes = new Dictionary<string, object>();
    attributes.Add("achievements", achievements);
    attributes.Add("collectors", collectors);
    attributes.Add("time", time);
    attributes.Add("lives", lives);
    // Average FPS is read from VisualUtils at completion time rather than passed in by the caller.
    attributes.Add("fps", VisualUtils.GetAverageFps());

    // The achievements count goes in as the score argument of LogLevelEnd, and success is always
    // true here because failures are reported through LevelFail.
    Answers.LogLevelEnd(levelName, achievements, true, attributes);
    Answers.LogCustom("Complete:" + levelName, attributes);
  }

  public static void LevelFail(string levelName, string coord) {
    var attributes = new Dictionary<string, object>();
    attributes.Add("Level name", levelName);
    attributes.Add("Coord", coord);

    Answers.LogCustom("Level Fail", attributes);
    Answers.LogCustom("Fail:" + levelName, attributes);
  }

  public static void AverageFPS(string levelName, float fps, bool safeFpsMode) {
    var attributes = new Dictionary<string, object>();
    attributes.Add("avg", fps);
    attributes.Add("level", levelName);
    attributes.Add("quality", QualitySettings.GetQualityLevel());

    // The event name splits samples by frame-rate mode: safe mode is logged as FPS_30 and
    // otherwise as FPS_60, with the quality level attached in both cases.
    if (safeFpsMode) {
      Answers.LogCustom("FPS_30", attributes);
    }
    else {
      Answers.LogCustom("FPS_60", attributes);
    }
  }

  public static void Screen(string title) {
    var attributes = new Dictionary<string, object>();
    attributes.Add("title", title);

    Answers.LogCustom("screen", attributes);

    // The flag is checked before it is set, so Progress runs on the first screen view only.
    if (!sentProgress) {
      Progress();
      sentProgress = true;
    }
  }

  public static void AddStarted(string lang) {
    var attributes = new Dictionary<string, object>();
    attributes.Add("lang", lang);

    Answers.LogCustom("Add_started", attributes);
  }

  public static void AddFinished(string lang) {
    var attributes = new Dictionary<string, object>();
    attributes.Add("lang", lang);

    Answers.LogCustom("Add_finished", attributes);
  }

  public static void AddSuggest(string lang) {
    var attributes = new Dictionary<string, object>();
    attributes.Add("lang", lang);

    Answers.LogCustom("Add_suggest", attributes);
  }

  public static void SocialShare(string lang) {
    var attributes = new Dictionary<string, object>();
    attributes.Add("lang", lang);

    Answers.LogCustom("Social_share", attributes);
  }

  public static void AndroidOldVersion() {
    Answers.LogCustom("Old_version", null);
  }

  /// <summary>
  /// Builds a snapshot of overall progress; difficulty is sent as its ToString text rather than as
  /// a number.
  /// </summary>
  public static void Progress() {
    int levels = GameData.GetCompletedLevels();
    int stars = GameData.GetTotalStars();

    string lang = Application.systemLanguage.ToString();

    var attributes = new Dictionary<string, object>();
    attributes.Add("levelsCompleted", levels);
    attributes.Add("crowns", stars);
    attributes.Add("difficulty", LevelConfig.GetDifficulty().ToString());
    attributes.Add("deaths", GameData.GetDeaths());
    attributes.Add("lang", lang);

    Answers.LogCustom("Progress", attributes);
  }

  public static void AddStartedExtraLife() {
    string lang = Application.systemLanguage.ToString();

    var attributes = new Dictionary<string, object>();
    attributes.Add("lang", lang);

    Answers.LogCustom("Add_started_extra_life", attributes);
  }

  public static void AddFinishedExtraLife() {
    string lang = Application.systemLanguage.ToString();

    var attributes = new Dictionary<string, object>();
    attributes.Add("lang", lang);

    Answers.LogCustom("Add_finished_extra_life", attributes);
  }

  public static void AddSuggestExtraLife() {
    string lang = Application.systemLanguage.ToString();

    var attributes = new Dictionary<string, object>();
    attributes.Add("lang", lang);

    Answers.LogCustom("Add_suggest_extra_life", attributes);
  }
}
