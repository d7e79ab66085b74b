/*
 * Drives the built level frame by frame through Host and checks the player's status, velocity and
 * pull force, and the messages that planets receive. Start and Launch set up each test: Start
 * builds the level, sets Planet1's isMasive and runs six seconds. Launch then adds a jump and
 * Transfer before placing the player by hand. Tap feeds one centred touch and advances exactly one
 * frame, so the assertions after it see that frame's result. Heard is attached to planet or
 * atmosphere objects to count PlayerLandedInPlanet and PlayerInAtm calls.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// Jumps, gravity and speed, landing, atmospheres.
public class PlayerMovementTests : SceneTest
{
	public class Heard : MonoBehaviour
	{
		/// <summary>
		/// Each new component starts both counters at zero, so a test can assert an exact count of
		/// one.
		/// </summary>
		public int landed, inAtm;
		public float spin;
		/// <summary>
		/// Only the latest spin argument is kept, and it is read after the first landing.
		/// </summary>
		void PlayerLandedInPlanet(float spin) { landed++; this.spin = spin; }
		void PlayerInAtm() { inAtm++; }
	}

	// The level after its intro: the player PLANET on Planet1.
	static Player Start(bool masive = false)
	{
		Player p = LevelScene.Build(Sound.SoundEnvironment.LEVEL);
		GameObject.Find("Planet1").GetComponent<Planet>().isMasive = masive;
		Host.RunSeconds(6);
		return p;
	}

	// Sent off its planet as a SpringBooster does, to a place at a speed.
	static Player Launch(float x, float y, Vector3 v)
	{
		Player p = Start();
		p.JumpFree(1);
		p.Transfer();
		// Position and velocity are assigned after JumpFree and Transfer, so whatever motion the
		// jump gave is replaced by the values passed in.
		p.transform.position = new Vector3(x, y, 0);
		Body(p).velocity = v;
		return p;
	}

	static void Tap(TouchPhase phase = TouchPhase.Began)
	{
		Input.SetTouches(new Touch(new Vector2(540, 960), phase));
		Host.RunFrames(1);
	}

	static Rigidbody Body(Player p) { return p.GetComponent<Rigidbody>(); }
	static Vector3 Pull(Player p) { return p.GetComponent<ConstantForce>().force; }
	/// <summary>
	/// Outward speed measured from the world origin, found by projecting the velocity on the unit
	/// position vector. A positive value means moving away, and it reads as speed off Planet1
	/// because PlanetPullAndSpeedCap finds the pull pointing at the origin.
	/// </summary>
	static float Out(Player p) { return Vector3.Dot(Body(p).velocity, p.transform.position.normalized); }
	static T On<T>(string name) where T : Component, new() { return GameObject.Find(name).AddComponent<T>(); }

	// Tap to jump, hold, double jump or fly
	[Fact]
	public void TapJumpsThenFlies()
	{
		Player p = Start();
		LevelScene.Add("EventSystem", "Untagged", typeof(EventSystem));
		// While a UI object is selected, the tap is ignored and the player stays on the planet;
		// clearing the selection lets the next tap jump.
		EventSystem.current.currentSelectedGameObject = new GameObject("Button");
		Tap();
		Assert.Equal(PStatus.PLANET, p.GetStatus());

		EventSystem.current.currentSelectedGameObject = null;
		Tap();
		Assert.Equal(PStatus.JUMP, p.GetStatus());
		Assert.True(Utils.SoundScript.jumpAudio.isPlaying);
		Host.RunFrames(1);
		// The first frame of the jump gives 15 to 18 outward, and a second tap during the jump
		// switches to ATMOSPHERE with a stronger outward speed.
		Assert.InRange(Out(p), 15, 18);

		Tap();
		Assert.Equal(PStatus.ATMOSPHERE, p.GetStatus());
		Host.RunFrames(1);
		Assert.InRange(Out(p), 40, 47);
	}

	[Fact]
	public void HoldFliesOut()
	{
		Player p = Start();
		Tap();
		// Twenty frames of held touch after the first tap leave the player in SPACE, 16 to 30
		// units from the origin, and a fresh tap there changes nothing.
		for (int i = 0; i < 20; i++)
			Tap(TouchPhase.Stationary);
		Assert.Equal(PStatus.SPACE, p.GetStatus());
		Assert.InRange(p.transform.position.magnitude, 16, 30);

		Tap();
		Assert.Equal(PStatus.SPACE, p.GetStatus());
	}

	[Fact]
	public void MassiveDoubleJump()
	{
		Player p = Start(true);
		// Taps until the player reaches JUMP, giving up after nine; the next tap is the double
		// jump at speed 18, and a third tap adds no further jump.
		for (int i = 0; i < 9 && p.GetStatus() != PStatus.JUMP; i++)
			Tap();
		Tap();
		Assert.Equal(PStatus.DOUBLE_JUMP, p.GetStatus());
		Assert.Equal(18, Body(p).velocity.magnitude, 3);
		Assert.True(Out(p) > 0);

		Tap();
		Assert.Equal(PStatus.DOUBLE_JUMP, p.GetStatus());
	}

	// Gravity and movement
	[Fact]
	public void SpacePull()
	{
		Player p = Launch(0, -40, Vector3.zero);
		p.Pause(true);
		Vector3 pull = Vector3.zero;
		System.Action<float> expect = k =>
		{
			Host.RunFrames(2);
			Vector3 path = -p.transform.position;
			// The expected pull is the direction to the origin times 0.02 × 38000 = 760, divided
			// by the square of 0.42 times the distance. At (0,-40): 40 × 0.42 = 16.8, squared is
			// 282.24, and 760 / 282.24 ≈ 2.69 upward, so expect(4) wants about 10.77.
			pull = path.normalized * 0.02f * 38000 / Mathf.Pow(path.magnitude * 0.42f, 2);
			Assert.Equal(pull * k, Pull(p));
		};
		expect(4);

		// Without Planet2, the pull at (20,25) is the formula value once rather than four times;
		// three seconds later it is four times the last computed pull again, with no errors
		// logged.
		Object.Destroy(GameObject.Find("Planet2"));
		p.transform.position = new Vector3(20, 25, 0);
		expect(1);
		Host.RunSeconds(3);
		Assert.Equal(pull * 4, Pull(p));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PlanetPullAndSpeedCap()
	{
		Player p = Start();
		Assert.Equal(PStatus.PLANET, p.GetStatus());
		// On the planet the pull has magnitude 70 and points at the origin, since its direction
		// dotted with the position direction gives -1.
		Assert.Equal(70, Pull(p).magnitude, 3);
		Assert.Equal(-1, Vector3.Dot(Pull(p).normalized, p.transform.position.normalized), 2);
		// Starts at unit speed along the tangent; half a second later the speed has grown to 22
		// and no further, which is the PLANET cap that RuleTests pins.
		Body(p).velocity = Vector3.Cross(p.transform.position, Vector3.forward).normalized;
		Host.RunSeconds(0.5f);
		Assert.Equal(22, Body(p).velocity.magnitude, 1);

		// Launched at speed 100, the player is brought down to 40 within two frames.
		p = Launch(0, 30, new Vector3(100, 0, 0));
		Host.RunFrames(2);
		Assert.Equal(40, Body(p).velocity.magnitude, 0);
	}

	// Landing, rolling, falling off
	[Fact]
	public void FallOffAndLand()
	{
		Player p = Start();
		Heard heard = On<Heard>("Planet1Atmos");
		// At 10% farther from the origin the player counts as DOUBLE_JUMP, and the loop waits up
		// to 99 frames for it to land.
		p.transform.position *= 1.1f;
		Host.RunFrames(2);
		Assert.Equal(PStatus.DOUBLE_JUMP, p.GetStatus());

		for (int i = 0; i < 99 && p.GetStatus() == PStatus.DOUBLE_JUMP; i++)
			Host.RunFrames(1);
		Assert.Equal(PStatus.ROLL, p.GetStatus());
		Assert.Equal(1, heard.landed);
		Host.RunSeconds(1);
		Assert.Equal(PStatus.PLANET, p.GetStatus());
		// The count is still one, so going from ROLL to PLANET sends no second landing.
		Assert.Equal(1, heard.landed);
	}

	[Fact]
	public void LandingMovingRightOverAMassivePlanetRunsRight()
	{
		// The player moves right and down onto massive Planet2; the landing spin is negative, and
		// after 0.4 s the animation child's x scale is positive.
		Player p = Launch(38, 14.5f, new Vector3(5, -20, 0));
		GameObject.Find("Planet2").GetComponent<Planet>().isMasive = true;
		Heard heard = On<Heard>("Planet2");
		// The loop stops on the first landing, so heard.spin holds that landing's value.
		for (int i = 0; i < 30 && heard.landed == 0; i++)
			Host.RunFrames(1);
		Assert.True(heard.spin < 0);
		Host.RunSeconds(0.4f);
		Assert.Equal(PStatus.PLANET, p.GetStatus());
		Assert.True(p.transform.Find("PlayerAnimation").localScale.x > 0);
	}

	// Atmosphere capture and escape
	[Fact]
	public void AtmosphereCaptureAndEscape()
	{
		Player p = Launch(45, 20, new Vector3(0, -20, 0));
		Planet planet2 = GameObject.Find("Planet2").GetComponent<Planet>();
		planet2.isMasive = true;
		planet2.cameraMode = CameraMovement.Mode.ROTATE;
		// Heard sits on Planet2Atmos, so inAtm counts the capture.
		Heard heard = On<Heard>("Planet2Atmos");
		Host.RunSeconds(0.5f);
		Assert.Equal(PStatus.ATMOSPHERE, p.GetStatus());
		Assert.Equal("Planet2", p.transform.parent.name);
		Assert.True(p.IsInMassive());
		Assert.True(Utils.SoundScript.atmosAudio.isPlaying);
		Assert.Equal(1, heard.inAtm);
		// Planet2's ROTATE camera mode has turned the camera, so its z rotation is not zero to two
		// decimals.
		Assert.NotEqual(0, Utils.CameraMScript.transform.rotation.z, 2);

		// Ten units higher, the player leaves the atmosphere within two frames, is unparented and
		// is no longer in a massive planet.
		p.transform.position = new Vector3(45, 30, 0);
		Host.RunFrames(2);
		Assert.Equal(PStatus.SPACE, p.GetStatus());
		Assert.Null(p.transform.parent);
		Assert.False(p.IsInMassive());
	}

	[Fact]
	public void TransferSkipsCaptureSpaceLandingRollsLonger()
	{
		Player p = Launch(40, 14.5f, new Vector3(0, -20, 0));
		// Planet2 and the Moon are siblings under a PLANET_CONTAINER box, and the landing on
		// Planet2 reaches the Moon's Heard.
		Transform box = LevelScene.Add("Box", Tag.PLANET_CONTAINER).transform;
		GameObject.Find("Planet2").transform.parent = box;
		Heard heard = LevelScene.Add("Moon", "Untagged", typeof(Heard)).GetComponent<Heard>();
		heard.transform.parent = box;
		Host.RunSeconds(0.2f);
		// Unlike in AtmosphereCaptureAndEscape, the transferred player stays in SPACE on its way
		// in.
		Assert.Equal(PStatus.SPACE, p.GetStatus());

		for (int i = 0; i < 30 && p.GetStatus() == PStatus.SPACE; i++)
			Host.RunFrames(1);
		Assert.Equal("Planet2", p.GetPlanetT().name);
		Assert.Equal(1, heard.landed);
		Host.RunSeconds(0.2f);
		// ROLL is still going 0.2 s after landing and has ended by 0.4 s.
		Assert.Equal(PStatus.ROLL, p.GetStatus());
		Host.RunSeconds(0.2f);
		Assert.Equal(PStatus.PLANET, p.GetStatus());
	}
}
