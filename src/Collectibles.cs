/*
 * Holds the player's saved coin and gem totals and the current run's coins, gems and helmet count.
 * Most setters also write the new value into UI Text labels. Awake seeds default totals in
 * PlayerPrefs when the keys are missing, Start loads them, and SaveCoins/SaveGems store them again
 * after each buy or add. In-game pickups go through AddLevelCoins and AddLevelGems, which also
 * report the same amount to four mission counters each. Other components reach it through the
 * static Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class Collectibles : MonoBehaviour
{
    internal static Collectibles Instance;
	/// <summary>
	/// Scratch PlayerPrefs key, overwritten before every read or write.
	/// </summary>
	private string key;
	public Text o_collectedHelmetLabelIngame;
	private int i_collectedHelmets;
	public Text[] o_coinLabels;
	private int i_coins;
	public Text o_coinsLabelIngame;
	private int i_levelCoins;
	public Text[] o_gemsLabels;
	private int i_gems;
	public Text o_gemsLabelIngame;
	private int i_levelGems;
	public int i_coinAddedMining = 10;
	public int i_helmetIngameReward = 10;
	public int i_helmetBaseReward = 100;
	public AudioSource[] as_sounds;

	public int CollectedHelmets
	{
		get { return i_collectedHelmets; }
		set
		{
			i_collectedHelmets = value;
			o_collectedHelmetLabelIngame.text = i_collectedHelmets.ToString();
		}
	}

	public int Coins
	{
		get { return i_coins; }
		set 
		{ 
			i_coins = value;

			foreach (Text o_lbl in o_coinLabels)
			{
				// Every shop or menu label in the array shows the same formatted total.
				o_lbl.text = Global.BigNumber(i_coins);
			}
		}
	}

	public int LevelCoins
	{
		get { return i_levelCoins; }
		set
		{
			i_levelCoins = value;
			o_coinsLabelIngame.text = Global.BigNumber(i_levelCoins);
		}
	}

	public bool CanBuyFromCoins(int ai_price)
	{
		return (i_coins >= ai_price);
	}

	public void BuyFromCoins(int ai_price)
	{
		// The balance is not checked here; CanBuyFromCoins is the separate test.
		Coins -= ai_price;
		SaveCoins();
		MissionHandler.Instance.AddIntStat(MissionTaskType.SpendGold, 1);
	}

	public void AddCoins(int ai_value)
	{
		Coins += ai_value;
		SaveCoins();
	}

	public void SaveCoins()
	{
		key = "CoinCount";
		PlayerPrefs.SetInt(key, i_coins);
	}

	public void GoldMined()
	{
		AddLevelCoins(i_coinAddedMining);
	}

	public void BigGoldMined()
	{
		AddLevelCoins(i_coinAddedMining * 2);
	}

	public void MeteorDestroyed(int ai_reward)
	{
		AddLevelCoins(ai_reward);
	}

	/// <summary>
	/// Run coins stay apart from the saved Coins total, and the same amount is reported to all four
	/// gold mission counters.
	/// </summary>
	public void AddLevelCoins(int ai_value)
	{
		LevelCoins += ai_value;
		MissionHandler.Instance.AddIntStat(MissionTaskType.CollectGold, ai_value);
		MissionHandler.Instance.AddIntStat(MissionTaskType.CollectGoldGlobal, ai_value);
		MissionHandler.Instance.AddIntStat(MissionTaskType.CollectGoldExactly, ai_value);
		MissionHandler.Instance.AddIntStat(MissionTaskType.DoNotCollectGold, ai_value);
	}

	public int HelmetPickup()
	{
		// The default reward of 10 is added to the run's coins and also returned to the caller.
		int i_rv = i_helmetIngameReward;
		CollectedHelmets ++;
		PlaySound(CollectibleSound.HelmetPickup);
		AddLevelCoins(i_rv);

		return i_rv;
	}

	public int Gems
	{
		get { return i_gems; }
		set 
		{ 
			i_gems = value;

			foreach (Text o_lbl in o_gemsLabels)
			{
				o_lbl.text = Global.BigNumber(i_gems);
			}
			o_gemsLabelIngame.text = Global.BigNumber(i_gems);
		}
	}

	public int LevelGems
	{
		get { return i_levelGems; }
		set
		{
			i_levelGems = value;
		}
	}

	public bool CanBuyFromGems(int ai_price)
	{
		return (i_gems >= ai_price);
	}

	public void BuyFromGems(int ai_price)
	{
		Gems -= ai_price;
		SaveGems();
	}

	public void AddGems(int ai_value)
	{
		Gems += ai_value;
		SaveGems();
	}

	public void SaveGems()
	{
		key = "GemCount";
		PlayerPrefs.SetInt(key, i_gems);
	}

	public void GemMined()
	{
		AddLevelGems(1);
	}

	public void BigGemMined()
	{
		AddLevelGems(2);
	}

	public void AddLevelGems(int ai_value)
	{
		// Unlike coins, mined gems go straight into the wallet total as well as the run count, but
		// nothing is saved here.
		Gems += ai_value;
		LevelGems += ai_value;
		MissionHandler.Instance.AddIntStat(MissionTaskType.CollectGem, ai_value);
		MissionHandler.Instance.AddIntStat(MissionTaskType.CollectGemGlobal, ai_value);
		MissionHandler.Instance.AddIntStat(MissionTaskType.CollectGemExactly, ai_value);
		MissionHandler.Instance.AddIntStat(MissionTaskType.DoNotCollectGem, ai_value);
	}

    void Awake()
    {
        Instance = this;
        key = "GemCount";
        // First launch only: 10 gems and 100 coins are stored, so the reads in Start, which runs
        // after Awake, find a value.
        if (!PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetInt(key, 10);
        }

        key = "CoinCount";
        if (!PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetInt(key, 100);
        }
    }

	void Start()
	{
		key = "CoinCount";
		Coins = PlayerPrefs.GetInt(key);
		
		key = "GemCount";
		Gems = PlayerPrefs.GetInt(key);
	}

	public void StartGame()
	{
		LevelCoins = 0;
		LevelGems = 0;
	}

	public void PlaySound(CollectibleSound en_sound)
	{
		if (!Global.b_soundEnabled)
            return;

		// The enum value is used as an index into as_sounds, so the array order must match
		// CollectibleSound.
		as_sounds[(int)en_sound].Play();
	}
}
