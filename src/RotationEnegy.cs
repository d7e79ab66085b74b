/*
 * When the player enters the trigger, adds a HingeJoint that connects this object to the player's
 * rigidbody, with a motor on the back axis (target velocity 100, force 20).
 */
using UnityEngine;

public class RotationEnegy : MonoBehaviour {

	private GameObject player;

	// Use this for initialization
	void Start () {
        player = GameObject.FindGameObjectWithTag("Player");
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag(Tag.PLAYER ) )
        {

            HingeJoint joint = gameObject.AddComponent<HingeJoint>();
            joint.anchor = Vector3.zero;
            joint.connectedBody = player.GetComponent<Rigidbody>();
            joint.axis = Vector3.back;
            // JointMotor is a struct, so this copy is edited and assigned back below; without that
            // assignment the changes are lost.
            JointMotor motor = joint.motor;
            motor.targetVelocity = 100;
            motor.force = 20;

            joint.motor = motor;
            joint.useMotor = true;

            
        }
    }

}
