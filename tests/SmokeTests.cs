using UnityEngine;
using Xunit;

public class SmokeTests
{
	[Fact]
	public void StartShowsTheMenu()
	{
		Game.Start();
		var s = Game.Run("screen");
		Assert.Contains("[Play]", s);
	}
}
