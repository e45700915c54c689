// Stand-in for the Google Mobile Ads SDK's AdSize: the standard banner sizes in dp.
namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize(320, 50);
		public static readonly AdSize Leaderboard = new AdSize(728, 90);

		AdSize(int width, int height)
		{
			Width = width;
			Height = height;
		}

		public int Width { get; }

		public int Height { get; }
	}
}
