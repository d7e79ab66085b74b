/*
 * Reads touch and keyboard input every frame and turns it into game actions. A two-finger pinch
 * sets the camera's target zoom through Utils.CameraMScript. A single new touch that is not on a
 * selected UI object raises the static OnClick event. Individual keys toggle Config and PlayerHud
 * flags, move or zoom the camera, load or reload levels, or clear saved data. The component keeps
 * no state of its own and reaches everything through the Utils and Config statics.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchEventManager : MonoBehaviour
{
	public delegate void ClickAction();
	/// <summary>
	/// Static, so subscribers hear taps without a reference to this component; it is raised at most
	/// once per touch, in its Began phase.
	/// </summary>
	public static event ClickAction OnClick;

	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update () 
	{
		// A pinch counts only when exactly two fingers are down and both moved this frame, so a
		// resting finger means no zoom.
		if(Input.touchCount == 2) 
		{
			if(Input.GetTouch(0).phase == TouchPhase.Moved) 
			{
				if(Input.GetTouch(1).phase == TouchPhase.Moved) 
				{		
					// Zoom is ignored when there is no player or while the player's status reports
					// static.
					if(Utils.Player == null || Utils.PlayerScript.GetStatus().IsStatic())
					{
						return;
					}
					
					Touch touchZero = Input.GetTouch(0);
					Touch touchOne = Input.GetTouch(1);
					
					Vector2 separation = touchZero.position - touchOne.position;
					// Subtracting each touch's deltaPosition gives its position last frame, so
					// this is the gap between the fingers one frame ago.
					Vector2 previousSeparation = touchZero.position - touchZero.deltaPosition - (touchOne.position - touchOne.deltaPosition);
					
					// Positive when the fingers spread apart, negative when they pinch together.
					float deltaMagnitudeDiff = separation.magnitude - previousSeparation.magnitude;
					
					// If there's no change in magnitude (2 fingers moving in parallel) don't change zoom
					if(Mathf.Abs(deltaMagnitudeDiff) > 1) 
					{
						// Converts pixels to zoom units. A 150-pixel spread becomes 150 / 900 * 6
						// = 1.0 added to the zoom.
						deltaMagnitudeDiff /= 900;
						deltaMagnitudeDiff *= 6;
						
						// Starts from the tk2d camera's current ZoomFactor, not the last target.
						// The result is clamped to 1.1–1.6 on screens up to 6 inches diagonal and
						// 0.9–1.5 on larger ones.
						float zoom = Mathf.Clamp(Utils.CameraScript.ZoomFactor + deltaMagnitudeDiff, Utils.IsSmallScreen() ? 1.1f : 0.9f,Utils.IsSmallScreen() ? 1.6f : 1.5f);
						
						if(Utils.CameraMScript != null)
						{
							Utils.CameraMScript.SetTargetZoom(zoom);
						}
					}
				}
			}
		}
		
		if(Input.touchCount == 1)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Began)
			{
				// check touch in ui
				EventSystem eventSystem = EventSystem.current;
				// A selected UI object means this touch belongs to the UI, so Update returns
				// without raising OnClick.
				if(eventSystem != null && eventSystem.currentSelectedGameObject != null)
				{
					if(Config.LOG) Debug.Log("ui click, ignore in game");

					return;
				}
			
				// The event is null while nobody has subscribed.
				if (OnClick != null)
				{					
					OnClick();
				}
			}
		}
		
		// The early returns above end Update, so on those frames none of these keys are checked.
		if(Input.GetKeyDown(KeyCode.L))
		{
			PlayerHud.laiaMode = !PlayerHud.laiaMode;
		}
		
		if(Input.GetKeyDown(KeyCode.C))
		{
			// Prefers an object named CheckPoint and falls back to Templo_salida, then moves the
			// player there.
			GameObject checkPoint = GameObject.Find("CheckPoint");
			if(checkPoint == null)
			{
				checkPoint = GameObject.Find("Templo_salida");
			}
			
			Utils.Player.transform.position = checkPoint.transform.position;
		}
		
		if(Input.GetKeyDown(KeyCode.Delete) || Input.GetKeyDown(KeyCode.Y))
		{
			Debug.Log("Clear progress");
			GameData.Clean();
		}
		
		if(Input.GetKeyDown(KeyCode.Z))
		{
			Debug.Log("Zoom");
			Utils.CameraMScript.DetailZoom();
		}
		
		if(Input.GetKeyDown(KeyCode.UpArrow))
		{
			Debug.Log("Move");
			Utils.CameraMScript.MoveCamera(Vector3.up);
		}
		
		if(Input.GetKeyDown(KeyCode.DownArrow))
		{
			Debug.Log("Move");
			Utils.CameraMScript.MoveCamera(Vector3.down);
		}
		
		if(Input.GetKeyDown(KeyCode.RightArrow))
		{
			Debug.Log("Move");
			Utils.CameraMScript.MoveCamera(Vector3.right);
		}
		
		if(Input.GetKeyDown(KeyCode.LeftArrow))
		{
			Debug.Log("Move");
			Utils.CameraMScript.MoveCamera(Vector3.left);
		}
		
		if(Input.GetKeyDown(KeyCode.Plus) || Input.GetKeyDown(KeyCode.KeypadPlus) || Input.GetKeyDown(KeyCode.Q))
		{
			Debug.Log("ZoomIn");
			Utils.CameraMScript.ZoomIn();
		}
		
		if(Input.GetKeyDown(KeyCode.Minus) || Input.GetKeyDown(KeyCode.KeypadMinus) || Input.GetKeyDown(KeyCode.A))
		{
			Debug.Log("ZoomOut");
			Utils.CameraMScript.ZoomOut();
		}
		
		if(Input.GetKeyDown(KeyCode.E))
		{
			Debug.Log("Event to all");
			GameObject[] enemys = GameObject.FindGameObjectsWithTag(Tag.ENEMY);
			foreach(GameObject e  in enemys)
			{
				// Sends to each enemy and all its children with 1.0 as the argument; objects with
				// no PlayerLandedInPlanet handler are skipped silently.
				e.BroadcastMessage("PlayerLandedInPlanet", 1.0f, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		if(Input.GetKeyDown (KeyCode.LeftControl) || Input.GetKeyDown (KeyCode.RightControl)) 
		{
			// A timeScale of exactly 0 counts as paused, so the key toggles between play and
			// pause.
			if(Time.timeScale == 0f)
			{
				Config.TimePlay();
			}
			else
			{
				Config.TimePause();
			}
		}
		
		if(Input.GetKeyDown(KeyCode.R))
		{
			Debug.Log("Record mode");
			Config.RECORD_MODE = ! Config.RECORD_MODE;
			// Level unlocking follows record mode, so turning record mode off also relocks levels
			// unlocked with U.
			Config.UNLOCK_ALL_LEVELS = Config.RECORD_MODE;
		}
		
		if(Input.GetKeyDown(KeyCode.U))
		{
			Debug.Log("Unlock all");
			Config.UNLOCK_ALL_LEVELS = true;
		}
		
		if(Input.GetKeyDown (KeyCode.M))
		{
			Debug.Log("Map");
			LevelConfig.LoadLevel("LevelSelectionN");
		}
		
		if(Input.GetKeyDown (KeyCode.K))
		{
			Debug.Log("Reload");
			LevelConfig.ReloadLevel();
		}
		
		if(Input.GetKeyDown (KeyCode.D))
		{
			Debug.Log("Debug");
			Config.DEBUG = !Config.DEBUG;
		}
		
		if(Input.GetKeyDown (KeyCode.F))
		{
			Debug.Log("Flash");
			Utils.CameraMScript.Flash();
		}
	}	
}
