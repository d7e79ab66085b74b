/*
 * Drives a built level through simulated keys and touches and checks the camera, the developer
 * keys and the player's swipe controls. Each test builds the scene with LevelScene, feeds input
 * through Input, advances time with Host.RunFrames or RunSeconds, then asserts on the zoom,
 * positions, Config and PlayerHud flags or the loaded scene name. The Keys, Pinch and Swipe
 * helpers set input before each frame they run, so their effects are already visible when they
 * return.
 */
using UnityEngine;
using Xunit;

public class ControlTests : SceneTest
{
	/// <summary>
	/// Keeps the value last passed to PlayerLandedInPlanet, so the developer-key test can see that
	/// the key press reached an object tagged as an enemy, and with what value.
	/// </summary>
	class Enemy : MonoBehaviour
	{
		public float landed;
		void PlayerLandedInPlanet(float v) { landed = v; }
	}

	static float Zoom => Utils.CameraScript.ZoomFactor;

	/// <summary>
	/// The tolerance is 0.05 world units per test; the failure message prints the actual value
	/// first, then the expected one.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.05f, actual + " " + expected);

	/// <summary>
	/// Every key is pressed before the single frame runs, so their combined effect is read after
	/// exactly one frame.
	/// </summary>
	static void Keys(params KeyCode[] keys)
	{
		foreach (KeyCode k in keys)
			Input.PressKey(k);
		Host.RunFrames(1);
	}

	// Spreads two moving fingers apart by px (negative pinches in) over the frames.
	static void Pinch(float px, int frames = 1)
	{
		// Each finger moves px/frames/2 per frame, in opposite directions. For example, Pinch(30,
		// 3) moves each finger 5 px per frame, widening the gap by 10 px per frame and 30 px in
		// total.
		for (int i = 0; i < frames; i++)
		{
			Input.SetTouches(new Touch(new Vector2(400, 0), TouchPhase.Moved, new Vector2(-px / frames / 2, 0)),
				new Touch(new Vector2(600, 0), TouchPhase.Moved, new Vector2(px / frames / 2, 0)));
			Host.RunFrames(1);
		}
	}

	// One finger down, held (Moved) for the seconds, lifted 200 px to the right.
	static void Swipe(float seconds)
	{
		Input.SetTouches(new Touch(new Vector2(100, 100), TouchPhase.Began));
		// Time is counted as 60 frames per second. Swipe(0.1f) gives one Began frame, five Moved
		// frames and one Ended frame; Swipe(1) gives 59 Moved frames.
		for (int i = 1; i < seconds * 60; i++)
		{
			Host.RunFrames(1);
			Input.SetTouches(new Touch(new Vector2(150, 100), TouchPhase.Moved));
		}
		Host.RunFrames(1);
		Input.SetTouches(new Touch(new Vector2(300, 100), TouchPhase.Ended));
		Host.RunFrames(1);
	}

	[Fact]
	public void CameraFollowsThePlayerAndAPinchZoomsWithinRange()
	{
		Player player = LevelScene.Build(Sound.SoundEnvironment.LEVEL);
		Transform cam = GameObject.Find("CameraParent").transform;
		Host.RunSeconds(1);
		Near(player.transform.position, cam.position);
		// The pinch comes before the intro is over, so it leaves the zoom at 1.
		Pinch(30);
		Assert.Equal(1f, Zoom);

		Host.RunSeconds(6);
		Near(Vector3.zero, cam.position);
		Pinch(30);
		// From here on, 30 px of spread adds 0.2. Spread over three frames, the same 30 px adds
		// the same 0.2, so the change follows the total distance, not the frame count.
		Assert.Equal(1.2f, Zoom, 2);
		Pinch(30, 3);
		Assert.Equal(1.4f, Zoom, 2);
		// At that rate, 150 px would add 1.0, yet the zoom stops at 1.5.
		Pinch(150);
		Assert.Equal(1.5f, Zoom, 2);
		// The dpi is raised before pinching in. The 300 px pinch then takes the zoom from 1.5 down
		// only to 1.1.
		Screen.dpi = 440;
		Pinch(-300);
		Assert.Equal(1.1f, Zoom, 2);
	}

