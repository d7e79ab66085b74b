using UnityEngine;

// Level status: lives, clock and last planet (on the object tagged GameStatus).
public class PlayerHud : MonoBehaviour
{
	public static bool laiaMode; // no lives lost
	public int lives = 3;
	public float timeCount;
	public Transform lastPlanet;

	private bool counting;

	void OnEnable ()
	{
		Player.OnHitted += PlayerHitted;
	}

	void OnDisable ()
	{
		Player.OnHitted -= PlayerHitted;
	}

	void Update ()
	{
		if (counting)
			timeCount += Time.deltaTime;
	}

	public void StartTimeCount ()
	{
		timeCount = 0;
		counting = true;
	}

	public void UpdateLastPlanet (Transform planet)
	{
		lastPlanet = planet;
	}

	void PlayerHitted ()
	{
		if (laiaMode)
			return;
		lives--;
		if (lives == 0)
			Utils.PlayerScript.Muerte();
	}
}
