// Plain stand-in for Unity Ads (an ad service, not billing): answers as the host sets, records shows.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		// Host API, not Unity's: the answers given, and the placements shown in order
		public static bool Ready = true;
		public static ShowResult Result = ShowResult.Finished;
		public static readonly List<string> Shown = new();

		public static bool IsReady(string placementId) => Ready;

		// The video answers when it ends: here, on the next frame.
		public static void Show(string placementId, ShowOptions options)
		{
			Shown.Add(placementId);
			Debug.Log("Advertisement " + placementId + ": " + Result);
			new GameObject("Advertisement").AddComponent<Video>().options = options;
		}

		class Video : MonoBehaviour
		{
			public ShowOptions options;

			void Update()
			{
				options.resultCallback(Result);
				Destroy(gameObject);
			}
		}
	}
}
