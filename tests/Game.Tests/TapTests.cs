using Xunit;

public class TapTests : GameTest
{
	[Fact]
	public void TapsOnTheStageEarnCash()
	{
		Play();
		double before = Cash;
		double tapValue = Singleton<TapController>.instance.tapValue;
		Run("tap 10", "wait 3");
		Assert.Equal(before + 10 * tapValue, Cash);
	}

	[Fact]
	public void TheServersTimeIsClaimed()
	{
		Play();
		WaitForServerTime();
		Assert.True(Singleton<TimeController>.instance.isOnline);
	}
}
