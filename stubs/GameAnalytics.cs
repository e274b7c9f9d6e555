// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): progression events are kept in order
// where the host can read them. Nothing is sent.
using System.Collections.Generic;

namespace GameAnalyticsSDK {
	public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

	public static class GameAnalytics {
		public static List<string> events = new List<string>();
		public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02, int score) =>
			events.Add($"{status} {progression01} {progression02} {score}");
	}
}
