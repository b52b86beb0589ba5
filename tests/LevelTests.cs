/*
 * Tests a level's GameController through the frame loop, judging it by what is shown, the Chronos
 * clocks, PlayerPrefs, Time.timeScale and the active scene. Engine.Frame(0) runs the messages with
 * a zero delta, so a threshold can be checked without time moving.
 */
using Chronos;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class LevelTests : SceneTest
{
	/// <summary>
	/// The Timekeeper makes a clock at scale 1 for a new name, so an untouched clock reads 1.
	/// </summary>
	static float Clock(string name) { return Singleton<Timekeeper>.instance.Clock(name).localTimeScale; }
	static bool Blurred(GameController game) { return game.Camera.GetComponent<BlurOptimized>().enabled; }

	[Fact]
	public void LevelStart_ShowsTheChosenCharacterAndAim()
	{
		// With 1 passed, only Adam shows, which is index 1 in the level's character order.
		Level(1);
		Assert.Equal((false, true, false, true), (Shown("Ellie"), Shown("Adam"), Shown("Carlos"), Shown("AimCanvas")));
	}

	[Fact]
	public void Timers_CountDownAndUp()
	{
		GameController game = Level();
		// Three seconds take 300 down to 297, shown as 04:57, while the clear time counts up to
		// 00:03.
		Run(3);
		Assert.Equal("TIME LEFT 04:57", game.text.text);
		Assert.Equal("00:03", game.LevelClearText.text);
	}

	[Fact]
	public void Timers_RoundTo60SecondsShowsTheNextMinute()
	{
		GameController game = Level();
		// 119.7 s rounds to 120, which must read 02:00 rather than 01:60. A zero frame updates the
		// text without spending time.
		game.LevelTimer = 119.7f;
		Engine.Frame(0);
		Assert.Equal("TIME LEFT 02:00", game.text.text);
	}

	[Fact]
	public void Timers_RunningOutPlaysTheCutsceneOnceThenGameOver()
	{
		GameController game = Level();
		int plays = 0;
		game.GameOverCutscene.CutsceneFinished.AddListener(() => plays++);
		// The timer runs out in the first frame. After 4.5 s the cutscene has played once and the
		// dead image still waits; it shows within one more second.
		game.LevelTimer = 0.05f;
		Run(4.5f);
		Assert.Equal((1, false), (plays, game.urDeadImage.activeSelf));
		Run(1);
		Assert.True(game.urDeadImage.activeSelf);
	}

	[Fact]
	public void LowHealth_GlowsUnder40()
	{
		GameController game = Level(2);
		vThirdPersonController player = Obj("Carlos").GetComponent<vThirdPersonController>();
		// 40 is the boundary: at 40 nothing glows, and at 39 both the inventory glow and Carlos's
		// glow show.
		player.currentHealth = 40;
		Engine.Frame(0);
		Assert.False(Shown("InventoryGlow") || Shown("CarlosHealthGlow"));
		player.currentHealth = 39;
		Engine.Frame(0);
		Assert.True(Shown("InventoryGlow") && Shown("CarlosHealthGlow"));
	}

	[Fact]
	public void Inventory_SlowsEnemiesButNotTheLevelTimer()
	{
		GameController game = Level(1);
		game.InventoryButton();
		Assert.Equal((true, false, false, 0.3f, 0.3f), (Shown("AdamInventory"), Shown("Controls"), Shown("AimCanvas"), Clock("enemy"), Clock("sound")));
		Run(1);
		// The enemy and sound clocks are at 0.3, yet one second still takes a full second off
		// LevelTimer.
		Assert.Equal(299, game.LevelTimer, 3);
		game.InventoryClose();
		Assert.Equal((false, true, true, 1f, 1f), (Shown("AdamInventory"), Shown("Controls"), Shown("AimCanvas"), Clock("enemy"), Clock("sound")));
	}

	[Fact]
	public void HealthPack_RefillsOrSaysHealthIsFull()
	{
		GameController game = Level();
		game.InventoryButton();
		// At full health the pack stays and only the message shows. At 20 the same press fills
		// health to 100, uses the pack and ends the glow.
		game.HealthPack(Obj("EllieHealthPack"));
		Assert.Equal("YOUR HEALTH IS ALREADY FULL", game.infoText.text);
		Assert.Equal((true, false), (Shown("EllieHealthPack"), Shown("EllieInventory")));
		vThirdPersonController player = Obj("Ellie").GetComponent<vThirdPersonController>();
		player.currentHealth = 20;
		Engine.Frame(0);
		game.InventoryButton();
		game.HealthPack(Obj("EllieHealthPack"));
		Assert.Equal((100f, false, false, false), (player.currentHealth, Shown("EllieHealthPack"), Shown("InventoryGlow"), Shown("EllieInventory")));
	}

	[Fact]
	public void RpgPurchase_EquipsTheRpg()
	{
		GameController game = Level(2);
		game.RpgBuyPanel();
		Assert.True(Shown("RpgBuyPanel"));
		game.RPGBUYButton();
		Assert.Equal((1, false, true, false), (PlayerPrefs.GetInt("RpgBought"), Shown("RpgBuyPanel"), Shown("CarlosRPG"), Shown("CarlosRifle")));
		Assert.False(Shown("EllieRPG"));
	}

	[Fact]
	public void RpgAd_GivesRpgTime_OrTheNoAdsPanel()
	{
		GameController game = Level();
		// The ad stub finishes at once, so RewardAd becomes 1. After the frames the flag is back
		// at 0 and 30 s of RPG time have started, which are over by 31 s. With no ad ready the
		// flag is 2, which brings up the no-ads panel.
		game.watchAd();
		Engine.Frame(0);
		Engine.Frame(0);
		Assert.Equal((0, true, "RPG TIME 00:30"), (PlayerPrefs.GetInt("RewardAd"), Shown("RpgTimerText"), game.RpgTimerText.text));
		Run(31);
		Assert.Equal((true, false, 0), (game.RpgTimeOver, Shown("RpgTimerText"), PlayerPrefs.GetInt("RpgOnTillTimer")));
		Advertisement.ready = false;
		game.watchAd();
		Engine.Frame(0);
		Assert.Equal((0, true), (PlayerPrefs.GetInt("RewardAd"), Shown("NoAdsAvailablePanel")));
	}

	[Fact]
	public void OpenDoor_OpensTheDoor()
	{
		GameController game = Level();
		game.OpenDoor();
		Assert.True(game.Door.isOpen);
	}

	[Fact]
	public void LevelClear_ShowsTheMenuAfterTheDelayAndStopsTime()
	{
		GameController game = Level();
		// With a 2 s delay, the menu is still hidden at 1.9 s and up at 2.1 s, showing 00:02 and
		// the 7 kills. Time then stops.
		GameController.zombieKill = 7;
		game.LevelClearWithDelay();
		Run(1.9f);
		Assert.False(Shown("LevelClearMenu"));
		string output = Output(() => Run(0.2f));
		Assert.Equal((true, false, "00:02", "7"), (Shown("LevelClearMenu"), Shown("Controls"), game.LevelClearShowText.text, game.LevelClearZombieKillText.text));
		Assert.Equal((true, 1e-08f, 1, 0f), (Blurred(game), Clock("enemy"), PlayerPrefs.GetInt("TutorialCleard"), Time.timeScale));
		Assert.Contains("Advertisement shown", output);
	}

	[Fact]
	public void GameOver_BloodThenDeadImageThenMenu()
	{
		GameController game = Level();
		game.GameOver();
		Assert.False(Shown("Controls"));
		// Blood builds past 0.8 within 4.9 s. The dead image comes just after 5 s, and the menu
		// only later, with time stopped.
		Run(4.9f);
		Assert.True(game.Camera.GetComponent<CameraFilterPack_AAA_BloodOnScreen>().Blood_On_Screen > 0.8f);
		Assert.False(game.urDeadImage.activeSelf);
		Run(0.2f);
		Assert.Equal((true, false), (game.urDeadImage.activeSelf, game.GameOverMenu.activeSelf));
		string output = Output(() => Run(5));
		Assert.Equal((true, true, 1e-08f, 0f), (game.GameOverMenu.activeSelf, Blurred(game), Clock("enemy"), Time.timeScale));
		Assert.Contains("Advertisement shown", output);
	}

	[Fact]
	public void Pause_ResumeRestartAndMainMenu()
	{
		GameController game = Level();
		game.Pause();
		Assert.Equal((true, false, true, true, 1e-08f, 0f), (Shown("PauseMenu"), Shown("Controls"), Blurred(game), AudioListener.pause, Clock("enemy"), Time.timeScale));
		// Button 0 resumes and undoes each pause effect. Button 1 reloads the same level with a
		// new controller and time at 1. Button 2 goes back to the menu.
		game.PauseButtons(0);
		Assert.Equal((false, true, false, false, 1f, 1f), (Shown("PauseMenu"), Shown("Controls"), Blurred(game), AudioListener.pause, Clock("enemy"), Time.timeScale));
		game.Pause();
		game.PauseButtons(1);
		Engine.Frame(0);
		Assert.NotSame(game, Engine.Find<GameController>());
		Assert.Equal((1, 1f, false), (Scene(), Time.timeScale, Shown("PauseMenu")));
		Engine.Find<GameController>().PauseButtons(2);
		Run(2);
		Assert.Equal(0, Scene());
	}

	[Fact]
	public void MenuButtons_ChangeScene()
	{
		GameController game = Level();
		// levelClearButtons(1) goes to build index 2, and GameOverButtons(0) reloads the current
		// scene. NextLevelButton finds a scene by its name, and GameOverButtons(1) returns to the
		// menu.
		game.levelClearButtons(1);
		Run(2);
		Assert.Equal(2, Scene());
		game = Engine.Find<GameController>();
		game.GameOverButtons(0);
		Engine.Frame(0);
		Assert.Equal(2, Scene());
		Assert.NotSame(game, Engine.Find<GameController>());
		Engine.Find<GameController>().NextLevelButton("Level1");
		Run(2);
		Assert.Equal(1, Scene());
		Engine.Find<GameController>().GameOverButtons(1);
		Run(2);
		Assert.Equal(0, Scene());
	}

	[Fact]
	public void TutorialDialog_ShowsAfter3Seconds()
	{
		GameController game = Level();
		game.dialogboxOn();
		Run(2.9f);
		Assert.False(Shown("TutorialDialog"));
		Run(0.2f);
		Assert.Equal((true, false), (Shown("TutorialDialog"), Shown("Controls")));
	}

	[Fact]
	public void CutsceneOff_LetsTheLevelRunAgain()
	{
		GameController game = Level();
		// While cutscene is set, the timer holds at exactly 300; CutsceneOff lets it count again.
		game.cutscene = true;
		Run(1);
		Assert.Equal(300, game.LevelTimer);
		game.CutsceneOff();
		Run(1);
		Assert.Equal(299, game.LevelTimer, 3);
	}
}
