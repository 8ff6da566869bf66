// Stand-in for the Extensions.JSON helpers: PlayerItemManager.cs and ProfileManager.cs import the
// namespace and use nothing from it.
namespace Extensions.JSON
{
	static class ExtensionsJsonNamespace
	{
	}
}
