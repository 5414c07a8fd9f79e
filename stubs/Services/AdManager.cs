// Stand-in for the ad manager: no banner is shown, and a video is always there and watched to the end.
using System;

public class AdManager
{
	public static float GetBannerHeightInPixel()
	{
		return 0f;
	}

	public void ShowVideo(string zone, Action<bool> result, int index)
	{
		Console.Error.WriteLine("AdManager.ShowVideo " + zone);
		result(true);
	}
}
