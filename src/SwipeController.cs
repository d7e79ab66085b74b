/*
 * Turns a fast single-finger swipe into a shot. It records where and when the first touch began,
 * and when that touch ends it sends the player a Fire message with the swipe vector, but only if
 * the player is in space.
 */
using UnityEngine;

public class SwipeController : MonoBehaviour {
  
  private Vector2 startPosition;
  private float startTime;
  private GameObject player;

  void Start() {
    player = GameObject.FindWithTag("Player");
  }
  
  void Update() {
    if (Input.touchCount > 0) {
      Debug.Log(Input.GetTouch(0).phase);
    }

    if (Input.touchCount > 0) {
      if (Input.GetTouch(0).phase == TouchPhase.Ended) {
        Vector2 touchPosition = Input.GetTouch(0).position;
        Vector2 movement = touchPosition - startPosition;

        float distance = Mathf.Sqrt(Mathf.Pow(movement.x, 2) + Mathf.Pow(movement.y, 2));
        float time = Time.time - startTime;

        float speed = distance / time;
        Debug.Log("Distance:" + distance + "speed:" + speed);
        // A swipe counts only if it covers more than 80 pixels at over 500 pixels per second. For
        // example, 120 pixels in 0.2 seconds gives 600 and fires.
        if (distance > 80 && speed > 500) {
          if (player.GetComponent<Player>().IsInSpace()) {
            player.SendMessage("Fire", new Vector3(movement.x, movement.y, 0));
          }
        }
      }
    }

    if (Input.touchCount > 0) {
      if (Input.GetTouch(0).phase == TouchPhase.Began) {
        startPosition = Input.GetTouch(0).position;
        startTime = Time.time;
      }
    }
  }
}
