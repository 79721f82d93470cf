using UnityEngine;
using Xunit;

public class MainMenuTests
{
	[Fact]
	public void MenuStartShowsSavedCoinsAndSoundState()
	{
		Play.Scene("MainMenu", () => {
			PlayerPrefs.SetInt(Play.Key("PlayerCoins"), 250);
			PlayerPrefs.SetInt(Play.Key("PlayerVolume"), 0);
		});
		MenuHandlerMainMenu menu = MenuHandlerMainMenu.Instance;

		Assert.Equal("$250", menu.coinsLabel.text);
		Assert.False(menu.soundsOn);
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(menu.soundOffColor, menu.soundButton.colors.normalColor);
		Assert.True(menu.musicOn);
	}
}
