using UnityEngine;

// Global switches and game time.
public static class Config
{
	public static bool DEBUG = false;
	public static bool LOG = false;
	public static bool LOG_DETAIL = false;
	public static bool PLATFORM_DEBUG = false;
	public static bool RECORD_MODE = false;
	public static bool UNLOCK_ALL_LEVELS = false;
	public static bool animacionBotones = false;
	public static bool musicOn = true;
	public static bool fxOn = true;
	// Past this date the build reports itself as an old version.
	public static string SECURITY_EXP_TIME = "2018-01-01";

	public static void TimeNormal()
	{
		Time.timeScale = 1;
	}

	public static void TimePlay()
	{
		Time.timeScale = 1;
	}

	public static void TimePause()
	{
		Time.timeScale = 0;
	}
}
