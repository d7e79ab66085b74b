/*
 * Gives an entering player the same bounce as Spring, but without Spring's planet-status check.
 */
using UnityEngine;

public class SpringSensor : MonoBehaviour
{

    void OnTriggerEnter(Collider other)
    {
        if (other.HasTag(Tag.PLAYER))
        {
            Utils.SoundScript.Play(Sound.Clips.SPRING);

            Utils.PlayerScript.JumpFree(0.5f);

            Vector3 loadedForce = ((transform.rotation * Vector3.up).normalized + Utils.PlayerScript.MovementVector() / 5) * Constants.JUMP_FORCE * 9;

            other.GetComponent<Rigidbody>().AddForce(loadedForce, ForceMode.VelocityChange);

        }
    }
}
