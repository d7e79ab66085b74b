/*
 * Holds per-planet settings (mass flag, camera mode, allowed direction and scale) and resizes the
 * planet's atmosphere child to match. AdjustAtmosphere rescales the planet by scaleX10, gives it a
 * random rotation, then corrects the atmosphere's world size. KataKroker moves a planet with no
 * player on it out of the way, or otherwise broadcasts kill messages through its hierarchy.
 */
using UnityEngine;

public class Planet : MonoBehaviour {
  public enum Direction {
    RIGHT,
    LEFT,
    FREE
  }

  public bool isMasive;
  public CameraMovement.Mode cameraMode;

  public Direction direction = Direction.FREE;

  private float atmosSize = 12;
  private float defaulAtmosScale = 3f;

  [Range(3f, 30f)]
  public int scaleX10 = 10;

  public void AdjustAtmosphere() {
    Transform[] children = new Transform[transform.childCount];
    int i = 0;
    foreach (Transform child in transform) {
      children[i++] = child;
    }

    // Children are detached before scaling and reattached afterward, so they keep their world size
    // and are not turned by the random rotation; only the planet's own transform changes.
    transform.DetachChildren();

    // scaleX10 is in tenths, so 15 gives a uniform scale of 1.5.
    float scaleK = scaleX10 / 10f;
    // Ponemos la escala actualizada y le aplicamos una rotación para ver hacia donde apunta el veneno
    transform.localScale = new Vector3(scaleK, scaleK, scaleK);
    transform.Rotate(0, 0, Random.Range(0f, 360f));

    foreach (Transform child in children) {
      child.parent = transform;
    }

    float partSize = transform.GetWorldUnits();
    float initialAtmosSize = partSize + atmosSize;

    Transform atmos = transform.FindChildWithTag(Tag.ATMOS);
    atmos.Rotate(0, 0, Random.Range(0f, 360f));

    float currentAtmosSize = atmos.GetWorldUnits();

    // The target atmosphere is atmosSize (12) units wider than the planet. For example, with a
    // planet 5 wide the target is 17, and a non-massive planet whose atmosphere measures 17.05 is
    // left untouched.
    if (!isMasive && Mathf.Abs(currentAtmosSize - initialAtmosSize) < 0.1f) {
      return;
    }

    float multiMasive = isMasive ? 1.3f : 1f;

    // Example: a planet 5 wide with an atmosphere 20 wide gets scale 17/5 = 3.4, or 4.42 if
    // massive. A smaller atmosphere instead gets the default scale of 3 (3.9 if massive), unless
    // it already measures exactly 3 times the planet.
    if (currentAtmosSize >= initialAtmosSize) {
      atmos.SetScale(initialAtmosSize / partSize * multiMasive);
      Debug.Log("Atm fixed");
    } else if (!(currentAtmosSize / partSize).Equals(defaulAtmosScale)) {
      atmos.SetScale(defaulAtmosScale * multiMasive);
      Debug.Log("Atm fixed to default");
    }

  }

  public void KataKroker() {
    Transform player = transform.FindChildWithTag(Tag.PLAYER);
    if (player == null) {
      transform.position = new Vector3(-500, 0, 0);
    } else {
      gameObject.BroadcastMessage("Kill", SendMessageOptions.DontRequireReceiver);
      gameObject.BroadcastMessage("Catacroquer", SendMessageOptions.DontRequireReceiver);
    }
  }
}
