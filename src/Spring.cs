/*
 * Bounces a player in a planet status on collision. It adds a velocity change along the spring's
 * up axis plus a fifth of the movement vector, times JUMP_FORCE * 9.
 */
using UnityEngine;

public class Spring : Platform {

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.HasTag(Tag.PLAYER) && Utils.PlayerScript.GetStatus().IsInPlanet())
        {
            Utils.SoundScript.Play(Sound.Clips.SPRING);

            Utils.PlayerScript.JumpFree(0.5f);

            Vector3 loadedForce = ((transform.rotation * Vector3.up).normalized + Utils.PlayerScript.MovementVector() / 5) * Constants.JUMP_FORCE * 9;

            collision.rigidbody.AddForce(loadedForce, ForceMode.VelocityChange);

        }
    }
}
