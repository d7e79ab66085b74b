/*
 * Counts the atmosphere triggers it is inside, up on enter and down on exit, so isInAtm holds
 * while it overlaps any of them.
 */
using UnityEngine;

// Only harmful inside an atmosphere.
public class Asteroid : MonoBehaviour
{
	private int atmospheres;

	public bool isInAtm()
	{
		return atmospheres > 0;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.HasTag(Tag.ATMOS))
			atmospheres++;
	}

	void OnTriggerExit(Collider other)
	{
		if (other.HasTag(Tag.ATMOS))
			atmospheres--;
	}

	public void Kill()
	{
		Destroy(gameObject);
	}
}
