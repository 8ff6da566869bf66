// Stand-in for Facebook's MiniJSON: the game only imports its namespace (PlayerManager.cs), so
// an empty marker makes the import resolve.
namespace Facebook.MiniJSON
{
	static class MiniJsonNamespace
	{
	}
}
