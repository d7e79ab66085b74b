// Plain stand-in for Unity's physics bodies and joints (not Unity's code); every body has mass 1.
namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic;
        // Gathered until the next step: acc is scaled by dt there, dv is not.
        internal Vector3 acc, dv;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode <= ForceMode.Acceleration) acc += force;
            else dv += force;
        }
    }

    public class ConstantForce : Component
    {
        public Vector3 force;
    }

    // Joints only hold their values.
    public class HingeJoint : Component
    {
        public Vector3 anchor, axis;
        public Rigidbody connectedBody;
        public JointMotor motor;
        public bool useMotor;
    }

    public struct JointMotor
    {
        public float targetVelocity, force;
    }
}
