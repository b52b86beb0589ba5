/*
 * Tests the main menu's buttons by the objects they show, the PlayerPrefs they save, the quality
 * level they set and the scene that loads.
 */
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
	static MainMenuScript Menu()
	{
		Load(0);
		return Engine.Find<MainMenuScript>();
	}

	[Fact]
	public void MenuStart_ClearsLocksOnlyAfterTheTutorial()
	{
		// Start resets the saved character to 0 and unpauses audio. It clears the level locks only
		// once TutorialCleard is 1.
		PlayerPrefs.SetInt("Chracter", 2);
		AudioListener.pause = true;
		Menu();
		Assert.True(Shown("Level1Lock") && Shown("Level2Lock"));
		Assert.Equal(0, PlayerPrefs.GetInt("Chracter"));
		Assert.False(AudioListener.pause);
		PlayerPrefs.SetInt("TutorialCleard", 1);
		Menu();
		Assert.False(Shown("Level1Lock") || Shown("Level2Lock"));
	}

	[Fact]
	public void CharacterChoice_ShowsAndSavesTheCharacter()
	{
		MainMenuScript menu = Menu();
		// Saved character numbers are 0 Ellie, 1 Adam and 2 Carlos; each button shows only its own
		// character.
		menu.CarlosOnButton();
		Assert.Equal((false, false, true, 2), (Shown("Ellie"), Shown("Adam"), Shown("Carlos"), PlayerPrefs.GetInt("Chracter")));
		menu.AdmamOnButton();
		Assert.Equal((false, true, false, 1), (Shown("Ellie"), Shown("Adam"), Shown("Carlos"), PlayerPrefs.GetInt("Chracter")));
		menu.EllieOnButton();
		Assert.Equal((true, false, false, 0), (Shown("Ellie"), Shown("Adam"), Shown("Carlos"), PlayerPrefs.GetInt("Chracter")));
	}

	[Fact]
	public void LevelLoading_ShowsTheBarAndLoadsTheScene()
	{
		MainMenuScript menu = Menu();
		// At 1 s the menu is still scene 0, and by 2 s level 2 is active. The bar is left at 0.9,
		// where the engine holds progress until activation.
		menu.LevelButton(2);
		Assert.True(menu.LoadingScreen.activeSelf && menu.ProgressBar.gameObject.activeSelf);
		Run(1);
		Assert.Equal(0, Scene());
		Run(1);
		Assert.Equal(2, Scene());
		Assert.Equal(0.9f, menu.ProgressBar.value);
	}

	[Fact]
	public void PlayButton_LoadsTheFirstLevel()
	{
		Menu().PlayButton();
		Run(2);
		Assert.Equal(1, Scene());
	}

	[Fact]
	public void Sound_OffAndOnAgain()
	{
		MainMenuScript menu = Menu();
		// A "sound" value of 1 means off: audio is paused and the off button is shown.
		menu.SoundOff();
		Assert.Equal((1, true, true, false), (PlayerPrefs.GetInt("sound"), AudioListener.pause, Shown("SoundOffButton"), Shown("SoundOnButton")));
		menu.SoundOn();
		Assert.Equal((0, false, false, true), (PlayerPrefs.GetInt("sound"), AudioListener.pause, Shown("SoundOffButton"), Shown("SoundOnButton")));
	}

	[Fact]
	public void UpdateLevels_ClearsAsManyLocksAsLevelsCleared()
	{
		MainMenuScript menu = Menu();
		// One cleared level removes only the first lock.
		PlayerPrefs.SetInt("LevelsCleared", 1);
		menu.updateLevels();
		Assert.Equal((false, true), (Shown("Level1Lock"), Shown("Level2Lock")));
	}

	[Fact]
	public void Quality_SavesTheLevelPlusOne_OtherValuesDoNothing()
	{
		MainMenuScript menu = Menu();
		// The saved value is the level plus one, so level 2 saves 3 and level 0 saves 1. The value
		// 3 is not a known level and changes nothing.
		menu.SettingsButton(2);
		Assert.Equal((3, 2, true, false), (PlayerPrefs.GetInt("QualitySettings"), QualitySettings.GetQualityLevel(), Shown("HighSelected"), Shown("LowSelected")));
		menu.SettingsButton(0);
		Assert.Equal((1, 0, false, true), (PlayerPrefs.GetInt("QualitySettings"), QualitySettings.GetQualityLevel(), Shown("HighSelected"), Shown("LowSelected")));
		menu.SettingsButton(3);
		Assert.Equal((1, 0, true), (PlayerPrefs.GetInt("QualitySettings"), QualitySettings.GetQualityLevel(), Shown("LowSelected")));
	}

	[Fact]
	public void FirstTimeQuality_SetsTheLevelAndTurnsEffectsOn()
	{
		MainMenuScript menu = Menu();
		// The first-time choice saves level 1 as 2 and turns Bloom, AA and vignette on.
		menu.FirstTimeQualityButtons(1);
		Assert.Equal((2, 1, true), (PlayerPrefs.GetInt("QualitySettings"), QualitySettings.GetQualityLevel(), Shown("MediumSelected")));
		Assert.Equal((1, 1, 1), (PlayerPrefs.GetInt("Bloom"), PlayerPrefs.GetInt("AA"), PlayerPrefs.GetInt("vignette")));
	}

	[Fact]
	public void Effects_ToggleAndSave()
	{
		MainMenuScript menu = Menu();
		// Each effect toggles its flag from 0 to 1 and shows its marker; a second Bloom turns it
		// back to 0.
		menu.Bloom(); menu.AO(); menu.SSR(); menu.AA(); menu.MotionBlur(); menu.Vignette();
		foreach (string effect in new[] { "Bloom", "AO", "SSR", "AA", "MB", "vignette" })
			Assert.Equal(1, PlayerPrefs.GetInt(effect));
		Assert.True(Shown("BloomOn") && Shown("AOOn") && Shown("SSROn") && Shown("AAOn") && Shown("MotionBlurOn") && Shown("VignetteOn"));
		menu.Bloom();
		Assert.Equal((0, false), (PlayerPrefs.GetInt("Bloom"), Shown("BloomOn")));
	}

	[Fact]
	public void ShopCounters_AddUp()
	{
		MainMenuScript menu = Menu();
		// Together, the three health buttons and the three bullet buttons bring each counter to
		// 110.
		menu.HealthCountPlusOne(); menu.HealthCountPlusTen(); menu.HealthCountPlusNinety();
		menu.BulletCountPlusOne(); menu.BulletCountPlusOTen(); menu.BulletCountPlusNinety();
		Assert.Equal((110, 110), (PlayerPrefs.GetInt("InfiniteHealth"), PlayerPrefs.GetInt("InfiniteBullets")));
		Assert.True(Shown("BoughtHealth") && Shown("BoughtBullets"));
	}

	[Fact]
	public void StoreLinks_OpenTheStorePages()
	{
		MainMenuScript menu = Menu();
		// The OpenURL stub prints the address, so the captured output shows which store page
		// opened.
		Assert.Contains("OpenURL https://play.google.com/store/apps/developer", Output(menu.MoreGamesButton));
		Assert.Contains("OpenURL https://play.google.com/store/apps/details", Output(menu.LikeButton));
	}

	[Fact]
	public void MenuAd_ShowsAnAd()
	{
		Assert.Contains("Advertisement shown", Output(Menu().ShowAD));
	}

	[Fact]
	public void Exit_Quits()
	{
		bool quit = false;
		System.Action onQuit = () => quit = true;
		Application.quitting += onQuit;
		Menu().Exit();
		// Removing the handler keeps it off later tests that quit.
		Application.quitting -= onQuit;
		Assert.True(quit);
	}
}
