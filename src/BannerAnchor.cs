// Keeps the layout clear of the ad banner.
using UnityEngine;

public class BannerAnchor : MonoBehaviour
{
	public static bool BannerActive
	{
		get { return AdManager.GetBannerHeightInPixel() > 0; }
	}
}
