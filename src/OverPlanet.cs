using UnityEngine;

// Stands upright over its parent planet.
public class OverPlanet : MonoBehaviour
{
	protected virtual void Start ()
	{
		if (transform.parent != null)
			transform.rotation = Utils.RotationOverPlanet(transform.parent, transform);
	}
}
