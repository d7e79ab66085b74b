/*
 * Checks how the player reacts to hazards and launchers placed next to it: lives, immunity, status
 * changes, platform colliders, beams and pickups. Each test except one calls Begin, which builds
 * the level and runs six seconds so the player is already on Planet1. It then places tagged
 * objects with Put or OnPlanet and steps time. N and Ahead read the player's current position and
 * velocity, so they hold only for the moment they are taken.
 */
using UnityEngine;
using Xunit;

// Hits and death, platforms, springs, laser, energy field, shield.
public class HazardTests : SceneTest
{
	/// <summary>
	/// The player from the last Begin. N, Ahead and the tests' checks all read it.
	/// </summary>
	Player p;
	/// <summary>
	/// This is the direction from the world origin to the player. It points up from the planet
	/// under the player only if the planet is centred at the origin.
	/// </summary>
	Vector3 N => p.transform.position.normalized;
	static int Lives => Utils.PlayerHudScript.lives;
	static Rigidbody Body(Component c) => c.GetComponent<Rigidbody>();
	/// <summary>
	/// A point 0.9 units ahead along the player's motion, so that an object placed there is met
	/// within the next couple of frames.
	/// </summary>
	Vector3 Ahead => p.transform.position + Body(p).velocity.normalized * 0.9f;

	// After the intro the player rolls on Planet1; made massive it is 60 wide.
	void Begin(bool masive = false)
	{
		p = LevelScene.Build(Sound.SoundEnvironment.LEVEL);
		if (masive)
		{
			// The existing comment puts the planet at 60 wide, a radius of 30, so x = -30.5 puts
			// the player half a unit off its surface.
			GameObject pl = GameObject.Find("Planet1");
			pl.GetComponent<Planet>().isMasive = true;
			pl.transform.localScale = Vector3.one * 60;
			p.transform.position = new Vector3(-30.5f, 0, 0);
		}
		Host.RunSeconds(6);
	}

	/// <summary>
	/// The tag doubles as the object's name. The sphere collider is solid or a trigger as asked.
	/// </summary>
	static GameObject Put(string tag, Vector3 at, bool trigger, params System.Type[] c)
	{
		GameObject g = LevelScene.Add(tag, tag, c);
		g.AddComponent<SphereCollider>().isTrigger = trigger;
		g.transform.position = at;
		return g;
	}

	// On Planet1 under the player at a distance r from its centre.
	GameObject OnPlanet(float r, bool trigger, System.Type c)
	{
		// The parent is set after the position. The parent setter keeps the world position, so the
		// object stays at N * r and then moves with the planet.
		GameObject g = Put(Tag.PLATFORM, N * r, trigger, c);
		g.layer = 11;
		g.transform.parent = GameObject.Find("Planet1").transform;
		return g;
	}

	[Fact]
	public void MineHitBlinksWithImmunityAndCostsALife()
	{
		Begin();
		GameObject mine = Put(Tag.MINE, Ahead, false);
		// Two frames let the contact register. The mine is then removed.
		Host.RunFrames(2);
		Object.Destroy(mine); // not met again on the next lap
		SpriteRenderer s = p.transform.Find("PlayerAnimation").GetComponent<SpriteRenderer>();
		Assert.Equal(2, Lives);
		// Just after the hit the sprite is faded to alpha 0.1 while the player is immune.
		Assert.Equal(0.1f, s.color.a);
		p.KillP(); // immune: ignored
		Assert.Equal(2, Lives);
		// Immunity lasts between 2.6 and 3 seconds after the hit, and then the colour is white
		// again.
		Host.RunSeconds(2.6f);
		Assert.True(p.IsInmune());
		Host.RunSeconds(0.4f);
		Assert.False(p.IsInmune());
		Assert.Equal(Color.white, s.color);
		Assert.Equal(PStatus.PLANET, p.GetStatus());
	}

