// Stands in for Prime31's Google Play billing plug-in (Android): the calls StoreHandler makes to the store.
// No store is reached: unless a test gives it products, billing is not supported and nothing is sold or paid.
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public static class GoogleIAB
	{
		// Google Play's billing response codes for the failures this store can have.
		private const int RESPONSE_USER_CANCELED = 1;
		private const int RESPONSE_BILLING_UNAVAILABLE = 3;
		private const int RESPONSE_ITEM_UNAVAILABLE = 4;
		private const int RESPONSE_ITEM_ALREADY_OWNED = 7;

		// Products on sale (end of id -> price) and the purchases the player owns, in order.
		private static readonly Dictionary<string, string> d_products = new Dictionary<string, string>();
		private static readonly List<GooglePurchase> l_owned = new List<GooglePurchase>();
		// Whether init found billing supported.
		private static bool b_setUp;

		// Only tests set this: whether the player pays for what is asked (default false: every purchase fails).
		public static bool approvePurchases;

		// Only tests call this: the store sells the product whose id ends in productEnd (e.g. "ship02") at that
		// price (e.g. "0,99 €"). With at least one product, init reports billing supported. Set them before init.
		public static void SetProduct( string productEnd, string price )
		{
			d_products[productEnd] = price;
		}

		// For tests to read: the ids of the purchases the player owns now, in the order they were bought.
		public static IReadOnlyList<string> owned
		{
			get
			{
				List<string> ids = new List<string>();
				foreach( GooglePurchase purchase in l_owned ) ids.Add( purchase.productId );
				return ids;
			}
		}

		// Only tests call this: no products, nothing owned, purchases not approved, not set up, and every
		// GoogleIABManager listener dropped (scripts destroyed by Engine.Reset never unsubscribed).
		public static void Reset()
		{
			d_products.Clear();
			l_owned.Clear();
			approvePurchases = false;
			b_setUp = false;
			GoogleIABManager.ClearListeners();
		}

		// Connects to the store. The licence key would sign its answers; nothing here makes or checks one.
		// Raises billingSupportedEvent if the store sells anything, else billingNotSupportedEvent.
		public static void init( string publicKey )
		{
			b_setUp = d_products.Count > 0;

			if( b_setUp ) GoogleIABManager.RaiseBillingSupported();
			else GoogleIABManager.RaiseBillingNotSupported( "Billing service unavailable on this device" );
		}

		// Asks the store about the given products: raises queryInventorySucceededEvent with the owned purchases
		// and the products on sale among them (unknown ids are left out), or queryInventoryFailedEvent before
		// billing is set up.
		public static void queryInventory( string[] skus )
		{
			if( !b_setUp )
			{
				GoogleIABManager.RaiseQueryInventoryFailed( "Billing is not set up" );
				return;
			}

			List<GooglePurchase> purchases = new List<GooglePurchase>();
			List<GoogleSkuInfo> skuInfos = new List<GoogleSkuInfo>();
			foreach( string sku in skus )
			{
				GooglePurchase purchase = FindOwned( sku );
				if( purchase != null ) purchases.Add( purchase );

				string price = FindPrice( sku );
				if( price != null ) skuInfos.Add( new GoogleSkuInfo( sku, price ) );
			}

			GoogleIABManager.RaiseQueryInventorySucceeded( purchases, skuInfos );
		}

		// Buys the product: if billing is set up, it is on sale, not owned yet and the player pays, the player
		// owns it and purchaseSucceededEvent is raised; otherwise purchaseFailedEvent with the response code.
		public static void purchaseProduct( string sku )
		{
			string price = FindPrice( sku );
			if( !b_setUp )
				GoogleIABManager.RaisePurchaseFailed( "Billing is not set up", RESPONSE_BILLING_UNAVAILABLE );
			else if( price == null )
				GoogleIABManager.RaisePurchaseFailed( "Item unavailable: " + sku, RESPONSE_ITEM_UNAVAILABLE );
			else if( FindOwned( sku ) != null )
				GoogleIABManager.RaisePurchaseFailed( "Item already owned: " + sku, RESPONSE_ITEM_ALREADY_OWNED );
			else if( !approvePurchases )
				GoogleIABManager.RaisePurchaseFailed( "Purchase not paid: " + sku, RESPONSE_USER_CANCELED );
			else
			{
				GooglePurchase purchase = new GooglePurchase( sku );
				l_owned.Add( purchase );
				Debug.Log( "GoogleIAB -- bought " + sku + " for " + price );
				GoogleIABManager.RaisePurchaseSucceeded( purchase );
			}
		}

		// Uses up an owned purchase (it can be bought again): consumePurchaseSucceededEvent, or
		// consumePurchaseFailedEvent if the player does not own it.
		public static void consumeProduct( string sku )
		{
			GooglePurchase purchase = FindOwned( sku );
			if( purchase == null )
			{
				GoogleIABManager.RaiseConsumePurchaseFailed( "Item not owned: " + sku );
				return;
			}

			l_owned.Remove( purchase );
			GoogleIABManager.RaiseConsumePurchaseSucceeded( purchase );
		}

		// The price of the product on sale whose end the id has, or null.
		private static string FindPrice( string sku )
		{
			foreach( KeyValuePair<string, string> product in d_products )
				if( sku.EndsWith( product.Key ) ) return product.Value;
			return null;
		}

		private static GooglePurchase FindOwned( string sku )
		{
			foreach( GooglePurchase purchase in l_owned )
				if( purchase.productId == sku ) return purchase;
			return null;
		}
	}
}
