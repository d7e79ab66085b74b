// The start: builds one level in code, runs the intro, taps once and runs on until the player
// stands on a planet again, printing what the game's scripts do.
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Host.Reset();
		Debug.logging = false;
		Player player = LevelScene.Build(Sound.SoundEnvironment.LEVEL);
		Sound sound = GameObject.FindWithTag(Tag.SOUND).GetComponent<Sound>();
		string shown = null;
		bool tapped = false, jumped = false, music = false;
		for (int frame = 0; frame < 60 * 30; frame++)
		{
			if (!tapped && player.GetStatus() == PStatus.PLANET && Time.time > 7)
			{
				System.Console.WriteLine(Time.time.ToString("0.00") + "s tap");
				Input.SetTouches(new Touch(new Vector2(540, 960), TouchPhase.Began));
				tapped = true;
			}
			Host.RunFrames(1);
			Transform planet = player.GetPlanetT();
			string now = player.GetStatus() + (planet == null ? "" : " on " + planet.name);
			if (now != shown)
			{
				System.Console.WriteLine(Time.time.ToString("0.00") + "s " + now);
				shown = now;
			}
			if (!music && (sound.spaceAudio.isPlaying || sound.spaceAudio2.isPlaying))
			{
				music = true;
				System.Console.WriteLine(Time.time.ToString("0.00") + "s music: " + (sound.spaceAudio.isPlaying ? "spaceAudio" : "spaceAudio2"));
			}
			jumped |= player.GetStatus() == PStatus.JUMP;
			if (jumped && player.GetStatus() == PStatus.PLANET)
				break;
		}
		foreach (string error in Host.Errors)
			System.Console.WriteLine("error: " + error);
	}
}
