/*
 * Checks planet behaviour in the running scene: a RotatingPlanet's orbit and crash, RotationEnegy
 * hinges, atmosphere sizing, unseen planets moved away or cleared, and the exit gate. Each test
 * builds its objects with LevelScene, advances Host by frames or seconds, then reads positions,
 * components and status. Near compares positions within 0.05 units and prints both when it fails.
 */
using UnityEngine;
using Xunit;

public class WorldTests : SceneTest
{
	static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.05f, actual + " " + expected);

	// The world size of the atmosphere after AdjustAtmosphere on a planet of scaleX10 20 (2 units).
	static float Atmosphere(bool masive, float atmos)
	{
		Planet planet = LevelScene.AddPlanet("P", Vector3.zero, 20, masive);
		planet.scaleX10 = 20;
		Transform a = planet.transform.GetChild(0);
		// The child's local scale is set to atmos over 20, the size given to AddPlanet, and
		// AdjustAtmosphere then resizes it.
		a.localScale = Vector3.one * atmos / 20;
		planet.AdjustAtmosphere();
		return a.GetWorldUnits();
	}

	[Fact]
	public void RotatingPlanetOrbitsAndBreaksOnAPlanet()
	{
		Player player = LevelScene.Build(Sound.SoundEnvironment.LEVEL);
		Transform p1 = GameObject.Find("Planet1").transform, c = new GameObject("Centre").transform;
		c.position = new Vector3(0, -40, 0);
		// Planet1 becomes a child of Centre, 40 units below it, and the expected positions lie on
		// a 40-unit circle around Centre.
		p1.parent = c;
		Host.RunSeconds(6);
		// A mine in its way does not break it.
		LevelScene.Add("Mine", Tag.MINE, typeof(SphereCollider));
		p1.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		RotatingPlanet rotating = p1.gameObject.AddComponent<RotatingPlanet>();
		rotating.isRotating = true;
		rotating.rotationPerSecond = 45;
		// At 45 degrees per second, 0.5 s is 22.5 degrees, or π/8, so the expected position is
		// near (15.31, -3.04).
		Host.RunSeconds(0.5f);
		// A quarter of 90 degrees clockwise around the centre.
		Near(new Vector3(40 * (float)System.Math.Sin(System.Math.PI / 8), -40 + 40 * (float)System.Math.Cos(System.Math.PI / 8), 0), p1.position);

		// Into Planet2: the player on it is thrown off (Catacroquer) and hit.
		Host.RunSeconds(0.5f);
		// A destroyed Unity object compares equal to null, hence == here; the crash costs the
		// player a life, leaving 2.
		Assert.True(p1 == null);
		Assert.NotNull(GameObject.Find("BigExplosion(Clone)"));
		Assert.Null(player.transform.parent);
		Assert.Equal(PStatus.SPACE, player.GetStatus());
		Assert.Equal(2, Utils.PlayerHudScript.lives);
	}

	[Fact]
	public void RotationEnergyHingesOnlyThePlayer()
	{
		Player player = LevelScene.AddPlayer(Vector3.zero);
		GameObject energy = LevelScene.Add("Energy", "Untagged", typeof(SphereCollider), typeof(RotationEnegy));
		energy.GetComponent<SphereCollider>().isTrigger = true;
		GameObject mine = LevelScene.Add("Mine", Tag.MINE, typeof(Rigidbody), typeof(SphereCollider));
		energy.transform.position = mine.transform.position = new Vector3(5, 0, 0);
		// At (5,0,0) only the mine touches the trigger, and no joint is made.
		Host.RunFrames(2);
		Assert.Null(energy.GetComponent<HingeJoint>());

		energy.transform.position = new Vector3(0.5f, 0, 0);
		Host.RunFrames(2);
		// Moved onto the player, exactly one hinge links the player's body, turning about
		// Vector3.back with a motor target of 100 and force of 20.
		HingeJoint joint = Assert.Single(energy.GetComponents<HingeJoint>());
		Assert.Same(player.GetComponent<Rigidbody>(), joint.connectedBody);
		Assert.Equal(Vector3.back, joint.axis);
		Assert.True(joint.useMotor);
		Assert.Equal(100, joint.motor.targetVelocity);
		Assert.Equal(20, joint.motor.force);
	}

	[Fact]
	public void AtmosphereIsPlanetSizePlus12AndWiderOnMassivePlanets()
	{
		Assert.Equal(14, Atmosphere(false, 32), 2);
		// A 2-unit planet plus 12 gives 14, and the massive planet gets 18.2.
		Assert.Equal(18.2f, Atmosphere(true, 32), 2);
		// Smaller than the wanted size: three times the planet.
		Assert.Equal(6, Atmosphere(false, 5), 2);
	}

	[Fact]
	public void PlanetsBehindAndUnseenAreMovedOffOrKillWhatStandsOnThem()
	{
		Planet gone = LevelScene.AddPlanet("Gone", new Vector3(-30, 0, 0), 10, false);
		Planet seen = LevelScene.AddPlanet("Seen", new Vector3(-20, 0, 0), 10, false);
		Planet held = LevelScene.AddPlanet("Held", new Vector3(-10, 0, 0), 10, false);
		LevelScene.AddPlanet("Far", new Vector3(30, 0, 0), 10, false);
		Planet next = LevelScene.AddPlanet("Next", new Vector3(20, 0, 0), 10, false);
		gone.GetComponent<Renderer>().isVisible = held.GetComponent<Renderer>().isVisible = false;
		Player player = LevelScene.AddPlayer(held.transform.position);
		player.transform.parent = held.transform;
		GameObject rock = LevelScene.Add("Rock", Tag.ASTEROID, typeof(Asteroid));
		rock.transform.parent = held.transform;

		// From the origin with 5, Next at x 20 is chosen over Far at 30 and the planets at
		// negative x.
		Assert.Same(next.transform, new GameObject("Camera").transform.GetClosestPlanetXAxis(5));
		Host.RunFrames(1);
		// After one frame the unseen Gone is moved to x -500 and the visible Seen stays. The
		// unseen Held also stays, but its asteroid is destroyed and the player on it is unparented
		// into SPACE.
		Assert.Equal(new Vector3(-500, 0, 0), gone.transform.position);
		Assert.Equal(-20, seen.transform.position.x);
		Assert.Equal(-10, held.transform.position.x);
		Assert.True(rock == null);
		Assert.Null(player.transform.parent);
		Assert.Equal(PStatus.SPACE, player.GetStatus());
	}

	[Fact]
	public void TheExitGateEndsTheLevel()
	{
		Player player = LevelScene.Build(Sound.SoundEnvironment.LEVEL);
		GameObject panel = GameObject.Find("LevelCompleteParent").transform.GetChild(0).gameObject;
		GameObject pause = GameObject.Find("PauseButton");
		GameObject gate = LevelScene.Add("Templo_salida", "Untagged", typeof(SphereCollider), typeof(TemploSalida));
		gate.GetComponent<SphereCollider>().isTrigger = true;
		gate.transform.localScale = Vector3.one * 3;
		gate.transform.position = new Vector3(0, -30, 0);
		// Something other than the player in the gate.
		LevelScene.Add("Mine", Tag.MINE, typeof(Rigidbody), typeof(SphereCollider)).transform.position = gate.transform.position;
		Host.RunSeconds(6);
		Assert.False(panel.activeSelf);

		// The gate is placed 10% beyond the player, measured from the origin; within half a second
		// the player is in BAILE, 1.1 units below the gate.
		gate.transform.position = player.transform.position * 1.1f;
		Host.RunSeconds(0.5f);
		Assert.Equal(PStatus.BAILE, player.GetStatus());
		Near(gate.transform.position + Vector3.down * 1.1f, player.transform.position);
		Assert.True(panel.activeSelf);
		Assert.False(pause.activeSelf);
		// The camera parent ends 1.5 above the gate at zoom 3, and effect sounds such as the jump
		// stay silent.
		Near(gate.transform.position + Vector3.up * 1.5f, GameObject.Find("CameraParent").transform.position);
		Assert.Equal(3f, Utils.CameraScript.ZoomFactor);
		Utils.SoundScript.Play(Sound.Clips.JUMP);
		Assert.False(Utils.SoundScript.jumpAudio.isPlaying);
	}
}
