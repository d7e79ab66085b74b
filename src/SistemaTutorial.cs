/*
 * Slides three panels to y = 0 with a spring ease, 0.6 s after the scene starts, keeping each
 * panel's x. A touch delivered as OnTouched, for example by MobileMouseMap's raycast, sends the
 * left and right panels up to y = 60 and the centre panel down to y = -60.
 */
using UnityEngine;

public class SistemaTutorial : MonoBehaviour {
	
	public GameObject	izquierdo;
	public GameObject	centro;
	public GameObject	derecho;
	
	void Start () {
		Colapsar();
	}

	void Update () {
	}
	
	void Colapsar () {
		// The target z is always 0, whatever the panel's starting depth.
		iTween.MoveTo(izquierdo, iTween.Hash("position", new Vector3(izquierdo.transform.position.x, 0f, 0f), "time", 0.9, "delay", 0.6f, "easetype", iTween.EaseType.spring));
		iTween.MoveTo(derecho, iTween.Hash("position", new Vector3(derecho.transform.position.x, 0f, 0f), "time", 0.9, "delay", 0.6f, "easetype", iTween.EaseType.spring));
		iTween.MoveTo(centro, iTween.Hash("position", new Vector3(centro.transform.position.x, 0f, 0f), "time", 0.9, "delay", 0.6f, "easetype", iTween.EaseType.spring));
	}
	
	void Escape () {
		// Escape reads each panel's x at touch time, so the panels leave vertically from where
		// they stand.
		iTween.MoveTo(izquierdo, iTween.Hash("position", new Vector3(izquierdo.transform.position.x, 60f, 0f), "time", 0.9, "easetype", iTween.EaseType.spring));
		iTween.MoveTo(derecho, iTween.Hash("position", new Vector3(derecho.transform.position.x, 60f, 0f), "time", 0.9, "easetype", iTween.EaseType.spring));
		iTween.MoveTo(centro, iTween.Hash("position", new Vector3(centro.transform.position.x, -60f, 0f), "time", 0.9, "easetype", iTween.EaseType.spring));
	}
	
	void OnTouched () {
		Escape();
	}
}
