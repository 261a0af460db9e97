/*
 * Declares the Soomla store catalog: one upgrade good bought on the market for 0.99, under a
 * single product id.
 */
using Soomla.Store;

public class TheKingStoreAssets : IStoreAssets
{
	public const string UPGRADE_PRODUCT_ID = "com.weltara.thekingsmini.upgrade";

	public static VirtualGood UPGRADE = new VirtualGood(UPGRADE_PRODUCT_ID, new PurchaseWithMarket(UPGRADE_PRODUCT_ID, 0.99));

	public VirtualGood[] GetGoods()
	{
		return new VirtualGood[] { UPGRADE };
	}
}
