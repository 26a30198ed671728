// Stand-in for the Chartboost ad SDK: no ads are fetched or shown; the requests are recorded.
using System.Collections.Generic;

namespace ChartboostSDK
{
	public sealed class CBLocation
	{
		public static readonly CBLocation TurnComplete = new CBLocation("Turn Complete");
		readonly string name;
		CBLocation(string name) { this.name = name; }
		public override string ToString() { return name; }
	}

	public static class Chartboost
	{
		public static readonly List<string> Cached = new List<string>();
		public static readonly List<string> Shown = new List<string>();

		public static void cacheInterstitial(CBLocation location) { Cached.Add(location.ToString()); }
		public static void showInterstitial(CBLocation location) { Shown.Add(location.ToString()); }
	}
}
