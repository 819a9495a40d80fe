using Xunit;

public class SmokeTests : GameTest
{
	[Fact]
	public void NewGameOpensExterior()
	{
		NewGame();
		Assert.True(Printed("[scene] Exterior"));
		Assert.DoesNotContain(Lines, l => l.StartsWith("[error]"));
	}
}
