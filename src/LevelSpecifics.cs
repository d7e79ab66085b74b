using UnityEngine;

// On the object named LevelSpecifics: the level's music.
public class LevelSpecifics : MonoBehaviour
{
	public Sound.SoundEnvironment environment = Sound.SoundEnvironment.LEVEL;

	void Start ()
	{
		Utils.SoundScript.LevelStart(environment);
	}
}
