// Stand-in for ootii's Message Dispatcher (com.ootii.Messages): FUAdManager imports the namespace
// and uses nothing from it.
namespace com.ootii.Messages
{
	static class OotiiMessagesNamespace
	{
	}
}
