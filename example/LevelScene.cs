// The host's part of a level: Unity loads this scene from the editor; here it is built in code
// with the stand-in, by the names and tags the scripts look up. Art is blank placeholders.
using System.Reflection;
using UnityEngine;

public static class LevelScene
{
	public static GameObject Add(string name, string tag, params System.Type[] components)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		foreach (System.Type type in components)
			go.AddComponent(type);
		return go;
	}

	// A Sound object with a source and a one-second clip for every AudioSource field.
	public static Sound AddSound()
	{
		Sound sound = Add("Sound", Tag.SOUND, typeof(Sound)).GetComponent<Sound>();
		foreach (FieldInfo field in typeof(Sound).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			if (field.FieldType != typeof(AudioSource))
				continue;
			GameObject source = Add(field.Name, "Untagged", typeof(AudioSource));
			source.transform.parent = sound.transform;
			source.GetComponent<AudioSource>().clip = new AudioClip(field.Name, 1);
			field.SetValue(sound, source.GetComponent<AudioSource>());
		}
		return sound;
	}

	static void AddSprite(GameObject go, float scale)
	{
		go.AddComponent<SpriteRenderer>().sprite = Sprite.OfSize(1, 1);
		go.transform.localScale = Vector3.one * scale;
	}

	// A planet of a size in world units with its atmosphere 12 units wider.
	public static Planet AddPlanet(string name, Vector3 position, float size, bool masive)
	{
		GameObject planet = Add(name, Tag.PLANET, typeof(Planet), typeof(SphereCollider));
		AddSprite(planet, size);
		planet.transform.position = position;
		planet.GetComponent<Planet>().isMasive = masive;
		GameObject atmos = Add(name + "Atmos", Tag.ATMOS, typeof(SphereCollider));
		atmos.GetComponent<SphereCollider>().isTrigger = true;
		AddSprite(atmos, size + 12);
		atmos.transform.parent = planet.transform;
		atmos.transform.localPosition = Vector3.zero;
		return planet.GetComponent<Planet>();
	}

	public static Player AddPlayer(Vector3 position)
	{
		GameObject player = Add("Player", Tag.PLAYER, typeof(Rigidbody), typeof(ConstantForce), typeof(SphereCollider), typeof(TrailRenderer));
		player.layer = 10;
		GameObject animation = Add("PlayerAnimation", "Untagged", typeof(SpriteRenderer), typeof(Animator), typeof(SphereCollider));
		animation.transform.parent = player.transform;
		Add("Halo", "Untagged").transform.parent = player.transform;
		player.transform.position = position;
		return player.AddComponent<Player>();
	}

	// Sound, camera with its flash, HUD with the pause button and the hidden level-complete panel,
	// touch and swipe input, the plasma ray prefab, level specifics, two planets and the player on
	// the first.
	public static Player Build(Sound.SoundEnvironment environment)
	{
		AddSound();
		GameObject cameraParent = Add("CameraParent", "Untagged", typeof(CameraMovement));
		GameObject camera = Add("Main Camera", "MainCamera", typeof(Camera), typeof(tk2dCamera));
		camera.transform.parent = cameraParent.transform;
		camera.transform.localPosition = new Vector3(0, 0, -10);
		GameObject flash = Add("Flash", "Untagged", typeof(SpriteRenderer));
		flash.GetComponent<SpriteRenderer>().enabled = false;
		flash.transform.parent = cameraParent.transform;
		Add("GameStatus", "GameStatus", typeof(PlayerHud));
		Add("PauseButton", "Untagged");
		GameObject panel = Add("LevelCompletePanel", "Untagged");
		panel.transform.parent = Add("LevelCompleteParent", "Untagged").transform;
		panel.SetActive(false);
		Add("TouchEventManager", "Untagged", typeof(TouchEventManager));
		Add("SwipeController", "Untagged", typeof(SwipeController));
		Resources.Register("PlasmaRay", Add("PlasmaRay", "Untagged", typeof(Rigidbody)));
		Add("LevelSpecifics", "Untagged", typeof(LevelSpecifics)).GetComponent<LevelSpecifics>().environment = environment;
		AddPlanet("Planet1", Vector3.zero, 20, false);
		AddPlanet("Planet2", new Vector3(40, 0, 0), 16, false);
		return AddPlayer(new Vector3(0, 10.5f, 0));
	}
}
