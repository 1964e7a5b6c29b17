/*
 * Checks the first start and the main menu: the "Loader" scene hands over to "New" within a
 * second, showing the main menu with 100 coins and 10 gems, and saved sound, music and autofire
 * settings set both sets of toggles.
 */
using System.Linq;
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

	[Theory]
	[InlineData(1, 0, 1)]
	[InlineData(0, 1, 0)]
	public void MainMenuShowsTheOptionsAsSavedAndPlaysMusicWhenEnabled(int ai_sound, int ai_music, int ai_autofire)
	{
		PlayerPrefs.SetInt("SoundEnabled", ai_sound);
		PlayerPrefs.SetInt("MusicEnabled", ai_music);
		PlayerPrefs.SetInt("Autofire", ai_autofire);
		Load();
		GameMenu o_menu = GameMenu.Instance;
		// Each saved setting is expected twice, for the main menu toggle and for its pause menu
		// twin, in matching order.
		Assert.Equal(new[] { ai_sound, ai_sound, ai_music, ai_music, ai_autofire, ai_autofire }.Select(i => i == 1),
			new[] { o_menu.o_soundToggle, o_menu.o_pauseSoundToggle, o_menu.o_musicToggle, o_menu.o_pauseMusicToggle,
				o_menu.o_autofireToggle, o_menu.o_pauseAutofireToggle }.Select(o => o.isOn));
		AudioSource as_music = MusicHandler.Instance.as_musics[0];
		// Music counts as playing only when its object is active and the source is playing.
		Assert.Equal(ai_music == 1, as_music.gameObject.activeSelf && as_music.isPlaying);
	}
}
