/// <summary>
/// Saved as its int value; NORMAL is 0, what a missing key reads.
/// </summary>
public enum Difficulty
{
	NORMAL,
	HOSTIL
}
