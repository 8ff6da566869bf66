// Stand-in for SOOMLA Store's IStoreAssets (Soomla.Store): what a game declares to sell, handed to
// SoomlaStore.Initialize (the game's MISARENStoreAssets).
namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}
}
