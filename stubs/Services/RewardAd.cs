// Stand-in for the rewarded-video ad service: a video is always there and always watched to the end.
using System;

public static class RewardAd
{
	public static BUY_ITEM_TYPE playItemType = BUY_ITEM_TYPE.NONE;

	public static bool IsAdInterstitialReward(string zone, VIDEO_REWARD_TYPE type)
	{
		return true;
	}

	public static void ShowVideoAds(string zone, Action<bool> result)
	{
		Console.Error.WriteLine("RewardAd.ShowVideoAds " + zone);
		result(true);
	}
}
