/*
 * Persistent audio manager that survives scene loads and plays background music for each
 * environment plus one-shot effects. LevelStart decides whether an environment change needs a
 * music transition, stops whatever is playing and schedules PlayAmbient a second later.
 * PlayAmbient picks the track and records it in ambientAudio, which StopAmbient, PlayBaile,
 * FadeOut and the MUERTE effect later act on. Effects obey the global fx setting and a temporary
 * mute that each transition clears.
 */
using UnityEngine;
using System.Collections;
using System;

public class Sound : MonoBehaviour {
  public enum Clips {
    PERRO_DIES,
    PERRO_LOCO_DIES,
    TORO_DIES,
    DISCOVER,
    LUZ,
    RAY_HALO,
    RAY_SHOT,
    RAY_PRE,
    JUMP,
    POLILLA_DIES,
    COHETE_DIES,
    LAND,
    ATMOSPHERE,
    BUHO_DIES,
    BOOSTER,
    SPRING,
    DAMAGE,
    RAY_TELEKIN,
    METEOR,
    MINE,
    MUERTE,
    PEZ1,
    PEZ2,
    NANO,
    EXPULSAR,
    EXPULSADOR,
    QUEMARSE,
    CHIMENIN,
    NUBENEGRA,
    CABALLO,
    COLLECTOR_ESPECIAL,
    CAMPO_FUERZA,
    BLACK_HOLE,
    FUEGO_DRAGON,
    CREDIT
  }

  public enum SoundEnvironment {
    MAPA,
    WELLCOME,
    LEVEL,
    LEVEL2,
    UNCHI,
    UNCHI2,
    FINAL
  }

  public AudioSource introAudio;
  public AudioSource loopAudio;
  public AudioSource spaceAudio;
  public AudioSource spaceAudio2;
  public AudioSource mapAudio;
  public AudioSource wellcomeAudio;
  public AudioSource baileAudio;
  public AudioSource perroDiesAudio;
  public AudioSource toroDiesAudio;

  public AudioSource rayHaloAudio;
  public AudioSource rayShotAudio;
  public AudioSource rayPreAudio;

  public AudioSource luzAudio;
  public AudioSource discoverAudio;

  public AudioSource jumpAudio;
  public AudioSource landAudio;

  public AudioSource polillaAudio;
  public AudioSource coheteAudio;

  public AudioSource atmosAudio;

  public AudioSource buhoAudio;

  public AudioSource boosterAudio;
  public AudioSource springAudio;

  public AudioSource damageAudio;
  public AudioSource rayTelekinAudio;
  public AudioSource meteorAudio;
  public AudioSource mineAudio;

  public AudioSource muerteAudio;

  public AudioSource pez1Audio;
  public AudioSource pez2Audio;

  public AudioSource perro2Audio;
  public AudioSource perro3Audio;

  private AudioSource ambientAudio;

  public AudioSource fuegoAudio;
  public AudioSource fuegoAudio2;
  public AudioSource introDragonAudio;
  public AudioSource loopDragonAudio;

  public AudioSource nano1;
  public AudioSource nano2;
  public AudioSource expulsar;
  public AudioSource expulsador;
  public AudioSource quemarse;
  public AudioSource chimenin;
  public AudioSource nubenegra;
  public AudioSource caballo;

  public AudioSource collectorEspecial;

  public AudioSource campoFuerza;
  public AudioSource blackHole;
  public AudioSource fuegoDragon;
  public AudioSource finalAudio;
  public AudioSource credit;

  /// <summary>
  /// Cleared by TemporallyDisableEffects to silence most effects, though LUZ, DAMAGE and CREDIT
  /// still play. Only ResetInitialValues restores it, during a music transition.
  /// </summary>
  private bool effectsOn = true;

  /// <summary>
  /// The current environment, compared with the next one in LevelStart to decide whether the music
  /// must change.
  /// </summary>
  public SoundEnvironment environment = SoundEnvironment.LEVEL;

  // Use this for initialization
  void Awake() {
    // Keeps the same instance, and so the playing music, across scene loads.
    DontDestroyOnLoad(this.transform.gameObject);
  }

  private static bool IsMenu(SoundEnvironment environment) {
    if (environment.Equals(SoundEnvironment.WELLCOME) || environment.Equals(SoundEnvironment.MAPA)) {
      return true;
    }
    return false;
  }

  /// <summary>
  /// Only a move between the two menu environments, WELLCOME and MAPA, keeps the current music; for
  /// example, MAPA to LEVEL returns true.
  /// </summary>
  public static bool ShouldMakeTrans(SoundEnvironment prev, SoundEnvironment current) {
    if (IsMenu(prev) && IsMenu(current)) {
      return false;
    }
    return true;
  }

