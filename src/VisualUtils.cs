using UnityEngine;
using System.Collections;

public static class VisualUtils
{
	public static void HidePause()
	{
		Hide("PauseButton");
	}

	public static void CreditsPopupHide()
	{
		Hide("CreditsPopup");
	}

	static void Hide(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go != null)
			go.SetActive(false);
	}

	// Frames and time both since the game started.
	public static float GetAverageFps()
	{
		return Time.time > 0 ? Time.frameCount / Time.time : 0;
	}

	// Blinks the renderer for a second, then destroys the object.
	public static IEnumerator BlinkDestroyC(Transform t)
	{
		Renderer r = t.GetComponent<Renderer>();
		for (int i = 0; i < 10; i++)
		{
			if (r != null)
				r.enabled = !r.enabled;
			yield return new WaitForSeconds(0.1f);
		}
		Object.Destroy(t.gameObject);
	}
}
