/*
 * Orbits the object around its parent's position at rotationPerSecond degrees per second about the
 * view axis. When it hits a planet or planetoid, it spawns a BigExplosion, broadcasts kill
 * messages through its hierarchy and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class RotatingPlanet : MonoBehaviour {
  
  public bool isRotating;
  public float rotationPerSecond = 1f;
  private Vector3 rotationCenter;
  private bool performanceFlag = true;
  
  void Start() {
    if (isRotating && performanceFlag) {
      // The center is captured once at Start, so if the parent moves later the orbit does not
      // follow.
      rotationCenter = transform.parent.position;
    }
    performanceFlag = !performanceFlag;
  }
  
  void Update() {
    if (isRotating) {
      transform.RotateAround(rotationCenter, Vector3.back, rotationPerSecond * Time.deltaTime);
    }
  }

  private IEnumerator DestroyCoroutine() {
    Instantiate(Resources.Load("BigExplosion"), transform.position + Vector3.back * 2f, Quaternion.identity);
    gameObject.BroadcastMessage("Kill", SendMessageOptions.DontRequireReceiver);
    gameObject.BroadcastMessage("Catacroquer", SendMessageOptions.DontRequireReceiver);
    Destroy(gameObject);
    yield return null;
  }

  void OnCollisionEnter(Collision collision) {    
    if (collision.gameObject.CompareTag(Tag.PLANET) || collision.gameObject.CompareTag(Tag.PLANETOID)) {
      Debug.Log("Catacroquer");
      StartCoroutine(DestroyCoroutine());
    }
  }
}
