using UnityEngine;

/// <summary>
/// A plain banner on the end screen; never shown once ads are removed ("noAds" is 1).
/// </summary>
public class BannerAdHandler : MonoBehaviour
{
	internal static BannerAdHandler Instance;

	public GameObject go_banner;

	void Awake()
	{
		Instance = this;
	}

	public void ShowBannerAd()
	{
		if (PlayerPrefs.GetInt("noAds") == 1)
			return;
		go_banner.SetActive(true);
	}

	public void HideBannerAd()
	{
		go_banner.SetActive(false);
	}
}
