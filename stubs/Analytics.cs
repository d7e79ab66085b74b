// Plain stand-in for Unity Analytics: records and logs custom events.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		// Host API, not Unity's: every custom event in order
		public static readonly List<(string Name, IDictionary<string, object> Data)> Events = new();

		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Events.Add((customEventName, eventData));
			Debug.Log("Analytics " + StandIns.Format(customEventName, eventData));
		}
	}
}
