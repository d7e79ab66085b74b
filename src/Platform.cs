/*
 * A platform above a planet whose physical collision with the player is off by default and
 * switched on on demand. SetCollider enables it for one second. The colliderActive flag mirrors
 * the ignore state so that DeactivateCollider can skip redundant calls.
 */
using UnityEngine;
using System.Collections;

public class Platform : OverPlanet {

  private bool hadCollided = false;
  private bool colliderActive;
  private SpriteRenderer spriteRenderer;

  protected override void Start() {
    base.Start();
    // Forced solid so the player can stand on it once collisions are enabled; the line below
    // starts with them ignored.
    GetComponent<Collider>().isTrigger = false;

    spriteRenderer = transform.GetComponent<SpriteRenderer>();
    Physics.IgnoreCollision(GetComponent<Collider>(), Utils.Player.GetComponent<Collider>(), true);
  }

  public void SetCollider() {
    // Cancels any pending one-second timer, so repeated calls restart the window instead of
    // stacking.
    StopAllCoroutines();
    StartCoroutine(SetColliderC());
  }

  private IEnumerator SetColliderC() {
    ActivateCollider();
    yield return new WaitForSeconds(1);
    // If the player landed within that second, the collider is left on, and OnCollisionExit turns
    // it off once the player leaves.
    if (!hadCollided) {
      DeactivateCollider();
    }
  }

  void OnCollisionEnter(Collision collision) {
    if (collision.HasTag(Tag.PLAYER)) {
      hadCollided = true;
    }
  }

  void OnCollisionExit(Collision collision) {
    if (collision.HasTag(Tag.PLAYER)) {
      DeactivateCollider();
      hadCollided = false;
    }
  }

  void ActivateCollider() {
    Physics.IgnoreCollision(GetComponent<Collider>(), Utils.Player.GetComponent<Collider>(), false);
    this.colliderActive = true;

    if (Config.PLATFORM_DEBUG && spriteRenderer != null) {
      spriteRenderer.color = Color.red;
    }
  }

  public void DeactivateCollider() {
    if (!colliderActive) {
      return;
    }
    Physics.IgnoreCollision(GetComponent<Collider>(), Utils.Player.GetComponent<Collider>(), true);
    this.colliderActive = false;

    if (Config.PLATFORM_DEBUG && spriteRenderer != null) {
      spriteRenderer.color = Color.white;
    }
  }

  public bool IsColliderActive() {
    return this.colliderActive;
  }

  public void ResetPlatform() {
    Physics.IgnoreCollision(GetComponent<Collider>(), Utils.Player.GetComponent<Collider>(), true);
    this.colliderActive = false;
    hadCollided = false;
  }
}
