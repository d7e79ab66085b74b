/*
 * Checks the level intro. On a normal level the player stays STATIC while the discover sound
 * plays, then settles on Planet1, and the HUD clock counts about one second per second. On an
 * UNCHI level the player stays STATIC until ForceStartPlayer is called.
 */
using UnityEngine;
using Xunit;

public class LevelIntroTests : SceneTest
{
	[Fact]
	public void IntroPutsThePlayerOnTheClosestPlanetAndStartsTheClock()
	{
		Player player = LevelScene.Build(Sound.SoundEnvironment.LEVEL);
		Host.RunSeconds(2.1f);
		Assert.True(Utils.SoundScript.discoverAudio.isPlaying);
		Assert.Equal(PStatus.STATIC, player.GetStatus());

		Host.RunSeconds(4);
		Assert.Equal(PStatus.PLANET, player.GetStatus());
		Assert.Equal("Planet1", player.transform.parent.name);
		float clock = Utils.PlayerHudScript.timeCount;
		Host.RunSeconds(1);
		Assert.InRange(Utils.PlayerHudScript.timeCount - clock, 0.9f, 1.1f);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void OnABossLevelThePlayerWaitsForForceStartPlayer()
	{
		Player player = LevelScene.Build(Sound.SoundEnvironment.UNCHI);
		Host.RunSeconds(8);
		Assert.Equal(PStatus.STATIC, player.GetStatus());

		player.ForceStartPlayer();
		Host.RunSeconds(6);
		Assert.Equal(PStatus.PLANET, player.GetStatus());
	}
}
