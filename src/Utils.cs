/*
 * Static helpers shared across the game. They cache references to the player, camera, HUD, sound
 * and cloud-sync objects, report the current level kind from its sound environment, and place or
 * compare objects around a planet's centre. Each cached property finds its object by tag or name
 * on first use and keeps it in a static field, so later calls skip the search. DestroyUtils
 * empties every cache so the next access searches again. The level checks are not cached and
 * search the scene on every call.
 */
using UnityEngine;

public class Utils 
{
	/// <summary>
	/// Caches filled on first access by the matching property and emptied by DestroyUtils.
	/// </summary>
	static GameObject player = null;
	static Player playerScript = null;
	static CameraMovement cameraMScript = null;
	static tk2dCamera cameraScript = null;
	static PlayerHud playerHudScript = null;
	static Sound soundScript = null;
	static iCloudUtils iCloudUtilsScript = null;
	
	public static void DestroyUtils()
	{
		player = null;
		playerScript = null;
		cameraMScript = null;
		cameraScript = null;
		playerHudScript = null;
		soundScript = null;
		iCloudUtilsScript = null;
	}

	public static GameObject Player
	{
		get{
			if(player == null)
			{
				if(Config.LOG) Debug.Log("Init Player");
				
				player = GameObject.FindGameObjectWithTag(Tag.PLAYER);
			}
			
			// With no object tagged as the player, the object tagged as the player head is used
			// instead.
			if(player == null)
			{
				if(Config.LOG) Debug.Log("Init Player with head");
				
				player = GameObject.FindGameObjectWithTag(Tag.PLAYER_HEAD);
			}
			
			return player;
		}
	}
	
	public static void ResetPlayer()
	{
		// Forces a new search by the player tag, then reads the Player component through the
		// Player property, which still tries the head tag if that search found nothing.
		player = GameObject.FindGameObjectWithTag(Tag.PLAYER);
		playerScript = Player.GetComponent<Player>();
	}
	
	public static Player PlayerScript
	{
		get{
			if(playerScript == null)
			{
				if(Config.LOG) Debug.Log("Init PlayerScript");
				
				playerScript = Player.GetComponent<Player>();
			}
			return playerScript;
		}
	}
	
	public static CameraMovement CameraMScript
    {
		get{
			if(cameraMScript == null)
			{
				if(Config.LOG) Debug.Log("Init CameraMScript");
				
				// The CameraMovement component sits on the main camera's parent, not on the camera
				// itself.
				cameraMScript = Camera.main.transform.parent.GetComponent<CameraMovement>();
			}
			return cameraMScript;
		}
	}
	
	public static tk2dCamera CameraScript
    {
		get{
			if(cameraScript == null)
			{
				if(Config.LOG) Debug.Log("Init CameraScript");
				
				cameraScript = Camera.main.GetComponent<tk2dCamera>();
			}
			return cameraScript;
		}
	}
	
	public static PlayerHud PlayerHudScript
    {    	
		get{
			// Any exception during the lookup, such as no object tagged GameStatus, returns null
			// instead, so callers must check for null.
			try
			{
				if(playerHudScript == null)
				{
					if(Config.LOG) Debug.Log("Init PlayerHudScript");
					
					playerHudScript = GameObject.FindGameObjectWithTag("GameStatus").GetComponent<PlayerHud>();
				}
				return playerHudScript;
			}
			catch
			{
				return null;
			}
		}
	}
	
	public static Sound SoundScript
    {
		get{
			if(soundScript == null)
			{
				if(Config.LOG) Debug.Log("Init SoundScript");
				
				GameObject s = GameObject.FindGameObjectWithTag(Tag.SOUND);
				soundScript = s.GetComponent<Sound>();
			}
			return soundScript;
		}
	}
	
	public static Sound.SoundEnvironment SoundEnvironment
	{
		get
		{
			// Searches for LevelSpecifics on every call; a scene without it counts as WELLCOME.
			GameObject level = GameObject.Find("LevelSpecifics");
			if(level == null)
			{
				return Sound.SoundEnvironment.WELLCOME;
			}
			
			return level.GetComponent<LevelSpecifics>().environment;
		}
	}
	
