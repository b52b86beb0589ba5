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
}
