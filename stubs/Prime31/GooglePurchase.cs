// Stands in for Prime31's Google Play billing plug-in (Android): a purchase the player owns.
namespace Prime31
{
	public class GooglePurchase
	{
		// The product bought.
		public string productId { get; private set; }

		internal GooglePurchase( string productId )
		{
			this.productId = productId;
		}

		public override string ToString()
		{
			return "<GooglePurchase> productId: " + productId;
		}
	}
}
