// Credits screen texts: [0] timer caption, [1] reward button, [2] "Wait" offset in units.
public static class LocalizedAdsDic
{
	public static string[] GetAdsLocalizedMock(string language)
	{
		if (language == "Spanish")
			return new string[] { "Más créditos en", "Ver vídeo", "2" };
		return new string[] { "More credits in", "Watch video", "0" };
	}
}
