/*
 * Reads the difficulty kept in PlayerPrefs and loads levels by name; every load, reloads included,
 * first calls Utils.DestroyUtils.
 */
using UnityEngine;

// Difficulty and level loading.
public static class LevelConfig
{
	public const string DIFFICULTY = "difficulty";

	public static Difficulty GetDifficulty()
	{
		// A missing key reads 0: NORMAL.
		return (Difficulty)PlayerPrefs.GetInt(DIFFICULTY);
	}

	public static string GetNiceDescriptiveLevelName()
	{
		// The enum prints by name, so the text ends in NORMAL or HOSTIL.
		return Application.loadedLevelName + " " + GetDifficulty();
	}

	public static void LoadLevel(string name)
	{
		Utils.DestroyUtils();
		Application.LoadLevel(name);
	}

	public static void ReloadLevel()
	{
		LoadLevel(Application.loadedLevelName);
	}
}
