// Stand-in for SOOMLA's Reward (Soomla): what a social action may give when it succeeds. The game
// passes none (null).
namespace Soomla
{
	public abstract class Reward
	{
	}
}
