/*
 * Checks rule helpers that need little simulation: PStatus predicates and animation indices, the
 * Constants numbers, Utils geometry, time and screen formatting, level kind and player lookup,
 * transform searches and scales, closest planet and tag tests. Most facts are read straight after
 * objects are set up with LevelScene or Spr. Only PlayerFallbackAndCaches runs a frame, so that a
 * destroyed object is gone.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : SceneTest
{
	/// <summary>
	/// Makes an object with a 1-by-1 sprite scaled uniformly by size; the parent is set last, after
	/// the world position.
	/// </summary>
	static Transform Spr(float x, float y, float size, Transform parent = null)
	{
		GameObject go = LevelScene.Add("S", "Untagged", typeof(SpriteRenderer));
		go.GetComponent<SpriteRenderer>().sprite = Sprite.OfSize(1, 1);
		go.transform.localScale = Vector3.one * size;
		go.transform.position = new Vector3(x, y, 0);
		go.transform.parent = parent;
		return go.transform;
	}

	[Fact]
	public void StatusPredicatesAndAnimation()
	{
		Assert.True(PStatus.BAILE.IsStatic() && PStatus.START.IsStatic() && PStatus.MUERTE.IsStatic());
		Assert.True(PStatus.HIT.IsInPlanet() && PStatus.DOUBLE_JUMP.IsInPlanet());
		Assert.False(PStatus.ATMOSPHERE.IsInPlanet() || PStatus.HIT.IsStatic());
		Assert.True(PStatus.JUMP.IsAffectedByAtmFriction() && PStatus.ATMOSPHERE.IsAffectedByAtmFriction(true));
		Assert.False(PStatus.JUMP.IsAffectedByAtmFriction(true));
		Assert.True(PStatus.DOUBLE_JUMP.IsAffectedByMovementForce(true) && PStatus.ROLL.IsAffectedByMovementForce(false));
		Assert.False(PStatus.JUMP.IsAffectedByMovementForce(false) || PStatus.SPACE.IsAffectedByMovementForce(true));
		// Gives one animation index for each PStatus value, in declaration order.
		Assert.Equal(new[] { 2, 4, 0, 2, 2, 2, 2, 1, 5, 3, 6 }, System.Enum.GetValues<PStatus>().Select(s => s.GetAnimation()));

		Transform a = LevelScene.AddPlanet("A", Vector3.zero, 4, false).transform;
		Collision onB = new Collision { collider = LevelScene.AddPlanet("B", Vector3.one, 4, false).GetComponent<Collider>() };
		Collision onA = new Collision { collider = a.GetComponent<Collider>() };
		// Only ROLL, on a collision with planet a's own collider, counts as over its surface.
		Assert.True(PStatus.ROLL.IsOverPlanetSurface(onA, a));
		Assert.False(PStatus.ROLL.IsOverPlanetSurface(onB, a) || PStatus.JUMP.IsOverPlanetSurface(onA, a));

		Assert.False(PStatus.PLANET.IsDead());
		Assert.True(PStatus.MUERTE.IsDead());
		// Once an object named Casco(Clone) exists, IsDead is true even for PLANET.
		LevelScene.Add("Casco(Clone)", "Untagged");
		Assert.True(PStatus.PLANET.IsDead());
	}

	[Fact]
	public void MassivePlanetMultipliersAndVelocityCaps()
	{
		// Pins the massive and normal numbers; the PLANET cap of 22 is the speed that
		// PlanetPullAndSpeedCap reaches in play.
		Assert.Equal(2080, Constants.GetMovementForce(true), 2);
		Assert.Equal(21.6f, Constants.GetJumpForce(true), 4);
		Assert.Equal(12, Constants.GetFlyForce(true), 4);
		Assert.Equal(45, Constants.GetFlyForce(false));
		Assert.Equal(40, Constants.GetMaxVelocity(PStatus.ATMOSPHERE, true));
		Assert.Equal(33, Constants.GetMaxVelocity(PStatus.JUMP, true), 4);
		Assert.Equal(22, Constants.GetMaxVelocity(PStatus.PLANET, false));
		Assert.Equal(11, Constants.GetMaxVelocityAcelerate(true));
		Assert.Equal(13, Constants.GetMaxVelocityAcelerate(false));
	}

	[Fact]
	public void OverPlanetGeometry()
	{
		Transform a = Spr(0, 5, 1), b = Spr(0, 4, 1);
		Assert.True(Utils.IsOverInPlanet(a, b, Vector3.zero));
		// With a last argument of 0, the same pair is no longer over; the vector form still holds
		// when the points differ by 30 in z.
		Assert.False(Utils.IsOverInPlanet(a, b, Vector3.zero, 0));
		Assert.True(Utils.IsOverInPlanet(new Vector3(0, 4.2f, 0), new Vector3(0, 4, 30), Vector3.zero));

		Transform p = Spr(10, 0, 10), o = Spr(13, 4, 2);
		// p at (10,0) has size 10 and o at (13,4) has size 2, so the direction is (3,4)/5 =
		// (0.6,0.8). The result lies 6 along it, the half sizes 5 plus 1. With the extra arguments
		// 1 and 0.5, the distance becomes 7.5, giving (14.5,6).
		Assert.Equal(new Vector3(13.6f, 4.8f, 0), Utils.PositionOverPlanet(p, o));
		Assert.Equal(new Vector3(14.5f, 6, 0), Utils.PositionOverPlanet(p, o, 1, 0.5f));
		// The rotation turns up onto that same direction.
		Assert.Equal(new Vector3(0.6f, 0.8f, 0), Utils.RotationOverPlanet(p, o) * Vector3.up);
		o.position = p.position;
		// With o at p's centre there is no direction, and the result is p's own position.
		Assert.Equal(p.position, Utils.PositionOverPlanet(p, o));
	}

	[Fact]
	public void FormatTimeAndScreenSize()
	{
		// Minutes and seconds take two digits each. 59.99 is cut to 59, not rounded, and 6000 s
		// shows 100 minutes with no hour field.
		Assert.Equal("02:05", Utils.FormatTime(125));
		Assert.Equal("00:59", Utils.FormatTime(59.99f));
		Assert.Equal("100:00", Utils.FormatTime(6000));

		// The default screen reads 8 and is not small; at 440 dpi the same screen reads 5.0 and is
		// small.
		Assert.Equal(8, Utils.GetScreenSize());
		Assert.False(Utils.IsSmallScreen());
		Screen.dpi = 440;
		Assert.Equal(5.0, Utils.GetScreenSize(), 1);
		Assert.True(Utils.IsSmallScreen());
		// Width 0 makes the diagonal 384 pixels, which is 6.0 at 64 dpi and still small, but about
		// 6.10 at 63 dpi and not small.
		Screen.width = 0;
		Screen.height = 384;
		Screen.dpi = 64;
		Assert.True(Utils.IsSmallScreen());
		Screen.dpi = 63;
		Assert.False(Utils.IsSmallScreen());
	}

	[Fact]
	public void LevelKindFromLevelSpecifics()
	{
		// With no LevelSpecifics the scene counts as the menu, in world 1.
		Assert.True(Utils.IsMenu && !Utils.IsBossLevel && Utils.GetWorld == 1);
		var level = LevelScene.Add("LevelSpecifics", "Untagged", typeof(LevelSpecifics)).GetComponent<LevelSpecifics>();
		// The environment is read on each call, so changing it on the same component changes all
		// three answers: UNCHI2 is a boss level in world 2, UNCHI a boss level in world 1, and
		// LEVEL2 world 2.
		level.environment = Sound.SoundEnvironment.UNCHI2;
		Assert.True(Utils.IsBossLevel);
		Assert.False(Utils.IsMenu);
		Assert.Equal(2, Utils.GetWorld);
		level.environment = Sound.SoundEnvironment.UNCHI;
		Assert.True(Utils.IsBossLevel && Utils.GetWorld == 1);
		level.environment = Sound.SoundEnvironment.LEVEL2;
		Assert.True(!Utils.IsBossLevel && Utils.GetWorld == 2);
		level.environment = Sound.SoundEnvironment.MAPA;
		Assert.True(Utils.IsMenu);
	}

	[Fact]
	public void PlayerFallbackAndCaches()
	{
		Assert.Null(Utils.Player);
		Assert.Null(Utils.PlayerHudScript);
		GameObject head = LevelScene.Add("Head", Tag.PLAYER_HEAD);
		// With no PLAYER object the PLAYER_HEAD object is used, and it stays cached after a PLAYER
		// appears until DestroyUtils.
		Assert.Same(head, Utils.Player);
		GameObject player = LevelScene.Add("Player", Tag.PLAYER);
		Assert.Same(head, Utils.Player);
		Utils.DestroyUtils();
		Assert.Same(player, Utils.Player);
		Object.Destroy(player);
		// After the player is destroyed and a frame passes, the lookup falls back to the head
		// again.
		Host.RunFrames(1);
		Assert.Same(head, Utils.Player);
		LevelScene.Add("GameStatus", "GameStatus", typeof(PlayerHud));
		Assert.NotNull(Utils.PlayerHudScript);
	}

	[Fact]
	public void TransformSearchesAndScales()
	{
		Transform root = Spr(0, 0, 1), a = Spr(0, 0, 1, root), x = Spr(0, 0, 1, a), x2 = Spr(0, 0, 1, root);
		a.name = "A";
		x.name = x2.name = "X";
		x.tag = x2.tag = Tag.ATMOS;
		root.tag = Tag.PLANET;
		// Search includes the root itself and finds x, under a, before x2, which sits directly
		// under root.
		Assert.Same(root, root.Search("S"));
		Assert.Same(x, root.Search("X"));
		Assert.Null(root.Search("Y"));
		Assert.Same(x, root.FindChildWithTag(Tag.ATMOS));
		// FindChildWithTag also matches the root itself.
		Assert.Same(root, root.FindChildWithTag(Tag.PLANET));
		Assert.True(a.HasParentTag(Tag.PLANET));
		// Only the direct parent's tag counts: x's grandparent is the PLANET root, yet x gives
		// false.
		Assert.False(x.HasParentTag(Tag.PLANET) || root.HasParentTag(Tag.PLANET));

		root.GetComponent<SpriteRenderer>().sprite = Sprite.OfSize(2, 4);
		root.localScale = Vector3.one * 1.5f;
		// The 2-by-4 sprite at scale 1.5 gives 6, its 4 side times 1.5. Without a sprite, a gives
		// its world scale of 1.5 under root, and a bare object gives its scale of 3.
		Assert.Equal(6, root.GetWorldUnits(), 4);
		a.GetComponent<SpriteRenderer>().sprite = null;
		Assert.Equal(1.5f, a.GetWorldUnits(), 4);
		Transform bare = LevelScene.Add("B", "Untagged").transform;
		bare.localScale = Vector3.one * 3;
		Assert.Equal(3, bare.GetWorldUnits());

		x2.SetScale(1);
		// Under root (scale 1.5) the local scale is (4,4,1), and under bare (scale 3) it is
		// (2,2,0.5); both give the same world scale of (6,6,1.5).
		Assert.Equal(new Vector3(4, 4, 1), x2.localScale);
		x2.parent = bare;
		x2.SetScale(1);
		Assert.Equal(new Vector3(2, 2, 0.5f), x2.localScale);
		bare.SetScale(5);
		Assert.Equal(Vector3.one * 5, bare.localScale);
	}

	[Fact]
	public void ClosestPlanetAndTags()
	{
		Transform far = new GameObject("T").transform;
		far.position = new Vector3(-20, 1000, 0);
		LevelScene.AddPlanet("P1", new Vector3(30, 0, 0), 4, false);
		Planet p2 = LevelScene.AddPlanet("P2", new Vector3(-20, 0, 0), 4, false);
		// From a thousand units up nothing counts as closest; from the origin, P2 at distance 20
		// beats P1 at 30.
		Assert.Null(far.GetClosestPlanet());
		Assert.Equal(p2.transform.position, new GameObject("O").transform.GetClosestPlanetPosition());

		Collider mine = LevelScene.Add("M", Tag.MINE, typeof(SphereCollider)).GetComponent<Collider>();
		Collision hit = new Collision { collider = mine };
		// Given several tags, HasTag is true when any of them matches, and Collision and Collider
		// give the same answers.
		Assert.True(hit.HasTag(Tag.MINE) && hit.HasTag(Tag.ENEMY, Tag.MINE) && mine.HasTag(Tag.ENEMY, Tag.MINE));
		Assert.False(hit.HasTag(Tag.ENEMY) || mine.HasTag(Tag.ENEMY));
	}
}
