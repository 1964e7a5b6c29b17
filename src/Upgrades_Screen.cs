using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop: buys upgrade levels for the selected ship with coins. Levels are kept as
/// "Upgrade_[UpgradeType]_[ship]", which Rocket and SatelliteIndicator read.
/// </summary>
public class Upgrades_Screen : MonoBehaviour
{
	internal static Upgrades_Screen Instance;

	/// <summary>
	/// Price of the next level by the current level; levels past the end cost the last price.
	/// </summary>
	public int[] i_prices = { 100, 250, 500, 1000, 2000 };
	public int i_maxLevel = 5;

	/// <summary>
	/// One picture per ship, the selected one shown.
	/// </summary>
	public GameObject[] go_ships;
	/// <summary>
	/// Level text, price text and buy button, each indexed by UpgradeType.
	/// </summary>
	public Text[] o_levelTexts;
	public Text[] o_priceTexts;
	public GameObject[] go_buyBtns;
	/// <summary>
	/// Shown instead of the buy buttons while the selected ship is locked, with its store price.
	/// </summary>
	public GameObject go_shipLocked;
	public Text o_shipPriceText;
	/// <summary>
	/// The shop's Start, hidden while the selected ship is locked.
	/// </summary>
	public GameObject go_startBtn;

	private string key;

	void Awake()
	{
		Instance = this;
	}

	public void UpdateSelectedShip()
	{
		for (int i = 0; i < go_ships.Length; i++)
		{
			go_ships[i].SetActive(i == Global.i_currShipType);
		}
		UpdateBuyBtn();
	}

	/// <summary>
	/// Refreshes levels, prices and buttons; called again after a ship is bought.
	/// </summary>
	public void UpdateBuyBtn()
	{
		bool b_unlocked = ShipSelect_Screen.ShipUnlocked(Global.i_currShipType);
		go_shipLocked.SetActive(!b_unlocked);
		go_startBtn.SetActive(b_unlocked);
		o_shipPriceText.text = b_unlocked ? string.Empty : ShipSelect_Screen.ShipPrice(Global.i_currShipType);

		for (int i = 0; i < o_levelTexts.Length; i++)
		{
			int i_level = GetLevel((UpgradeType) i);
			o_levelTexts[i].text = i_level + "/" + i_maxLevel;
			o_priceTexts[i].text = i_level < i_maxLevel ? Global.BigNumber(GetPrice(i_level)) : "MAX";
			go_buyBtns[i].SetActive(b_unlocked && i_level < i_maxLevel);
		}
	}

	int GetLevel(UpgradeType aen_type)
	{
		key = "Upgrade_" + aen_type.ToString() + "_" + Global.i_currShipType;
		return PlayerPrefs.GetInt(key);
	}

	int GetPrice(int ai_level)
	{
		return i_prices[Mathf.Min(ai_level, i_prices.Length - 1)];
	}

	/// <summary>
	/// Takes the UpgradeType as int, as a button passes it. With too few coins nothing is bought
	/// and the reward message says why.
	/// </summary>
	public void BtnBuyUpgrade(int ai_type)
	{
		if (GameMenu.Instance.ActiveTransitions > 0)
			return;
		if (!ShipSelect_Screen.ShipUnlocked(Global.i_currShipType))
			return;

		int i_level = GetLevel((UpgradeType) ai_type);
		if (i_level >= i_maxLevel)
			return;

		int i_price = GetPrice(i_level);
		if (!Collectibles.Instance.CanBuyFromCoins(i_price))
		{
			GameMenu.Instance.o_rewardMessageText.text = "Not enough coins! The next level costs " + Global.BigNumber(i_price) + " coins.";
			GameMenu.Instance.ChangeOverlay(OverlayState.Reward);
			GameMenu.Instance.PlaySound(GameMenuSound.PopUp);
			return;
		}

		Collectibles.Instance.BuyFromCoins(i_price);
		key = "Upgrade_" + ((UpgradeType) ai_type).ToString() + "_" + Global.i_currShipType;
		PlayerPrefs.SetInt(key, i_level + 1);
		UpdateBuyBtn();
		GameMenu.Instance.PlaySound(GameMenuSound.ButtonYes);
	}

	/// <summary>
	/// Buys the selected locked ship through the store.
	/// </summary>
	public void BtnBuyShip()
	{
		if (GameMenu.Instance.ActiveTransitions > 0)
			return;

		ShipSelect_Screen.PurchaseShip(Global.i_currShipType);
	}
}
