// Stand-in for the StartApp ad SDK: no ad is shown; each call writes one line to standard output.
using System;

namespace StartApp {

	public static class StartAppWrapper {

		public enum BannerType { AUTOMATIC }
		public enum BannerPosition { BOTTOM }

		public static void loadAd () {
			Console.WriteLine ("ad: interstitial loaded");
		}

		public static void showAd () {
			Console.WriteLine ("ad: interstitial shown");
		}

		public static void addBanner (BannerType type, BannerPosition position) {
			Console.WriteLine ("ad: banner added, " + type + ", " + position);
		}

		public static void removeBanner (BannerPosition position) {
			Console.WriteLine ("ad: banner removed, " + position);
		}
	}
}
