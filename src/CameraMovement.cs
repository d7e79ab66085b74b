/*
 * Places the camera rig each LateUpdate at the target, or at the point an ITargetable target
 * names, plus an offset that MoveCamera grows by moveStep per call. It also eases the camera
 * script's ZoomFactor toward a target zoom. SetTargetZoom without smoothing jumps there at once,
 * while the step and detail zooms leave the easing to LateUpdate. Rotation needs both a massive
 * planet and ROTATE mode, and then the rig turns with a Player target over its planet, if it has
 * one. The rig stays upright otherwise. With no target set before Start, the rig follows
 * Utils.Player.
 */
using UnityEngine;
using System.Collections;

// On the main camera's parent: follows a target, turns over massive planets, zooms.
public class CameraMovement : MonoBehaviour
{
	public enum Mode
	{
		FOLLOW,
		ROTATE
	}

	public GameObject target;
	public float zoomSpeed = 3f;
	public float zoomStep = 0.1f;
	public float detailZoom = 2.5f;
	public float moveStep = 5f;

	private float targetZoom;
	private bool rotate;
	private Vector3 offset;

	void Start ()
	{
		if (target == null)
			target = Utils.Player;
		targetZoom = Utils.CameraScript.ZoomFactor;
	}

	void LateUpdate ()
	{
		// Runs before the target check, so zoom keeps easing with no target; at 60 fps and
		// zoomSpeed 3 each frame closes 5% of the gap.
		Utils.CameraScript.ZoomFactor = Mathf.Lerp(Utils.CameraScript.ZoomFactor, targetZoom, Time.deltaTime * zoomSpeed);

		if (target == null)
			return;

		ITargetable t = target.GetComponent<ITargetable>();
		Vector3 p = t != null ? t.GetTarget() : target.transform.position;
		transform.position = new Vector3(p.x, p.y, transform.position.z) + offset;

		// Turned with the player over its planet, else upright.
		Player player = target.GetComponent<Player>();
		Vector3? planet = rotate && player != null ? player.GetPlanet() : null;
		transform.rotation = planet == null ? Quaternion.identity : Utils.RotationOverPlanet(planet.Value, target.transform.position);
	}

	public void SetTarget(GameObject newTarget)
	{
		target = newTarget;
	}

	public void SetCameraMode(bool isInMasive, Mode mode)
	{
		rotate = isInMasive && mode == Mode.ROTATE;
	}

	// At once: a pinch adds its change to the current zoom each frame.
	public void SetTargetZoom(float zoom)
	{
		SetTargetZoom(zoom, false);
	}

	public void SetTargetZoom(float zoom, bool smooth)
	{
		targetZoom = zoom;
		if (!smooth)
			Utils.CameraScript.ZoomFactor = zoom;
	}

	public void ZoomIn()
	{
		SetTargetZoom(targetZoom + zoomStep, true);
	}

	public void ZoomOut()
	{
		SetTargetZoom(targetZoom - zoomStep, true);
	}

	public void DetailZoom()
	{
		SetTargetZoom(detailZoom, true);
	}

	public void MoveCamera(Vector3 direction)
	{
		offset += direction * moveStep;
	}

	public void Flash()
	{
		Transform flash = transform.Search("Flash");
		if (flash != null)
			StartCoroutine(FlashC(flash.GetComponent<SpriteRenderer>()));
	}

	IEnumerator FlashC(SpriteRenderer flash)
	{
		flash.enabled = true;
		yield return new WaitForSeconds(0.1f);
		flash.enabled = false;
	}
}
