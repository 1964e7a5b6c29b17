/*
 * Runs Google Play in-app billing through the Prime31 GoogleIAB plugin for an ads removal and
 * three ships. Start initialises billing, and billingSupportedEvent queries four SKUs. The
 * inventory result restores owned items and writes store prices into FeatureHandler; any billing
 * or query failure shows "n/a" prices instead. In the editor a buy button grants the item at once.
 * On a device PurchaseProduct starts the purchase, purchaseSucceededEvent consumes it, and only a
 * successful consume reaches DoPurchase, which saves the unlock as a PlayerPrefs int of 1 and
 * refreshes the shop buttons.
 */
using UnityEngine;
using System.Collections.Generic;

using Prime31;

public class StoreHandler : MonoBehaviour
{
    //Static instance of this class
    internal static StoreHandler Instance;

    public int[] i_gemPackValues;
    public int[] i_coinPackValues;

    /// <summary>
    /// Holds the IDs returned by the last successful inventory query. PurchaseProduct refuses any
    /// ID not in this list, so buying only works after that query has succeeded.
    /// </summary>
    private List<string> l_productIDs;
    /// <summary>
    /// Scratch PlayerPrefs key, reassigned before each use.
    /// </summary>
    private string key;

    private void Awake()
    {
        // Each new instance replaces the static reference.
        Instance = this;
    }
    
    #region Google

    private void OnEnable()
    {
        // Handlers are added on enable and removed in OnDisable, so a disabled store ignores
        // billing callbacks and repeated enables don't stack handlers.
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }
	private void OnDisable()
    {
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }

    void Start()
    {
        // The list is created here and not in Awake, and PurchaseProduct reads it, so purchases
        // must not start before Start runs.
        l_productIDs = new List<string>();

        Debug.Log( "IAB -- init" );
        
        // The result arrives as billingSupportedEvent or billingNotSupportedEvent.
        GoogleIAB.init( "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY" );
    }

    void billingSupportedEvent()
    {
        Debug.Log( "IAB -- billingSupportedEvent" );

        // Only these four SKUs get prices and ownership checks. A product missing from this list
        // never enters l_productIDs and so can't be bought.
        var skus = new string[] { "com.brivera.gecko.removeads", "com.brivera.gecko.ship02", "com.brivera.gecko.ship03", "com.brivera.gecko.ship04" };
        GoogleIAB.queryInventory( skus );
    }


    void billingNotSupportedEvent( string error )
    {
        Debug.Log( "IAB -- billingNotSupportedEvent: " + error );
		
        StoreNotAvailable();
    }


    void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
    {
        Debug.Log("IAB -- queryInventorySucceededEvent");

        Utils.logObject( purchases );
        Utils.logObject( skus );

        //if there is any purchase
        foreach( GooglePurchase purchase in purchases )
        {
			// Owning any product, ship or ads removal, turns ads off; DoPurchase applies the same
			// rule.
			if( PlayerPrefs.GetInt( "noAds" ) == 0 )
				PlayerPrefs.SetInt( "noAds", 1 );

			FeatureHandler.Instance.go_removeAdsObjects.SetActive( false );

			// Each owned ship SKU has its unlock saved again; an owned ads removal only takes the
			// steps above.
			switch( purchase.productId )
			{
				case "com.brivera.gecko.ship02":
                    key = "Ship_level02_unlocked";
                    PlayerPrefs.SetInt( key, 1 );
                    // ShipSelect_Screen.Instance is null-checked because that screen may not
                    // exist, but Upgrades_Screen.Instance must already be set when this runs.
                    Upgrades_Screen.Instance.UpdateBuyBtn();
                    if( ShipSelect_Screen.Instance != null ) ShipSelect_Screen.Instance.UpdateBuyBtn();
					break;
				case "com.brivera.gecko.ship03":
					key = "Ship_level03_unlocked";
					PlayerPrefs.SetInt( key, 1 );
					Upgrades_Screen.Instance.UpdateBuyBtn();
					if( ShipSelect_Screen.Instance != null ) ShipSelect_Screen.Instance.UpdateBuyBtn();
					break;
				case "com.brivera.gecko.ship04":
					key = "Ship_level04_unlocked";
					PlayerPrefs.SetInt( key, 1 );
					Upgrades_Screen.Instance.UpdateBuyBtn();
					if( ShipSelect_Screen.Instance != null ) ShipSelect_Screen.Instance.UpdateBuyBtn();
					break;
			}
		}

        //register all available product ID
        foreach( GoogleSkuInfo product in skus )
        {
            // IDs are collected even for SKUs with no case below, so any queried product becomes
            // purchasable.
            l_productIDs.Add( product.productId );

			switch( product.productId )
			{
				case "com.brivera.gecko.removeads":
					FeatureHandler.Instance.o_removeadPrice.text = product.price;
					break;

				case "com.brivera.gecko.ship02":
					// Ship price slots map index 0 to ship02, index 1 to ship03 and index 2 to
					// ship04.
					FeatureHandler.Instance.s_shipPrices[0] = product.price;
					break;

				case "com.brivera.gecko.ship03":
					FeatureHandler.Instance.s_shipPrices[1] = product.price;
					break;

                case "com.brivera.gecko.ship04":
                    FeatureHandler.Instance.s_shipPrices[2] = product.price;
                    break;
			}
        }
    }


