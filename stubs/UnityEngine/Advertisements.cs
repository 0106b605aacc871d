// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service that is not rebuilt here: a
// rewarded video is logged and always reported as watched to its end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public static void Show (string placementId, ShowOptions showOptions) {
			Debug.Log ("video ad " + placementId + " shown");
			showOptions.resultCallback (ShowResult.Finished);
		}
	}
}
