using System;
using UnityEngine;

// Progress, deaths and credits, kept in PlayerPrefs.
public static class GameData
{
	public const int LEVELS = 10; // per world, two worlds
	public const int CREDITS_INCREMENT = 5;
	public const int CREDITS_WAIT = 900; // seconds until a refill
	public const string CREDITS = "credits";
	public const string CREDITS_TIME = "creditsTime"; // refill due, in DateTime ticks
	public const string DEATHS = "deaths";

	public static string GetStarsKey(int world, int level)
	{
		return "stars" + world + "_" + level;
	}

	public static int GetWorldStars(int world)
	{
		int stars = 0;
		for (int level = 1; level <= LEVELS; level++)
		{
			stars += PlayerPrefs.GetInt(GetStarsKey(world, level));
		}
		return stars;
	}

	public static int GetTotalStars()
	{
		return GetWorldStars(1) + GetWorldStars(2);
	}

	static int GetCompletedLevels(int world)
	{
		int completed = 0;
		for (int level = 1; level <= LEVELS; level++)
		{
			if (PlayerPrefs.GetInt(GetStarsKey(world, level)) > 0)
				completed++;
		}
		return completed;
	}

	public static int GetCompletedLevels()
	{
		return GetCompletedLevels(1) + GetCompletedLevels(2);
	}

	public static bool World2Unlocked()
	{
		return GetCompletedLevels(1) == LEVELS;
	}

	public static int GetDeaths()
	{
		return PlayerPrefs.GetInt(DEATHS);
	}

	public static int GetCredits()
	{
		return PlayerPrefs.GetInt(CREDITS);
	}

	// Running out starts the wait for the next refill.
	public static void SetCredits(int credits)
	{
		PlayerPrefs.SetInt(CREDITS, credits);
		if (credits <= 0)
			PlayerPrefs.SetString(CREDITS_TIME, DateTime.Now.AddSeconds(CREDITS_WAIT).Ticks.ToString());
	}

	// Whole seconds until the refill; negative once due or when none is stored.
	public static int GetTimeUntilCredits()
	{
		if (!PlayerPrefs.HasKey(CREDITS_TIME))
			return -1;
		DateTime due = new DateTime(long.Parse(PlayerPrefs.GetString(CREDITS_TIME)));
		return (int)Math.Floor((due - DateTime.Now).TotalSeconds);
	}

	public static int GetConfCreditsIncrement()
	{
		return CREDITS_INCREMENT;
	}

	// First run only.
	public static void InitCredits()
	{
		if (!PlayerPrefs.HasKey(CREDITS))
			SetCredits(CREDITS_INCREMENT);
	}

	public static void Clean()
	{
		PlayerPrefs.DeleteAll();
	}
}
