// Stand-in for SOOMLA Profile's provider, social action type and user profile (Soomla.Profile).
namespace Soomla.Profile
{
	/// <summary>The social network (the game uses Facebook only).</summary>
	public enum Provider
	{
		FACEBOOK
	}

	public enum SocialActionType
	{
		UPDATE_STORY
	}

	/// <summary>The signed-in user of a provider.</summary>
	public class UserProfile
	{
		public Provider Provider;
		public string ProfileId;
		public string Username;

		public UserProfile(Provider provider, string profileId, string username)
		{
			Provider = provider;
			ProfileId = profileId;
			Username = username;
		}
	}
}