	public static bool IsBossLevel
	{
		get
		{
			// Each check reads SoundEnvironment up to twice, so it may search the scene twice.
			if(SoundEnvironment.Equals(Sound.SoundEnvironment.UNCHI) ||SoundEnvironment.Equals(Sound.SoundEnvironment.UNCHI2))
			{
				return true;
			}
			return false;
		}
	}
	
	public static bool IsMenu
	{
		get
		{ 
			if(SoundEnvironment.Equals(Sound.SoundEnvironment.MAPA) || SoundEnvironment.Equals(Sound.SoundEnvironment.WELLCOME))
			{
				return true;
			}
			return false;
		}
	}
	
	public static int GetWorld
	{
		get
		{
			// Only UNCHI2 and LEVEL2 are world 2; every other environment, menus included, reports
			// world 1.
			if(SoundEnvironment.Equals(Sound.SoundEnvironment.UNCHI2) || SoundEnvironment.Equals(Sound.SoundEnvironment.LEVEL2))
			{
				return 2;
			}
			return 1;
		}
	}
	
	public static float GetScreenSize()
	{
		// Unity reports a dpi of 0 when it is unknown, so an 8-inch diagonal is assumed, which
		// IsSmallScreen treats as large.
		if(Screen.dpi < 0.1f)
		{
			return  8;
		}
	
		float width = Screen.width / Screen.dpi;
		float height = Screen.height / Screen.dpi;
		
		// Diagonal in inches by Pythagoras. A 1080×1920 screen at 440 dpi is about 2.45 by 4.36
		// inches, giving about 5.0, which counts as small.
		float totalSize = width * width + height * height;
		totalSize = Mathf.Sqrt(totalSize);
		
		return totalSize;
	}
	
	public static bool IsOverInPlanet(Transform obj1, Transform obj2, Vector3 planet)
	{
		return IsOverInPlanet(obj1, obj2, planet,  0.2f);
	}
	
	/// <summary>
	/// obj1 is over obj2 when obj1's lower edge plus the tolerance is farther from the planet
	/// centre than obj2's upper edge. An edge is the centre distance minus or plus half of
	/// GetWorldUnits. Example: obj1 at 5 with size 1 and tolerance 0.2 gives 4.7; obj2 at 4 with
	/// size 1 gives 4.5, so obj1 is over.
	/// </summary>
	public static bool IsOverInPlanet(Transform obj1, Transform obj2, Vector3 planet, float tolerance)
	{		
		float obj1Distance = Vector3.Distance(obj1.position.IgnoreZ(), planet) - obj1.GetWorldUnits() / 2.0f + tolerance;
		float obj2Distance = Vector3.Distance(obj2.position.IgnoreZ(), planet) + obj2.GetWorldUnits() / 2.0f;
		
		if(obj1Distance > obj2Distance)
		{
			return true;
		}
		return false;
	}
	
	public static bool IsOverInPlanet(Vector3 obj1, Vector3 obj2, Vector3 planet)
	{
		// Compares centre distances only, with no sizes and no tolerance.
		float obj1Distance = Vector3.Distance(obj1.IgnoreZ(), planet);
		float obj2Distance = Vector3.Distance(obj2.IgnoreZ(), planet);
				
		if(obj1Distance > obj2Distance)
		{
			return true;
		}
		return false;
	}
	
	/**Check if the object is over the ray where hitpoint is the colission between player and ray**/
	public static bool IsOverInPlanetRay(Transform obj1, Vector3 hitPoint, Vector3 planet, float tolerance)
	{		
		float obj1Distance = Vector3.Distance(obj1.position.IgnoreZ(), planet) - obj1.GetWorldUnits() / 2.0f + tolerance;
		// The hit point is used as a bare distance, with no half size added on its side.
		float obj2Distance = Vector3.Distance(hitPoint.IgnoreZ(), planet);
		
		if(obj1Distance > obj2Distance)
		{
			return true;
		}
		return false;
	}
	
