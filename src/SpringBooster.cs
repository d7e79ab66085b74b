/*
 * Launches an entering player with an impulse of boostImpulse along this object's up axis.
 */
using UnityEngine;

public class SpringBooster : OverPlanet
{

    public float boostImpulse;

    // Update is called once per frame
    void Update ()
	{
        
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.HasTag(Tag.PLAYER))
        {

            Utils.SoundScript.Play(Sound.Clips.SPRING);

            Utils.PlayerScript.JumpFree(0.5f);



            Vector3 direction = transform.rotation * Vector3.up;

            // Transfer is sent first, and then both velocities are cleared. This makes the launch
            // independent of the player's prior motion.
            other.SendMessage("Transfer");
            // inercia bajo cero
            other.GetComponent<Rigidbody>().velocity = Vector3.zero;
            other.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            other.attachedRigidbody.AddForce(direction * boostImpulse, ForceMode.Impulse);

        }
    }

}
