// Scene tags.
public static class Tag
{
	/// <summary>
	/// Compared by value with object tags, so each string must match a tag on scene objects, as
	/// LevelScene sets for Player, Planet, Atmos and Sound.
	/// </summary>
	public const string PLAYER = "Player";
	public const string PLANET = "Planet";
	public const string PLAYER_HEAD = "PlayerHead";
	public const string PLANETOID = "Planetoid";
	public const string PLANET_CONTAINER = "PlanetContainer";
	public const string PLATFORM = "Platform";
	public const string ATMOS = "Atmos";
	public const string ASTEROID = "Asteroid";
	public const string MINE = "Mine";
	public const string ENEMY = "Enemy";
	public const string SOUND = "Sound";
}