	public static bool IsOverInPlanetBCollider(Transform obj1, Transform obj2, Vector3 planet, float tolerance)
	{		
		// Same test as the four-argument IsOverInPlanet.
		float obj1Distance = Vector3.Distance(obj1.position.IgnoreZ(), planet) - obj1.GetWorldUnits() / 2.0f + tolerance;
		float obj2Distance = Vector3.Distance(obj2.position.IgnoreZ(), planet) + obj2.GetWorldUnits() / 2.0f;
		
		if(obj1Distance > obj2Distance)
		{
			return true;
		}
		return false;
	}
	
	public static Vector3 PositionOverPlanet(Transform planet, Transform objectToPos, float distance, float vOffset)
	{		
		// Direction out from the planet centre. If both share a position this is the zero vector
		// and the result is the planet centre.
		Vector3 up = (objectToPos.position - planet.position).normalized;
		// Puts the object's bottom on the surface plus distance and vOffset. A planet of size 4,
		// an object of size 1 and a distance of 0.5 give 2 + 0.5 + 0.5 = 3 units from the centre.
		Vector3 newPosition = planet.position + up * (planet.GetWorldUnits() / 2.0f + objectToPos.GetWorldUnits() / 2.0f + distance + vOffset);

		return newPosition;
	}
	
	public static Vector3 PositionOverPlanet(Transform planet, Transform objectToPos)
	{		
		return PositionOverPlanet(planet, objectToPos, 0f, 0f);
	}
	
	public static Quaternion RotationOverPlanet(Transform planet, Transform objectToPos)
	{
		return RotationOverPlanet(planet.position, objectToPos.position);
	}
	
	public static Quaternion RotationOverPlanet(Vector3 planet, Vector3 objectToPos)
	{
		// Turns local up to point away from the planet centre, so the object stands upright on the
		// surface.
		return Quaternion.FromToRotation(Vector3.up, objectToPos - planet);
	}

	public static void CustomAutomize(GameObject gameObject)
	{
		Debug.Log("Atomizer is disabled");
	}
	
	public static string FormatTime(float timecount)
	{
		// Example: 125.7 seconds gives 2 minutes and 5 seconds, shown as 02:05; the fraction is
		// dropped.
		float minutes = Mathf.Floor(timecount / 60);
        float seconds = Mathf.Floor(timecount % 60);
		
		string text = string.Format("{0:00}:{1:00}", minutes, seconds);
		
		return text;
	}
	
	public static void ICloudSync()
	{
		// Finds and caches the component on the object named ICloudUtils on first use; without
		// that object nothing is synced and a message is logged.
		if(iCloudUtilsScript == null)
		{
			if(Config.LOG) Debug.Log("Init ICloudUtilsScript");
			
			GameObject iCloud = GameObject.Find("ICloudUtils");
			
			if(iCloud == null)
			{
				Debug.Log("No iCloudUtilsScript");
				return;
			}
			
			iCloudUtilsScript = iCloud.GetComponent<iCloudUtils>();
		}
		
		iCloudUtilsScript.SyncWithCloud();
	}
	
	public static void DeleteICloudProgress()
	{
		// Same lazy lookup as ICloudSync; without the object nothing is deleted.
		if(iCloudUtilsScript == null)
		{
			if(Config.LOG) Debug.Log("Init ICloudUtilsScript");
			
			GameObject iCloud = GameObject.Find("ICloudUtils");
			
			if(iCloud == null)
			{
				Debug.Log("No iCloudUtilsScript");
				return;
			}
						
			iCloudUtilsScript = iCloud.GetComponent<iCloudUtils>();
		}
		
		iCloudUtilsScript.DeleteCloudData();
	}

	public static bool IsSmallScreen()
	{
		// A diagonal of 6 inches or less, exactly 6 included, counts as small.
		return	GetScreenSize() > 6?false:true;
	}
}
