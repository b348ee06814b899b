using Xunit;

public class StartTests
{
	[Fact]
	public void FirstLaunchShowsPrivacyThenMenuOnceAccepted()
	{
		var s = new Session();
		Assert.Contains("panel: UIPrivacy", s.Play("screen"));
		Assert.Equal("1", s.Pref("TotalLaunches"));

		Assert.Contains("panel: UIMenu", s.Play("call OK", "screen"));
		Assert.Equal("1", s.Pref("PRIVACY_OK"));

		Assert.Contains("panel: UIMenu", s.Play("screen"));
		Assert.Equal("3", s.Pref("TotalLaunches"));
	}
}