    void queryInventoryFailedEvent( string error )
    {
        Debug.Log( "IAB -- queryInventoryFailedEvent: " + error );
    
        StoreNotAvailable();
    }

    public void RemoveAds()
    {
        GameMenu.Instance.PlaySound(GameMenuSound.Button);

        // In the editor the billing plugin is bypassed, and the item is granted through
        // TestPurchaseSuccess using a short name instead of the full SKU.
        if( Application.isEditor )
        {
            TestPurchaseSuccess( "removeads" );
            return;
        }

        PurchaseProduct( "com.brivera.gecko.removeads" );
    }

    public void PurchaseShip02()
    {
        GameMenu.Instance.PlaySound(GameMenuSound.Button);

        if( Application.isEditor )
        {
            TestPurchaseSuccess( "ship02" );
            return;
        }

        PurchaseProduct( "com.brivera.gecko.ship02" );
    }

    public void PurchaseShip03()
    {
        GameMenu.Instance.PlaySound(GameMenuSound.Button);

        if( Application.isEditor )
        {
            TestPurchaseSuccess( "ship03" );
            return;
        }

        PurchaseProduct( "com.brivera.gecko.ship03" );
    }

    public void PurchaseShip04()
    {
        GameMenu.Instance.PlaySound(GameMenuSound.Button);

        if( Application.isEditor )
        {
            TestPurchaseSuccess( "ship04" );
            return;
        }

        PurchaseProduct( "com.brivera.gecko.ship04" );
    }


    public void PurchaseProduct( string as_productID )
    {
        // Plays the error sound if the device is offline or the ID was not listed by the inventory
        // query, for example before that query has finished. On success it shows a wait message
        // and returns, leaving the outcome to the purchase events.
        if( Application.internetReachability != NetworkReachability.NotReachable )
        {
            if( l_productIDs.Contains( as_productID ) )
            {
                GameMenu.Instance.OpenSimpleMessageText( "Please wait..." );
                GoogleIAB.purchaseProduct( as_productID );
                return;
            }

            else Debug.Log( "SK -- There were no available product with that ID: " + as_productID );
        }

        else Debug.Log( "SK -- Purchase cannot be made because there is no internet connection!" );

        GameMenu.Instance.PlaySound(GameMenuSound.Error);
    }

    private void purchaseSucceededEvent( GooglePurchase purchase )
    {
        Debug.Log( "IAB -- purchaseSucceededEvent: " + purchase );

        // Every bought product is consumed, ads removal included. The item is granted only after
        // the consume succeeds; a failed consume shows the failure message and grants nothing.
        GoogleIAB.consumeProduct( purchase.productId );
    }

    private void purchaseFailedEvent( string error, int response )
    {
        Debug.Log( "IAB -- purchaseFailedEvent: " + error + ", response: " + response );

        ShowFailedMessage();
    }
	

    private void consumePurchaseSucceededEvent( GooglePurchase purchase )
    {
        Debug.Log( "IAB -- consumePurchaseSucceededEvent: " + purchase );

        DoPurchase( purchase.productId );
    }

    private void consumePurchaseFailedEvent( string error )
    {
        Debug.Log( "IAB -- consumePurchaseFailedEvent: " + error );

        ShowFailedMessage();
    }

    #endregion

