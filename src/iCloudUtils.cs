using System;
using UnityEngine;

// On the object named ICloudUtils: keeps the stars in step with iCloud.
public class iCloudUtils : MonoBehaviour
{
	// The higher value of each stars key goes to both sides.
	public void SyncWithCloud()
	{
		for (int world = 1; world <= 2; world++)
		{
			for (int level = 1; level <= GameData.LEVELS; level++)
			{
				string key = GameData.GetStarsKey(world, level);
				int stars = Math.Max(PlayerPrefs.GetInt(key), iCloudKeyValueStore.GetInt(key));
				if (stars > 0)
				{
					PlayerPrefs.SetInt(key, stars);
					iCloudKeyValueStore.SetInt(key, stars);
				}
			}
		}
	}

	public void DeleteCloudData()
	{
		iCloudKeyValueStore.DeleteAll();
	}
}
