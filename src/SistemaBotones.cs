/*
 * Runs the menu intro. The two side panels slide from off screen to x = ±16, the centre button and
 * the name leave, the star counts and world 2 lock are refreshed, and a close button fades in. The
 * static flag Config.animacionBotones records whether the intro has already played. When it is
 * set, Start places everything in its final layout at once. Otherwise the panels start at ±65 and
 * ColapsarRetardo runs Colapsar after 8 seconds. Colapsar sets the flag, initializes credits and
 * schedules MostrarCerrar.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SistemaBotones : MonoBehaviour {
	
	public GameObject	izquierdo;
	public GameObject	derecho;
	public GameObject	boton;
	public GameObject 	nombre;
	public GameObject 	cerrarJuego;
	
	void Start () {
		if (Config.animacionBotones) {
			boton.SetActive(false);
			nombre.SetActive(false);
			izquierdo.transform.position = new Vector3(-16f, 3f, 0f);
			derecho.transform.position = new Vector3(16f, 3f, 0f);
		} else {
			izquierdo.transform.position = new Vector3(-65f, 3f, 0f);
			derecho.transform.position = new Vector3(65f, 3f, 0f);
		}
		RefrescarMarcadores();
        // This lookup by name replaces any Inspector value, and MostrarCerrar skips the button
        // when it is null.
        cerrarJuego = GameObject.Find("Button_OFF");
		if (Config.animacionBotones) {
			Invoke("MostrarCerrar", 0.5f);
		}
		// This is scheduled on every start, but ColapsarRetardo ignores it once the flag is set,
		// so the intro does not replay.
		Invoke("ColapsarRetardo", 8f);
	}

	void Update () {
	}
	
	void Colapsar () {
        // DateTime.Parse throws on an unreadable string. When the local time is past the parsed
        // value, an analytics event is sent and the intro still continues.
        if (Config.SECURITY_EXP_TIME != null && System.DateTime.Now > DateTime.Parse(Config.SECURITY_EXP_TIME)) {
            FabricAnalyticsUtils.AndroidOldVersion();
        }
		Config.animacionBotones = true;
		Utils.SoundScript.Play("Anillo3");
		iTween.MoveTo(izquierdo, iTween.Hash("position", new Vector3(-16f, 3f, 0f), "time", 0.9, "easetype", iTween.EaseType.spring));
		iTween.MoveTo(derecho, iTween.Hash("position", new Vector3(16f, 3f, 0f), "time", 0.9, "easetype", iTween.EaseType.spring));
		iTween.MoveTo(boton, iTween.Hash("position", new Vector3(0f, 50f, 0f), "time", 0.7, "easetype", iTween.EaseType.spring));
		Invoke("OcultarNombre", 0.1f);
		RefrescarMarcadores();
		GameData.InitCredits();
		// Scheduled 1 s after the 0.9 s panel slide starts, so the close button appears just after
		// the panels settle.
		Invoke("MostrarCerrar", 1f);
	}
	
	void ColapsarRetardo () {
        if (!Config.animacionBotones) {
			Colapsar();
			}
	}

	void RefrescarMarcadores () {

		GameObject oLock = GameObject.Find("lock");
		if (oLock != null) {
			// With UNLOCK_ALL_LEVELS set, the lock is hidden even if world 2 is still locked.
			if (GameData.World2Unlocked() || Config.UNLOCK_ALL_LEVELS) {
				oLock.GetComponent<SpriteRenderer>().enabled = false;
			} else {
				oLock.GetComponent<SpriteRenderer>().enabled = true;
			}
		}
		// Each label is optional, and missing objects are skipped, so this also works in scenes
		// without them.
		if (GameObject.Find("TextWorld1") != null) {
			GameObject.Find("TextWorld1").GetComponent<Text>().text = GameData.GetWorldStars(1).ToString();
		}
		if (GameObject.Find("TextWorld2") != null) {
			GameObject.Find("TextWorld2").GetComponent<Text>().text = GameData.GetWorldStars(2).ToString();
		}
	}
	
	void OcultarNombre () {
		nombre.SetActive(false);
	}
	
	void MostrarCerrar () {
		if (cerrarJuego != null) {
			// Alpha drops to zero at once and then fades up over 0.5 s, so the close button
			// fades in rather than popping.
			cerrarJuego.GetComponent<Image>().CrossFadeAlpha(0.0f,0f,true);
			cerrarJuego.GetComponent<Image>().color = Color.white;
			cerrarJuego.GetComponent<Image>().CrossFadeAlpha(1.0f,0.5f,true);
			cerrarJuego.GetComponent<Button>().interactable = true;
		}
	}
}