    /// <summary>
    /// Receives a product ID from consumePurchaseSucceededEvent. Ship IDs save their unlock, and
    /// for every ID, known or not, ads are turned off and the success message is shown.
    /// </summary>
    private void DoPurchase( string transactionID )
    {
		switch( transactionID )
		{
			case "com.brivera.gecko.removeads":
				break;

            case "com.brivera.gecko.ship02":
                key = "Ship_level02_unlocked";
                PlayerPrefs.SetInt( key, 1 );
                Upgrades_Screen.Instance.UpdateBuyBtn();
                if( ShipSelect_Screen.Instance != null ) ShipSelect_Screen.Instance.UpdateBuyBtn();
                break;

            case "com.brivera.gecko.ship03":
                key = "Ship_level03_unlocked";
                PlayerPrefs.SetInt( key, 1 );
                Upgrades_Screen.Instance.UpdateBuyBtn();
				if( ShipSelect_Screen.Instance != null ) ShipSelect_Screen.Instance.UpdateBuyBtn();
                break;

            case "com.brivera.gecko.ship04":
                key = "Ship_level04_unlocked";
                PlayerPrefs.SetInt( key, 1 );
                Upgrades_Screen.Instance.UpdateBuyBtn();
				if( ShipSelect_Screen.Instance != null ) ShipSelect_Screen.Instance.UpdateBuyBtn();
                break;
		}

		if( PlayerPrefs.GetInt( "noAds" ) == 0 )
			PlayerPrefs.SetInt( "noAds", 1 );

		FeatureHandler.Instance.go_removeAdsObjects.SetActive( false );

		ShowSuccessMessage();
    }

    /// <summary>
    /// The three message helpers share one reward overlay and sound and differ only in text.
    /// </summary>
    private void ShowSuccessMessage()
    {
        GameMenu.Instance.o_rewardMessageText.text = "Successful purchase!";
        GameMenu.Instance.ChangeOverlay(OverlayState.Reward);
        GameMenu.Instance.PlaySound(GameMenuSound.PopUp);
    }

    private void ShowFailedMessage()
    {
        GameMenu.Instance.o_rewardMessageText.text = "We are sorry, there was some problem with your purchase.";
        GameMenu.Instance.ChangeOverlay(OverlayState.Reward);
        GameMenu.Instance.PlaySound(GameMenuSound.PopUp);
    }

    private void ShowRestoredMessage()
    {
        GameMenu.Instance.o_rewardMessageText.text = "Purchases succesfully restored!";
        GameMenu.Instance.ChangeOverlay(OverlayState.Reward);
        GameMenu.Instance.PlaySound(GameMenuSound.PopUp);
    }

    /// <summary>
    /// A new three-element array replaces s_shipPrices, keeping one slot per ship.
    /// </summary>
    private void StoreNotAvailable()
    {
		FeatureHandler.Instance.o_removeadPrice.text = "n/a";
		FeatureHandler.Instance.s_shipPrices = new string[]{ "n/a", "n/a", "n/a" };
    }

    /// <summary>
    /// Takes short names such as removeads or ship02, not SKUs. Unlike DoPurchase, only removeads
    /// turns ads off here; the ship cases just unlock.
    /// </summary>
    private void TestPurchaseSuccess( string productID )
    {
        switch( productID )
        {
            case "removeads":
                if( PlayerPrefs.GetInt( "noAds" ) == 0 ) PlayerPrefs.SetInt( "noAds", 1 );
			    FeatureHandler.Instance.go_removeAdsObjects.SetActive( false );
                Debug.Log("-- he remove ad");
                break;

            case "ship02":
                key = "Ship_level02_unlocked";
                PlayerPrefs.SetInt( key, 1 );
                Upgrades_Screen.Instance.UpdateBuyBtn();
                if( ShipSelect_Screen.Instance != null ) ShipSelect_Screen.Instance.UpdateBuyBtn();
                break;

            case "ship03":
                key = "Ship_level03_unlocked";
                PlayerPrefs.SetInt( key, 1 );
                Upgrades_Screen.Instance.UpdateBuyBtn();
                if( ShipSelect_Screen.Instance != null ) ShipSelect_Screen.Instance.UpdateBuyBtn();
                break;

            case "ship04":
                key = "Ship_level04_unlocked";
                PlayerPrefs.SetInt( key, 1 );
                Upgrades_Screen.Instance.UpdateBuyBtn();
                if( ShipSelect_Screen.Instance != null ) ShipSelect_Screen.Instance.UpdateBuyBtn();
                break;
        }

        ShowSuccessMessage();
    }
}