  public void LevelStart(SoundEnvironment newEnvironment) {
    if (ShouldMakeTrans(environment, newEnvironment)) {
      if (ambientAudio != null && ambientAudio.isPlaying) {
        Debug.Log("Paro sonido brusco");
        ambientAudio.Stop();
      }  
      if (introAudio.isPlaying) {
        introAudio.Stop();
      }
      if (introDragonAudio.isPlaying) {
        introDragonAudio.Stop();
      }
      this.ResetInitialValues();
      this.environment = newEnvironment;

      // The environment is updated before this check, so with music off the next transition
      // comparison still sees the new environment.
      if (!Config.musicOn)
        return;

      // Playback starts one second after the stop, leaving a short gap between tracks.
      Invoke("PlayAmbient", 1f);
    } else {
      this.environment = newEnvironment;
    }
  }

  void Update() {
    // Fades the intro in by 0.005 per frame, so from 0 it reaches full volume after about 200
    // frames; the speed therefore depends on frame rate.
    if (introAudio.isPlaying && introAudio.volume < 1) {
      introAudio.volume += 0.005f;
    }
  }

  public void PlayUnchi() {
    if (!Config.musicOn)
      return;

    loopAudio.loop = true;
    float delay = 0;
    introAudio.volume = 1;
    introAudio.PlayDelayed(delay);
    // The loop is scheduled to start exactly when the intro clip ends, so the two play back to
    // back.
    loopAudio.PlayDelayed(delay + introAudio.clip.length);

    // The loop, not the intro, is recorded as the ambient track, which is why StopAmbient and
    // LevelStart stop the intro separately.
    ambientAudio = loopAudio;
  }

  public void PlayUnchiDragon() {
    if (!Config.musicOn)
      return;

    loopDragonAudio.loop = true;
    float delay = 0;
    introDragonAudio.volume = 1;
    introDragonAudio.PlayDelayed(delay);
    // Uses the same intro-then-loop scheduling as PlayUnchi, with the dragon pair.
    loopDragonAudio.PlayDelayed(delay + introDragonAudio.clip.length);

    ambientAudio = loopDragonAudio;
  }

  public void PlayAmbient() {
    switch (this.environment) {
      case SoundEnvironment.WELLCOME:
        ambientAudio = wellcomeAudio;
        // The welcome track starts two seconds later, on top of LevelStart's one-second Invoke
        // delay.
        wellcomeAudio.PlayDelayed(2);
        break;
      case SoundEnvironment.MAPA:
        ambientAudio = mapAudio;
        mapAudio.Play();
        break;
      case SoundEnvironment.LEVEL:
        PlaySpace(1);
        break;
      case SoundEnvironment.LEVEL2:
        PlaySpace(2);
        break;
      case SoundEnvironment.UNCHI:
        PlayUnchi();
        break;
      case SoundEnvironment.UNCHI2:
        PlayUnchiDragon();
        break;
      case SoundEnvironment.FINAL:
        ambientAudio = finalAudio;
        finalAudio.Play();
        break;
    } 

    // Ambient music settles at 0.8 volume, whichever branch chose the track.
    ambientAudio.volume = 0.8f;
  }

  public void StopAmbient() {
    ambientAudio.Stop();

    if (introAudio.isPlaying) {
      introAudio.Stop();
    }
    if (introDragonAudio.isPlaying) {
      introDragonAudio.Stop();
    }
  }

  public void PlaySpace(int world) {
    if (!Config.musicOn)
      return;

    // The integer Range(0, 2) returns 0 or 1, giving an even choice between the two tracks of each
    // world.
    int rand = UnityEngine.Random.Range(0, 2);
    if (world == 1) {
      ambientAudio = spaceAudio;
      if (rand > 0) {
        ambientAudio = spaceAudio2;
      }
    }

    if (world == 2) {
      ambientAudio = fuegoAudio;
      if (rand > 0) {
        ambientAudio = fuegoAudio2;
      }
    }
    
    // Stops the unchi loop that PlayUnchi may have scheduled, so it does not play over the space
    // or fire music.
    loopAudio.loop = false;
    loopAudio.Stop();
    
    ambientAudio.loop = true;
    ambientAudio.Play();
  }

  public void PlayBaile() {
    if (!Config.musicOn)
      return;

    baileAudio.Play();
    // The dance track replaces the ambient music, which is stopped rather than faded.
    ambientAudio.Stop();
  }

