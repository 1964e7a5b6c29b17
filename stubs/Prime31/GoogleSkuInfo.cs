// Stands in for Prime31's Google Play billing plug-in (Android): a product on sale and its price.
namespace Prime31
{
	public class GoogleSkuInfo
	{
		// The product's id in the store.
		public string productId { get; private set; }
		// Its price as the store shows it, with the currency (e.g. "0,99 €").
		public string price { get; private set; }

		internal GoogleSkuInfo( string productId, string price )
		{
			this.productId = productId;
			this.price = price;
		}

		public override string ToString()
		{
			return "<GoogleSkuInfo> productId: " + productId + ", price: " + price;
		}
	}
}
