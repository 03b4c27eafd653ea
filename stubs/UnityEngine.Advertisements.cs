// Stand-in for Unity Ads (UnityEngine.Advertisements): there is no ad to show, so Show prints the
// placement and reports it finished, or the result that a test sets.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		internal static ShowResult result = ShowResult.Finished;

		public static void Show(string placementId, ShowOptions options)
		{
			Engine.Log("Ad shown: " + placementId);
			options.resultCallback(result);
		}
	}
}
