// Plain stand-in for the iCloud key-value store (native plugin), in memory.
using System.Collections.Generic;

public static class iCloudKeyValueStore
{
	// Host API, not the plugin's: the store itself
	public static readonly Dictionary<string, int> Values = new();

	public static int GetInt(string key) => Values.TryGetValue(key, out int v) ? v : 0;

	public static void SetInt(string key, int value) => Values[key] = value;

	public static void DeleteAll() => Values.Clear();
}
