// Plain stand-in for Fabric Answers: records and logs each event.
using System.Collections.Generic;
using UnityEngine;

namespace Fabric.Answers
{
	public static class Answers
	{
		// Host API, not Fabric's: every call in order; Method is the called method's name
		public static readonly List<(string Method, string Name, double? Score, bool? Success, Dictionary<string, object> Attributes)> Events = new();

		public static void LogLevelStart(string levelName, Dictionary<string, object> customAttributes)
		{
			Add("LogLevelStart", levelName, null, null, customAttributes);
		}

		public static void LogLevelEnd(string levelName, double? score, bool? success, Dictionary<string, object> customAttributes)
		{
			Add("LogLevelEnd", levelName, score, success, customAttributes);
		}

		public static void LogCustom(string eventName, Dictionary<string, object> customAttributes)
		{
			Add("LogCustom", eventName, null, null, customAttributes);
		}

		static void Add(string method, string name, double? score, bool? success, Dictionary<string, object> attrs)
		{
			Events.Add((method, name, score, success, attrs));
			Debug.Log("Answers." + method + " " + StandIns.Format(name, attrs) + (score.HasValue ? " score=" + score + " success=" + success : ""));
		}
	}
}