  /// <summary>
  /// Effects require the global fx setting. Each clip maps to one AudioSource, except PERRO_DIES
  /// and NANO, which pick one of two at random.
  /// </summary>
  public void Play(Clips clip) {
    if (!Config.fxOn)
      return;

    if (!this.effectsOn && !clip.Equals(Clips.LUZ)
        && !clip.Equals(Clips.DAMAGE) && !clip.Equals(Clips.CREDIT)) {
      return;
    }

    switch (clip) {
      case Clips.PERRO_DIES:
        // Picks one of two dog death sounds at random: 0 plays perro3Audio and 1 plays
        // perro2Audio.
        int rand = UnityEngine.Random.Range(0, 2);
        if (rand < 1)
          perro3Audio.Play();
        else
          perro2Audio.Play();
        break;
      case Clips.PERRO_LOCO_DIES:
        perroDiesAudio.Play();
        break;
      case Clips.TORO_DIES:
        toroDiesAudio.Play();
        break;
      case Clips.POLILLA_DIES:
        polillaAudio.Play();
        break;
      case Clips.COHETE_DIES:
        coheteAudio.Play();
        break;
      case Clips.BUHO_DIES:
        buhoAudio.Play();
        break;
      case Clips.RAY_HALO:
        rayHaloAudio.Play();
        break;
      case Clips.RAY_SHOT:
        rayShotAudio.Play();
        break;
      case Clips.RAY_PRE:
        rayPreAudio.Play();
        break;
      case Clips.LUZ:
        luzAudio.Play();
        break;
      case Clips.DISCOVER:
        discoverAudio.Play();
        break;
      case Clips.JUMP:
        jumpAudio.Play();
        break;
      case Clips.LAND:
        landAudio.Play();
        break;
      case Clips.ATMOSPHERE:
        atmosAudio.Play();
        break;
      case Clips.BOOSTER:
        boosterAudio.Play();
        break;
      case Clips.SPRING:
        springAudio.Play();
        break;
      case Clips.DAMAGE:
        damageAudio.Play();
        break;
      case Clips.RAY_TELEKIN:
        rayTelekinAudio.Play();
        break;
      case Clips.METEOR:
        meteorAudio.Play();
        break;
      case Clips.MINE:
        mineAudio.Play();
        break;

      case Clips.MUERTE:
        muerteAudio.Play();
        if (ambientAudio != null) {
          // Halves the music each time a death sound plays, for example from 0.8 to 0.4. It stays
          // lowered until something sets the volume again, such as PlayAmbient.
          ambientAudio.volume = ambientAudio.volume / 2;
        }
        break;
      case Clips.PEZ1:
        pez1Audio.Play();
        break;
      case Clips.PEZ2:
        pez2Audio.Play();
        break;

      case Clips.NANO:
        int rand2 = UnityEngine.Random.Range(0, 2);
        if (rand2 > 0)
          nano1.Play();
        else
          nano2.Play();
        break;
      case Clips.QUEMARSE:
        quemarse.Play();
        break;
      case Clips.EXPULSAR:
        expulsar.Play();
        break;
      case Clips.EXPULSADOR:
        expulsador.Play();
        break;
      case Clips.CHIMENIN:
        chimenin.Play();
        break;
      case Clips.NUBENEGRA:
        nubenegra.Play();
        break;
      case Clips.CABALLO:
        caballo.Play();
        break;
      case Clips.COLLECTOR_ESPECIAL:
        collectorEspecial.Play();
        break;
      case Clips.CAMPO_FUERZA:
        campoFuerza.Play();
        break;
      case Clips.BLACK_HOLE:
        blackHole.Play();
        break;
      case Clips.FUEGO_DRAGON:
        fuegoDragon.Play();
        break;
      case Clips.CREDIT:
        credit.Play();
        break;
      default:
        break;
    }
  }

  public void Play(string clipName) {
    if (!Config.fxOn)
      return;

    // Looks up a child named after the clip and plays its AudioSource; an unknown name is silently
    // ignored.
    Transform t = transform.FindChild(clipName);
    if (t == null)
      return;
      
    t.GetComponent<AudioSource>().Play();
  }

  /// <summary>
  /// Lasts until the next music transition through LevelStart resets it.
  /// </summary>
  public void TemporallyDisableEffects() {
    this.effectsOn = false;
  }

  public void FadeOut() {
    if (ambientAudio == null) {
      return;
    }
    StartCoroutine(FadeOut(ambientAudio));
  }

  /// <summary>
  /// Lowers the volume by 0.04 every 0.02 seconds, so from 0.8 the track reaches silence after
  /// about 20 steps (roughly 0.4 seconds) and is then stopped.
  /// </summary>
  IEnumerator FadeOut(AudioSource audio) {
    while (audio.volume > 0) {
      yield return new WaitForSeconds(.02f);
      audio.volume -= .04f;
    }
    audio.Stop();
  }

  private void ResetInitialValues() {
    this.effectsOn = true;
  }
}