	[Fact]
	public void KeysZoomMoveAndFlashTheCamera()
	{
		LevelScene.Build(Sound.SoundEnvironment.LEVEL);
		Transform cam = GameObject.Find("CameraParent").transform;
		SpriteRenderer flash = GameObject.Find("Flash").GetComponent<SpriteRenderer>();
		Host.RunSeconds(6);
		// Z sets the zoom to 2.5. Q and A then each move it by 0.1, up and down.
		Keys(KeyCode.Z);
		Host.RunSeconds(3);
		Assert.Equal(2.5f, Zoom, 2);
		Keys(KeyCode.Q);
		Host.RunSeconds(3);
		Assert.Equal(2.6f, Zoom, 2);
		Keys(KeyCode.A);
		Host.RunSeconds(3);
		Assert.Equal(2.5f, Zoom, 2);

		// Each arrow press moves the camera 5 units in one frame, so up and right together reach
		// (5, 5, 0).
		Keys(KeyCode.UpArrow, KeyCode.RightArrow);
		Near(new Vector3(5, 5, 0), cam.position);
		Keys(KeyCode.DownArrow);
		Near(new Vector3(5, 0, 0), cam.position);
		Keys(KeyCode.LeftArrow);
		Near(Vector3.zero, cam.position);

		Keys(KeyCode.F);
		Assert.True(flash.enabled);
		// The flash turns off again within 0.2 s.
		Host.RunSeconds(0.2f);
		Assert.False(flash.enabled);
	}

	[Fact]
	public void DeveloperKeysToggleModesMoveThePlayerAndClearProgress()
	{
		Player player = LevelScene.Build(Sound.SoundEnvironment.LEVEL);
		Transform gate = new GameObject("Templo_salida").transform;
		gate.position = new Vector3(40, 20, 0);
		Enemy enemy = LevelScene.Add("Enemy", Tag.ENEMY).AddComponent<Enemy>();
		// Credits are stored first so that the clearing key has a key to delete.
		PlayerPrefs.SetInt(GameData.CREDITS, 5);
		Host.RunSeconds(1);
		// No CheckPoint object: C falls back to the exit gate.
		Keys(KeyCode.L, KeyCode.C, KeyCode.Y, KeyCode.E, KeyCode.LeftControl, KeyCode.R, KeyCode.D);
		Assert.True(PlayerHud.laiaMode);
		Near(gate.position, player.transform.position);
		Assert.False(PlayerPrefs.HasKey(GameData.CREDITS));
		Assert.Equal(1f, enemy.landed);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Config.RECORD_MODE && Config.UNLOCK_ALL_LEVELS && Config.DEBUG);

		Transform check = new GameObject("CheckPoint").transform;
		check.position = new Vector3(-30, 0, 0);
		PlayerPrefs.SetInt(GameData.CREDITS, 5);
		// The same L, C, R and D, with Delete and RightControl in place of Y, E and LeftControl,
		// turn every mode flag off and put the time scale back to 1. This time C moves the player
		// to the CheckPoint object.
		Keys(KeyCode.L, KeyCode.C, KeyCode.Delete, KeyCode.RightControl, KeyCode.R, KeyCode.D);
		Assert.False(PlayerHud.laiaMode || Config.RECORD_MODE || Config.UNLOCK_ALL_LEVELS || Config.DEBUG);
		Near(check.position, player.transform.position);
		Assert.False(PlayerPrefs.HasKey(GameData.CREDITS));
		Assert.Equal(1f, Time.timeScale);
		Keys(KeyCode.U);
		Assert.True(Config.UNLOCK_ALL_LEVELS);
	}

	[Fact]
	public void KReloadsTheLevelAndMOpensTheMap()
	{
		// The scenes are registered as builders by name, so LoadLevel runs them.
		Application.scenes["Level1"] = () => LevelScene.Build(Sound.SoundEnvironment.LEVEL);
		Application.scenes["LevelSelectionN"] = () => new GameObject("Map");
		Application.LoadLevel("Level1");
		Host.RunFrames(1);
		Player first = Utils.PlayerScript;
		Keys(KeyCode.K);
		Assert.Equal("Level1", Application.loadedLevelName);
		// K destroys the first player and builds a new one in Level1.
		Assert.True(first == null);
		Assert.NotNull(Utils.PlayerScript);
		Keys(KeyCode.M);
		Assert.Equal("LevelSelectionN", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("Map"));
		Assert.Null(GameObject.Find("Player"));
	}

	[Fact]
	public void AFastSwipeInSpaceShootsAPlasmaRay()
	{
		Player player = LevelScene.Build(Sound.SoundEnvironment.LEVEL);
		Host.RunSeconds(6);
		// A 0.1 s swipe on the planet makes the player jump.
		Swipe(0.1f);
		Assert.Equal(PStatus.JUMP, player.GetStatus());
		Host.RunSeconds(3);
		// Held for a second: the hold carries the player to space, but the swipe is too slow.
		Swipe(1);
		Assert.Equal(PStatus.SPACE, player.GetStatus());
		Assert.Null(GameObject.Find("PlasmaRay(Clone)"));

		Swipe(0.1f);
		Vector3 v = player.GetComponent<Rigidbody>().velocity;
		GameObject ray = GameObject.Find("PlasmaRay(Clone)");
		// The ray appears 2 units ahead of the player along its velocity. One frame later, its
		// velocity is the player's velocity plus 18 along that direction.
		Near(player.transform.position + v.normalized * 2, ray.transform.position);
		Host.RunFrames(1);
		Near(v + v.normalized * 18, ray.GetComponent<Rigidbody>().velocity);
	}
}
