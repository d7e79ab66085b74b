using UnityEngine;

// Something the camera can follow.
public interface ITargetable
{
	Vector3 GetTarget();
}
