/*
 * When the first touch lifts, casts a ray from the main camera through that screen point and sends
 * OnTouched to whatever collider it hits.
 */
using UnityEngine;

public class MobileMouseMap : MonoBehaviour {
	
	void Update () {
		if(Input.touchCount > 0)
		{
			Vector2 touchPosition = Input.GetTouch(0).position;
			
			TouchPhase phase = Input.GetTouch(0).phase;
			
			if (phase.Equals(TouchPhase.Ended)) {
				Ray ray = Camera.main.ScreenPointToRay(touchPosition);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit)) {
					hit.collider.gameObject.SendMessage("OnTouched");
				}
			}
		}
	}
}
