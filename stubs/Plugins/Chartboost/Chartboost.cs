// Stand-in for the Chartboost ad SDK: no ads are fetched or shown.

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
		public static void cacheInterstitial(CBLocation location) { }
		public static void showInterstitial(CBLocation location) { }
	}
}
