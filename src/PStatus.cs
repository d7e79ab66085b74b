// Player states; STATIC is the default.
public enum PStatus
{
	STATIC,
	START,
	PLANET,
	ROLL,
	JUMP,
	DOUBLE_JUMP,
	ATMOSPHERE,
	SPACE,
	HIT,
	BAILE,
	MUERTE
}
