/*
 * Adds Transform, Collision, Collider and Vector3 helpers: depth-first child lookups, sprite-aware
 * height and scaling, parent component access, planet lookups, tag tests and Z flattening. The
 * sizing helpers use catch blocks to fall back to plain scale values, and they log only when
 * Config.LOG is set. The planet lookups search the scene for every object tagged Tag.PLANET on
 * each call.
 */
using UnityEngine;

public static class Extensions
{
	// Search child
	public static Transform Search(this Transform target, string name)
    {
        // The search is depth-first pre-order: the target is checked first, then each child
        // subtree in index order, and the first match wins.
        if(target.name == name) return target;
 
        for(int i = 0; i < target.childCount; ++i)
        {
            var result = Search(target.GetChild(i), name);
 
            if(result != null)
                return result;
        }
 
        return null;
    }
	
	public static Transform FindChildWithTag(this Transform target, string tag)
    {
        // This uses the same traversal as Search but compares the tag instead of the name.
        if(target.tag == tag) return target;
 
        for(int i = 0; i < target.childCount; ++i)
        {
            var result = FindChildWithTag(target.GetChild(i), tag);
 
            if(result != null)
                return result;
        }
 
        return null;
    }
	
	// scale from sprite size
	public static float GetWorldUnits(this Transform target)
	{
		// Bounds extents are half sizes, so they are doubled and multiplied by lossyScale.y; for
		// example, extents.y 0.5 and lossyScale.y 3 give 3. Any exception falls back to
		// lossyScale.y.
		try
		{
			if(target.GetComponents<SpriteRenderer>().Length > 0)
			{
				Sprite spr =  target.GetComponent<SpriteRenderer>().sprite;
				return spr.bounds.extents.y * 2 * target.lossyScale.y;
			}
			else 
				return target.lossyScale.y;
		}
		catch 
		{
			if(Config.LOG) Debug.Log("Catch: GetWorldUnits");
			
			return target.lossyScale.y;
		}
	}
	
	// change scale based on sprite size
	public static void SetScale(this Transform target, float scale)
	{	
		Sprite spr;
		
		try
		{
			spr =  target.GetComponent<SpriteRenderer>().sprite;
			// A null sprite is turned into an exception so that the catch handles it like a
			// missing renderer and applies the scale uniformly to all three axes.
			if (spr == null) throw new System.NullReferenceException();
		}
		catch 
		{
			target.localScale = new Vector3(scale, scale, scale);
			
			if(Config.LOG) Debug.Log("Catch: SetScale");
			
			return;
		}
		
		float parentExtents = 1;
		
		try //fail on no sprite parent (G, Hole)
		{
			parentExtents = target.parent.GetComponent<SpriteRenderer>().sprite.bounds.extents.y;
		}
		catch 
		{
			if(Config.LOG) Debug.Log("Catch: Parent is not a sprite");
		}

		// The sprite's height becomes scale times the parent sprite's height; for example, scale
		// 0.5, parent extents 2 and own extents 1 give 1. Z is kept, and with no parent sprite
		// parentExtents stays 1.
		float newScale = scale * parentExtents / spr.bounds.extents.y;
		
		target.localScale = new Vector3(newScale,newScale,target.localScale.z); 
	}
	
	public static T GetParentScript<T>(this Transform target) where T : Component
	{
		// If the parent has no T component, GetComponent returns null and the cast yields null.
		return (T)( target.parent.gameObject.GetComponent(typeof(T)) ); // generics only for Components
	}
	
	
	/* Planets manipulation */
	public static Vector3 GetClosestPlanetPosition(this Transform target)
	{
		return target.GetClosestPlanet().position;
	}
	
	public static Transform GetClosestPlanet(this Transform target)
	{
		GameObject[] gos = GameObject.FindGameObjectsWithTag(Tag.PLANET);
		
		// Only planets closer than 1000 units can win; with none in range the result is null,
		// which GetClosestPlanetPosition dereferences.
		float closestDistance = 1000;
		Transform closestObject = null;
		
		foreach (GameObject go in gos) 
		{
			float currentDistance = Vector3.Distance(target.position, go.transform.position);
			if (currentDistance < closestDistance)
			{
				closestObject = go.transform;
				closestDistance = currentDistance;
			} 
		}
		return closestObject;
	}
	
	public static Transform GetClosestPlanetXAxis(this Transform target, float modificador)
	{
		GameObject[] gos = GameObject.FindGameObjectsWithTag(Tag.PLANET);
		
		float closestDistance = 1000;
		Transform closestObject = null;
		
		foreach (GameObject go in gos) 
		{
			// The difference is signed, so planets to the left are negative and always pass the
			// comparison below.
			float currentDistanceX = go.transform.position.x - target.position.x;
			
			if (currentDistanceX < closestDistance)
			{
				// Planets left of target.x + modificador are never chosen; those also right of
				// -400 and not visible receive KataKroker. For example, with target x 10 and
				// modificador 5, a planet at 12 is skipped and one at 20 wins with offset 10.
				if(go.transform.position.x < target.position.x + modificador)
				{
					if(go.transform.position.x > -400f && !go.GetComponent<Renderer>().isVisible)
					{
						go.SendMessage("KataKroker",SendMessageOptions.DontRequireReceiver);
					}
				}
				else
				{
					closestObject = go.transform;
					closestDistance = currentDistanceX;
				}
				
			} 
		}
		
		return closestObject;
	}
	
	//tag
	public static bool HasTag(this Collision collision, string tag)
	{
		return collision.gameObject.CompareTag(tag);	
	}
	
	public static bool HasTag(this Collision collision, params string[] tags) 
	{
		for(int i = 0; i < tags.Length; i++)
		{
			// This returns on the first matching tag, and an empty tags array yields false.
			if(collision.gameObject.CompareTag(tags[i]))
				return true;
		}
		
		return false;
	}
	
	public static bool HasTag(this Collider other, params string[] tags) 
	{
		for(int i = 0; i < tags.Length; i++)
		{
			if(other.CompareTag(tags[i]))
				return true;
		}
		
		return false;
	}
	
	public static bool HasParentTag(this Transform target, string tag)
	{
		// Only the immediate parent is checked, not further ancestors.
		if(target.parent == null) return false;
		
		if (target.parent.gameObject.CompareTag(tag))
			return true;
		
		return false;
	}

	public static Vector3 IgnoreZ(this Vector3 vector)
	{
		return new Vector3(vector.x, vector.y, 0);
	}
}
