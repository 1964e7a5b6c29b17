using UnityEngine;
using Xunit;

public class StartTest : GameTest
{
	[Fact]
	public void LoaderOpensTheMainMenuWithTheFirstRunDefaults()
	{
		Application.LoadLevel("Loader");
		Engine.Run(1f);
		Assert.Equal("New", Application.loadedLevelName);
		Assert.Equal(MainMenuState.Main, GameMenu.Instance.CurrentMenuState);
		Assert.Equal("100", Collectibles.Instance.o_coinLabels[0].text);
		Assert.Equal("10", Collectibles.Instance.o_gemsLabels[0].text);
	}
}
