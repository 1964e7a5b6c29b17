// Stands in for Prime31's Google Play billing plug-in (Android): the events its manager raises,
// which StoreHandler listens to. GoogleIAB raises them, synchronously, from inside its calls.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public static class GoogleIABManager
	{
		// Billing is available after GoogleIAB.init.
		public static event Action billingSupportedEvent;
		// Billing is not available after GoogleIAB.init (the error says why).
		public static event Action<string> billingNotSupportedEvent;
		// GoogleIAB.queryInventory answered: what the player owns, and the products on sale with their prices.
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		// GoogleIAB.queryInventory could not be answered (the error says why).
		public static event Action<string> queryInventoryFailedEvent;
		// GoogleIAB.purchaseProduct was paid for; the player now owns the purchase.
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		// GoogleIAB.purchaseProduct did not go through: the error and Google Play's response code.
		public static event Action<string, int> purchaseFailedEvent;
		// GoogleIAB.consumeProduct used up the purchase; the player no longer owns it.
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		// GoogleIAB.consumeProduct could not consume (the error says why).
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void RaiseBillingSupported()
		{
			if( billingSupportedEvent != null ) billingSupportedEvent();
		}

		internal static void RaiseBillingNotSupported( string error )
		{
			if( billingNotSupportedEvent != null ) billingNotSupportedEvent( error );
		}

		internal static void RaiseQueryInventorySucceeded( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
		{
			if( queryInventorySucceededEvent != null ) queryInventorySucceededEvent( purchases, skus );
		}

		internal static void RaiseQueryInventoryFailed( string error )
		{
			if( queryInventoryFailedEvent != null ) queryInventoryFailedEvent( error );
		}

		internal static void RaisePurchaseSucceeded( GooglePurchase purchase )
		{
			if( purchaseSucceededEvent != null ) purchaseSucceededEvent( purchase );
		}

		internal static void RaisePurchaseFailed( string error, int response )
		{
			if( purchaseFailedEvent != null ) purchaseFailedEvent( error, response );
		}

		internal static void RaiseConsumePurchaseSucceeded( GooglePurchase purchase )
		{
			if( consumePurchaseSucceededEvent != null ) consumePurchaseSucceededEvent( purchase );
		}

		internal static void RaiseConsumePurchaseFailed( string error )
		{
			if( consumePurchaseFailedEvent != null ) consumePurchaseFailedEvent( error );
		}

		// Drops every listener (GoogleIAB.Reset calls it).
		internal static void ClearListeners()
		{
			billingSupportedEvent = null;
			billingNotSupportedEvent = null;
			queryInventorySucceededEvent = null;
			queryInventoryFailedEvent = null;
			purchaseSucceededEvent = null;
			purchaseFailedEvent = null;
			consumePurchaseSucceededEvent = null;
			consumePurchaseFailedEvent = null;
		}
	}
}
