// Stand-in for Soomla's IStoreAssets: the goods a game sells.
namespace Soomla.Store {
	public interface IStoreAssets {
		VirtualGood[] GetGoods();
	}
}
