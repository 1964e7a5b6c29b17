using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the feature UI that the store, ad and recording scripts reach, and the rewarded video
/// buttons.
/// </summary>
public class FeatureHandler : MonoBehaviour
{
	internal static FeatureHandler Instance;

	// ads and store
	public GameObject go_doubleCoinsObjects;
	public GameObject go_removeAdsObjects;
	public Text o_removeadPrice;
	/// <summary>
	/// Store prices of ships 2-4, filled in by StoreHandler.
	/// </summary>
	public string[] s_shipPrices = { "n/a", "n/a", "n/a" };

	// recording
	public GameObject go_facecamOn;
	public GameObject go_facecamOff;
	public GameObject go_recordBtn;
	public GameObject go_stopBtn;
	public CanvasGroup cg_share;
	public CanvasGroup cg_videos;

	void Awake()
	{
		Instance = this;
		// ads once removed stay removed: the store consumes every purchase, so it never reports it as owned
		if (PlayerPrefs.GetInt("noAds") == 1)
			go_removeAdsObjects.SetActive(false);
	}

	/// <summary>
	/// The ad offered after every 10th run; pays VideoAdHandler's simple coin reward.
	/// </summary>
	public void BtnVideoAdUpgrade()
	{
		VideoAdHandler.Instance.ShowRewardedVideo(VideoAdRewardType.SimpleReward);
	}

	/// <summary>
	/// End screen button; a watched video doubles the run's coins and gems.
	/// </summary>
	public void BtnDoubleCoins()
	{
		GameMenu.Instance.PlaySound(GameMenuSound.Button);
		VideoAdHandler.Instance.ShowRewardedVideo(VideoAdRewardType.DoubleCoins);
	}
}