	[Fact]
	public void RayOnTheLastLifeRunsMuerte()
	{
		Begin();
		// With one life left, the ray kills the player instead of knocking it over.
		Utils.PlayerHudScript.lives = 1;
		p.HittedByARay();
		Assert.Equal(PStatus.MUERTE, p.GetStatus());
		Host.RunSeconds(1.6f);
		GameObject casco = GameObject.Find("Casco(Clone)");
		Assert.NotNull(casco);
		Assert.NotNull(GameObject.Find("HemeraAlma(Clone)"));
		// Within 1.6 s the player object is gone and the camera follows the helmet instead.
		Assert.Same(casco, Utils.CameraMScript.target);
		Assert.True(p == null);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void RayFreezesThenRollsAndCatacroquerThrowsToSpace()
	{
		Begin();
		p.HittedByARay();
		// With lives to spare, the ray costs one life, sets ROLL and makes the body kinematic. It
		// is released within 1.1 s and is back to PLANET by 1.6 s.
		Assert.Equal(PStatus.ROLL, p.GetStatus());
		Assert.True(Body(p).isKinematic);
		Assert.Equal(2, Lives);
		Host.RunSeconds(1.1f);
		Assert.False(Body(p).isKinematic);
		Host.RunSeconds(0.5f);
		Assert.Equal(PStatus.PLANET, p.GetStatus());
		Host.RunSeconds(1.2f);
		// Catacroquer detaches the player from the planet, sends it to space and costs a second
		// life.
		p.Catacroquer();
		Assert.Null(p.transform.parent);
		Assert.Equal(PStatus.SPACE, p.GetStatus());
		Assert.Equal(1, Lives);
	}

	[Fact]
	public void AsteroidInAnAtmosphereIsKilledAndLaiaModeKeepsLives()
	{
		// This is set before Begin, so it holds for the whole level. The hit still gives immunity
		// but takes no life.
		PlayerHud.laiaMode = true;
		Begin();
		GameObject rock = Put(Tag.ASTEROID, Ahead, false, typeof(Rigidbody), typeof(Asteroid));
		Host.RunFrames(2);
		Assert.True(rock == null);
		Assert.True(p.IsInmune());
		Assert.Equal(3, Lives);
	}

	[Fact]
	public void AsteroidSparesAJumpingPlayer()
	{
		Begin();
		p.BounceInEnemy();
		Host.RunFrames(2);
		// The asteroid is placed 0.9 units above the jumping player. It is destroyed without
		// touching lives or immunity.
		GameObject rock = Put(Tag.ASTEROID, p.transform.position + N * 0.9f, false, typeof(Rigidbody), typeof(Asteroid));
		Host.RunFrames(2);
		Assert.True(rock == null);
		Assert.False(p.IsInmune());
		Assert.Equal(3, Lives);
	}

	[Fact]
	public void HitOnAMassivePlanetHoldsHitThenRecovers()
	{
		Begin(true);
		p.KillP();
		// On a massive planet a hit goes from HIT to ROLL within 0.6 s, then to PLANET by 0.7 s.
		Assert.Equal(PStatus.HIT, p.GetStatus());
		Host.RunSeconds(0.6f);
		Assert.Equal(PStatus.ROLL, p.GetStatus());
		Host.RunSeconds(0.1f);
		Assert.Equal(PStatus.PLANET, p.GetStatus());
	}

	[Fact]
	public void PlatformUnderThePlayerOnAMassivePlanetIsSolidForASecond()
	{
		Begin(true);
		GameObject g = OnPlanet(28.5f, false, typeof(Platform));
		// Set after parenting, so the world size is 60 * 2/60 = 2 units. At radius 28.5 it sits
		// just under the surface where the player rolls.
		g.transform.localScale = Vector3.one * 2 / 60;
		Platform f = g.GetComponent<Platform>();
		Host.RunFrames(2);
		Assert.True(f.IsColliderActive());
		Host.RunSeconds(1.1f);
		// Its collider is solid for more than one second but less than 1.1 s.
		Assert.False(f.IsColliderActive());
	}

	[Fact]
	public void PlatformOnAPlainPlanetStaysOff()
	{
		Begin();
		// At radius 9 on an ordinary planet, the platform's collider never turns on.
		Platform f = OnPlanet(9, false, typeof(Platform)).GetComponent<Platform>();
		Host.RunFrames(3);
		Assert.False(f.IsColliderActive());
	}

	[Theory]
	[InlineData(typeof(Spring))]
	[InlineData(typeof(SpringSensor))]
	public void SpringLaunchesAlongItsUp(System.Type type)
	{
		Begin();
		Vector3 n = N;
		bool sensor = type == typeof(SpringSensor);
		GameObject g = OnPlanet(9.3f, sensor, type);
		g.GetComponent<SphereCollider>().radius = 1; // wider than its size: below the player, yet touched
		if (sensor) // not an OverPlanet: set upright in the editor
			g.transform.rotation = Quaternion.FromToRotation(Vector3.up, n);
		Host.RunFrames(3);
		Assert.Equal(PStatus.JUMP, p.GetStatus());
		// A dot product above 0.9 keeps the launch within about 26 degrees of the planet's up.
		Assert.True(Vector3.Dot(Body(p).velocity.normalized, n) > 0.9f);
	}

	[Fact]
	public void BoosterUprightOverItsPlanetTransfersToSpace()
	{
		Begin();
		Vector3 n = N;
		// Radius 10.5 puts the trigger above the player's position. After three frames the booster
		// stands upright along N and the player is in space, moving outward faster than 25.
		SpringBooster b = OnPlanet(10.5f, true, typeof(SpringBooster)).GetComponent<SpringBooster>();
		b.boostImpulse = 30;
		Host.RunFrames(3);
		Assert.True(Vector3.Distance(b.transform.rotation * Vector3.up, n) < 0.01f);
		Assert.Equal(PStatus.SPACE, p.GetStatus());
		Assert.True(Vector3.Dot(Body(p).velocity, n) > 25);
	}

	[Fact]
	public void SpringSensorIgnoresOtherBodies()
	{
		// There is no Begin and no player. The sensor overlaps a plain body at the origin, and
		// neither moves nor errors.
		GameObject rock = Put("Untagged", Vector3.zero, false, typeof(Rigidbody));
		Put("Untagged", Vector3.zero, true, typeof(SpringSensor));
		Host.RunFrames(3);
		Assert.Equal(Vector3.zero, Body(rock.transform).velocity);
		Assert.Empty(Host.Errors);
	}

	GameObject Beam(Vector3 a, Vector3 b, float onTime)
	{
		// The laser's line starts hidden. Each of the two End children carries an inactive PreRay
		// marker and is placed at a or b.
		GameObject l = LevelScene.Add("Laser", "Untagged", typeof(LineRenderer));
		l.GetComponent<LineRenderer>().enabled = false;
		foreach (Vector3 at in new[] { a, b })
		{
			GameObject end = LevelScene.Add("End", "Untagged");
			LevelScene.Add("PreRay", "Untagged").transform.parent = end.transform;
			end.transform.Find("PreRay").gameObject.SetActive(false);
			end.transform.parent = l.transform;
			end.transform.position = at;
		}
		// Laser is added only after its children are in place.
		l.AddComponent<Laser>().onTime = onTime;
		return l;
	}

	[Fact]
	public void LaserMarksThenFiresAndHitsThePlayerAcrossIt()
	{
		Begin();
		GameObject l = Beam(new Vector3(-15, 0, 0), new Vector3(15, 0, 0), 3);
		LineRenderer r = l.GetComponent<LineRenderer>();
		Host.RunSeconds(1.1f);
		// By 1.1 s the markers are shown and the line's end point is set, but the line is still
		// hidden. It shows by 2.6 s.
		Assert.True(l.transform.GetChild(1).Find("PreRay").gameObject.activeSelf);
		Assert.Equal(new Vector3(15, 0, 0), r.positions[1]);
		Assert.False(r.enabled);
		Host.RunSeconds(1.5f);
		Assert.True(r.enabled);
		Host.RunSeconds(2.9f);
		// The beam runs from -15 to 15 along x, through Planet1. By 5.5 s it has cost the player
		// one life.
		Assert.Equal(2, Lives);
	}

	[Fact]
	public void LaserMissingThePlayerGoesOffAfterOnTime()
	{
		Begin();
		GameObject l = Beam(new Vector3(30, 30, 0), new Vector3(40, 30, 0), 1);
		// This beam runs far from the planet. Its line is on at 2.6 s and off by 4.3 s with onTime
		// 1, the markers are hidden again, and no life is lost.
		Host.RunSeconds(2.6f);
		Assert.True(l.GetComponent<LineRenderer>().enabled);
		Host.RunSeconds(1.7f);
		Assert.False(l.GetComponent<LineRenderer>().enabled);
		Assert.False(l.transform.GetChild(0).Find("PreRay").gameObject.activeSelf);
		Assert.Equal(3, Lives);
	}

	[Fact]
	public void EnergyFieldPushesThePlayerAwayAndDetonates()
	{
		Begin();
		p.Teleport();
		Vector3 t = Body(p).velocity.normalized;
		// The field sits 0.9 ahead of the teleported player, and a plain body 0.9 beyond it. Only
		// the player is pushed back, faster than 1.5 against t.
		GameObject f = Put("Untagged", p.transform.position + t * 0.9f, false, typeof(SpriteRenderer), typeof(EnergyField));
		GameObject rock = Put("Untagged", f.transform.position + t * 0.9f, false, typeof(Rigidbody));
		Host.RunFrames(3);
		Assert.True(Vector3.Dot(Body(p).velocity, -t) > 1.5f);
		Assert.Equal(Vector3.zero, Body(rock.transform).velocity);
		// Detonate hides the renderer at once. The object is destroyed between 0.6 and 0.75 s
		// later.
		f.SendMessage("Detonate");
		Assert.False(f.GetComponent<Renderer>().enabled);
		Host.RunSeconds(0.6f);
		Assert.True(f != null);
		Host.RunSeconds(0.15f);
		Assert.True(f == null);
	}

	[Fact]
	public void ShieldFollowsThePlayerKillsEnemiesAndExpires()
	{
		Begin();
		// The shield is placed 3 units ahead, so the player takes it on the way. An enemy sitting
		// on it before then survives.
		GameObject s = Put("Untagged", p.transform.position + Body(p).velocity.normalized * 3, true, typeof(Shield));
		GameObject idle = Put(Tag.ENEMY, s.transform.position, true, typeof(Rigidbody));
		Host.RunSeconds(0.3f);
		Assert.True(idle != null); // the shield was not worn yet
		Assert.Same(p.transform, s.transform.parent);
		Host.RunSeconds(1);
		Assert.Equal(p.transform.position, s.transform.position);
		// Once worn, the shield stays on the player's position, kills an enemy there within two
		// frames and gets a ConeExplosion child.
		GameObject e = Put(Tag.ENEMY, p.transform.position, true, typeof(Rigidbody));
		Host.RunFrames(2);
		Assert.True(e == null);
		Assert.Equal("ConeExplosion(Clone)", s.transform.GetChild(0).name);
		// It lasts past about 19.8 s from placement and is gone by about 21.6 s.
		Host.RunSeconds(18.5f);
		Assert.True(s != null);
		Host.RunSeconds(1.8f);
		Assert.True(s == null);
	}
}
