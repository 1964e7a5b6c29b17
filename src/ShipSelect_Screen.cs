using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Picks one of the four ships; ships 2-4 stay locked until bought through the store.
/// </summary>
public class ShipSelect_Screen : MonoBehaviour
{
	internal static ShipSelect_Screen Instance;

	/// <summary>
	/// One frame per ship, shown on the selected one.
	/// </summary>
	public GameObject[] go_selectedFrames;
	public GameObject go_buyBtn;
	public Text o_priceText;
	public GameObject go_startBtn;

	void Awake()
	{
		Instance = this;
	}

	void OnEnable()
	{
		UpdateBuyBtn();
	}

	/// <summary>
	/// Ship 0 is always unlocked; ship 1 reads "Ship_level02_unlocked", and so on.
	/// </summary>
	internal static bool ShipUnlocked(int ai_ship)
	{
		if (ai_ship == 0)
			return true;
		return PlayerPrefs.GetInt("Ship_level0" + (ai_ship + 1) + "_unlocked") == 1;
	}

	/// <summary>
	/// Buys ship 1-3 through the store; the store calls UpdateBuyBtn once it is unlocked.
	/// </summary>
	internal static void PurchaseShip(int ai_ship)
	{
		switch (ai_ship)
		{
		case 1:
			StoreHandler.Instance.PurchaseShip02();
			break;
		case 2:
			StoreHandler.Instance.PurchaseShip03();
			break;
		case 3:
			StoreHandler.Instance.PurchaseShip04();
			break;
		}
	}

	/// <summary>
	/// The store price of ship 1-3, as FeatureHandler holds it.
	/// </summary>
	internal static string ShipPrice(int ai_ship)
	{
		if (FeatureHandler.Instance == null)
			return string.Empty;
		return FeatureHandler.Instance.s_shipPrices[ai_ship - 1];
	}

	/// <summary>
	/// A locked ship shows its store price and the buy button instead of the start button.
	/// </summary>
	public void UpdateBuyBtn()
	{
		for (int i = 0; i < go_selectedFrames.Length; i++)
		{
			go_selectedFrames[i].SetActive(i == Global.i_currShipType);
		}

		bool b_unlocked = ShipUnlocked(Global.i_currShipType);
		go_buyBtn.SetActive(!b_unlocked);
		go_startBtn.SetActive(b_unlocked);
		o_priceText.text = b_unlocked ? string.Empty : ShipPrice(Global.i_currShipType);
	}

	public void BtnSelectShip(int ai_ship)
	{
		if (GameMenu.Instance.ActiveTransitions > 0)
			return;

		Global.i_currShipType = ai_ship;
		UpdateBuyBtn();
		GameMenu.Instance.PlaySound(GameMenuSound.ButtonSelect);
	}

	public void BtnBuyShip()
	{
		if (GameMenu.Instance.ActiveTransitions > 0)
			return;

		PurchaseShip(Global.i_currShipType);
	}

	/// <summary>
	/// Refuses a locked ship.
	/// </summary>
	public void BtnStartGame()
	{
		if (GameMenu.Instance.ActiveTransitions > 0)
			return;

		if (!ShipUnlocked(Global.i_currShipType))
		{
			GameMenu.Instance.PlaySound(GameMenuSound.Error);
			return;
		}
		GameMenu.Instance.StartGame();
		GameMenu.Instance.PlaySound(GameMenuSound.Button);
	}
}
