/*
 * Sends each gameplay, screen and ad event to two analytics back ends, FabricAnalyticsUtils and
 * UnityAnalyticsUtils, with the same arguments for both. Level-fail and ad events first gather
 * extra context here: the failed level's name comes from LevelConfig, and ad and share events
 * attach the device's system language. Social shares are reported to the Fabric side only.
 */
using UnityEngine;

public static class AnalyticsUtils {

  public static void LevelStart(string levelName) {
    FabricAnalyticsUtils.LevelStart(levelName);
    UnityAnalyticsUtils.LevelStart(levelName);
  }

  public static void LevelComplete(string levelName, int collectors, int time, int lives, int achievements) {
    FabricAnalyticsUtils.LevelComplete(levelName, collectors, time, lives, achievements);
    UnityAnalyticsUtils.LevelComplete(levelName, collectors, time, lives, achievements);
  }

  /// <summary>
  /// The caller supplies only a coordinate. The level name is looked up here, and only the Fabric
  /// call receives the coordinate.
  /// </summary>
  public static void LevelFail(string coord) {
    string levelName = LevelConfig.GetNiceDescriptiveLevelName();
    FabricAnalyticsUtils.LevelFail(levelName, coord);
    UnityAnalyticsUtils.LevelFail(levelName);
  }

  public static void AverageFPS(string levelName, float fps, bool safeFpsMode) {
    FabricAnalyticsUtils.AverageFPS(levelName, fps, safeFpsMode);
    UnityAnalyticsUtils.AverageFPS(levelName, fps, safeFpsMode);
  }

  public static void Screen(string title) {
    FabricAnalyticsUtils.Screen(title);
    UnityAnalyticsUtils.Screen(title);
  }

  public static void AddStarted() {
    // Application.systemLanguage is an enum, so ToString yields its member name, for example
    // "English".
    string lang = Application.systemLanguage.ToString();
    FabricAnalyticsUtils.AddStarted(lang);
    UnityAnalyticsUtils.AddStarted(lang);
  }

  public static void AddFinished() {
    string lang = Application.systemLanguage.ToString();
    FabricAnalyticsUtils.AddFinished(lang);
    UnityAnalyticsUtils.AddFinished(lang);
  }

  public static void AddSuggest() {
    string lang = Application.systemLanguage.ToString();
    FabricAnalyticsUtils.AddSuggest(lang);
    UnityAnalyticsUtils.AddSuggest(lang);
  }

  public static void SocialShare() {
    string lang = Application.systemLanguage.ToString();
    FabricAnalyticsUtils.SocialShare(lang);
  }
}
