/*
 * Runs the main menu: character choice, level unlocking, scene loading with a progress bar, sound
 * muting, quality and effect toggles, and shop counters. Choices are stored in PlayerPrefs at the
 * moment of each button press, and the scene objects here only mirror those values by being
 * switched on or off. Start resets the character key to 0, the same value EllieOnButton writes.
 * Both level buttons share one coroutine, which holds the new scene back until loading reaches its
 * activation point.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuScript : MonoBehaviour {

	/// <summary>
	/// Shown only while their character is selected; each character button activates its own array
	/// and deactivates the other two.
	/// </summary>
	public GameObject[] EllieObjects;
	public GameObject[] AdamObjects;
	public GameObject[] CarlosObjects;

	/// <summary>
	/// Lock overlays in level order. updateLevels hides the first LevelsCleared of them, and Start
	/// hides all of them once TutorialCleard is 1.
	/// </summary>
	public GameObject[] LevelLocks;

	AsyncOperation ao;
	public GameObject LoadingScreen;
	public Slider ProgressBar;
	public bool isFakeLoadingBar = false;

	public GameObject SoundOfff;
	public GameObject SoundOnn;

	public void ShowAD()
	{
		AdsManager.ShowAd();
	}

	int LevelToBe; 

	void Start()
	{
		// A cleared tutorial unlocks every level at once, whatever LevelsCleared holds.
		if (PlayerPrefs.GetInt ("TutorialCleard") == 1) {
			foreach (GameObject locks in LevelLocks) {
				locks.SetActive (false);
			}
		}
		// Character key: 0 is Ellie, 1 Adam, 2 Carlos, matching the three buttons below.
		PlayerPrefs.SetInt ("Chracter", 0);
		// This clears any pause left by SoundOff so audio plays in the menu, but the stored sound
		// key is not changed.
		AudioListener.pause = false;

		print ("playerpref"+PlayerPrefs.GetInt ("LevelsCleared"));

	}

	public void AdmamOnButton()
	{
		foreach (GameObject AdamObject in AdamObjects) {
			AdamObject.SetActive (true);
		}
		foreach (GameObject EllieObject in EllieObjects) {
			EllieObject.SetActive (false);
		}
		foreach (GameObject CarlosObject in CarlosObjects) {
			CarlosObject.SetActive (false);
		}

		PlayerPrefs.SetInt ("Chracter", 1);
	}
	public void EllieOnButton()
	{
		foreach (GameObject AdamObject in AdamObjects) {
			AdamObject.SetActive (false);
		}
		foreach (GameObject EllieObject in EllieObjects) {
			EllieObject.SetActive (true);
		}
		foreach (GameObject CarlosObject in CarlosObjects) {
			CarlosObject.SetActive (false);
		}

		PlayerPrefs.SetInt ("Chracter", 0);

	}

	public void CarlosOnButton()
	{
		foreach (GameObject AdamObject in AdamObjects) {
			AdamObject.SetActive (false);
		}
		foreach (GameObject EllieObject in EllieObjects) {
			EllieObject.SetActive (false);
		}
		foreach (GameObject CarlosObject in CarlosObjects) {
			CarlosObject.SetActive (true);
		}

		PlayerPrefs.SetInt ("Chracter", 2);

	}

	/// <summary>
	/// PlayButton always loads build index 1, while LevelButton passes its number straight through
	/// as a build index.
	/// </summary>
	public void PlayButton()
	{
		LoadingScreen.SetActive (true);
		ProgressBar.gameObject.SetActive (true);
		StartCoroutine (LoadlevelWithProgress (1));

	}
	public void LevelButton(int LevelNumber)
	{
		LoadingScreen.SetActive (true);
		ProgressBar.gameObject.SetActive (true);
		StartCoroutine (LoadlevelWithProgress (LevelNumber));

	}
	public void Exit()
	{
		Application.Quit ();
	}


	/// <summary>
	/// Waits one second, then loads the scene by build index with activation held back. While
	/// activation is off, Unity stops progress at 0.9, so the bar fills to 0.9 before the switch is
	/// allowed. isDone becomes true only after the new scene activates.
	/// </summary>
	IEnumerator LoadlevelWithProgress(int levelindex)
	{
		yield return new WaitForSeconds (1.0f);
		print ("async");
		ao = SceneManager.LoadSceneAsync (levelindex);
		ao.allowSceneActivation = false;
		while(!ao.isDone)
		{
			ProgressBar.value = ao.progress;
			if (ao.progress == 0.9f) {
				ao.allowSceneActivation = true;
			}
			print (ao.progress);
			yield return null;

		}
	}

	public void MoreGamesButton()
	{
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example+Studio");
	}
	public void LikeButton()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.zombiegame");
	}

	public void SoundOff()
	{
		// A sound key of 1 means muted and 0 means on. AudioListener.pause silences all audio at
		// once.
		PlayerPrefs.SetInt ("sound", 1);

		AudioListener.pause = true;
		SoundOnn.SetActive (false);
		SoundOfff.SetActive (true);
	}

	public void SoundOn()
	{
		PlayerPrefs.SetInt ("sound", 0);

		AudioListener.pause = false;
		SoundOfff.SetActive (false);
		SoundOnn.SetActive (true);
	}

	public void updateLevels()
	{
		// The loop bound is read from PlayerPrefs on each pass. For example, a LevelsCleared of 3
		// hides LevelLocks 0, 1 and 2.
		for (int i = 0; i < PlayerPrefs.GetInt ("LevelsCleared");i++) {
			LevelLocks [i].SetActive (false);
		}
	}


	public GameObject bloombutton;
	public GameObject antialisingbutton;
	public GameObject screenSpaceReflectionbutton;
	public GameObject AmbientOclusionbutton;
	public GameObject motionBlurbutton;
	public GameObject vignettebutton;


	/// <summary>
	/// These flags are not loaded from PlayerPrefs, so each starts false and the first toggle
	/// writes 1.
	/// </summary>
	bool bloom;
	bool antialising;
	bool screenSpaceReflection;
	bool AmbientOclusion;
	bool motionBlur;
	bool vignette;

	public GameObject low;
	public GameObject medium;
	public GameObject high;
	public GameObject AllGameObjects;

	/// <summary>
	/// The stored QualitySettings value is the quality level plus one, so 1 is low, 2 medium and 3
	/// high. Any other button number does nothing.
	/// </summary>
	public void SettingsButton(int button)
	{
		switch (button) 
		{
		case 0:
			low.SetActive (true);
			medium.SetActive (false);
			high.SetActive (false);
			QualitySettings.SetQualityLevel (0);
			PlayerPrefs.SetInt ("QualitySettings", 1);
			break;
		case 1:
			low.SetActive (false);
			medium.SetActive (true);
			high.SetActive (false);
			QualitySettings.SetQualityLevel (1);
			PlayerPrefs.SetInt ("QualitySettings", 2);
			break;
		case 2:
			low.SetActive (false);
			medium.SetActive (false);
			high.SetActive (true);
			QualitySettings.SetQualityLevel (2);
			PlayerPrefs.SetInt ("QualitySettings", 3);
			break;
		}
	}

	/// <summary>
	/// Bloom, AA and Vignette toggle rather than set. From their starting false state, one call
	/// turns those effects on, and a second call turns them back off.
	/// </summary>
	public void FirstTimeQualityButtons(int button)
	{
		switch (button) 
		{
		case 0:
			QualitySettings.SetQualityLevel (0);
			PlayerPrefs.SetInt ("QualitySettings", 1);
			Low ();
			break;
		case 1:
			QualitySettings.SetQualityLevel (1);
			PlayerPrefs.SetInt ("QualitySettings", 2);
			Bloom ();
			AA ();
			Vignette ();
			Medium ();
			break;
		case 2:
			QualitySettings.SetQualityLevel (2);
			PlayerPrefs.SetInt ("QualitySettings", 3);
			Bloom ();
			AA ();
			Vignette ();
			High ();
			break;
		}
	}

	public void Low()
	{
		low.SetActive (true);
		medium.SetActive (false);
		high.SetActive (false);
	}

	public void Medium()
	{
		medium.SetActive (true);
		high.SetActive (false);
		low.SetActive (false);
	}
	public void High()
	{
		high.SetActive (true);
		low.SetActive (false);
		medium.SetActive (false);
	}




	/// <summary>
	/// Each effect method flips its flag, then writes 1 or 0 to its own key and shows or hides its
	/// marker to match.
	/// </summary>
	public void Bloom()
	{
		bloom = !bloom;
		if (bloom)
		{
			PlayerPrefs.SetInt ("Bloom", 1);
			bloombutton.SetActive (true);
		}
		else
		{
			PlayerPrefs.SetInt ("Bloom", 0);
			bloombutton.SetActive (false);
		}
	}
	public void AO()
	{
		AmbientOclusion = !AmbientOclusion;
		if (AmbientOclusion)
		{
			PlayerPrefs.SetInt ("AO", 1);
			AmbientOclusionbutton.SetActive (true);
		}
		else
		{
			PlayerPrefs.SetInt ("AO", 0);
			AmbientOclusionbutton.SetActive (false);
		}
	}
	public void SSR()
	{
		screenSpaceReflection = !screenSpaceReflection;
		if (screenSpaceReflection)
		{
			PlayerPrefs.SetInt ("SSR", 1);
			screenSpaceReflectionbutton.SetActive (true);
		}
		else
		{
			PlayerPrefs.SetInt ("SSR", 0);
			screenSpaceReflectionbutton.SetActive (false);
		}
	}
	public void AA()
	{
		antialising = !antialising;
		if (antialising)
		{
			PlayerPrefs.SetInt ("AA", 1);
			antialisingbutton.SetActive (true);
		}
		else
		{
			PlayerPrefs.SetInt ("AA", 0);
			antialisingbutton.SetActive (false);
		}
	}
	public void MotionBlur()
	{
		motionBlur = !motionBlur;
		if (motionBlur)
		{
			PlayerPrefs.SetInt ("MB", 1);
			motionBlurbutton.SetActive (true);
		}
		else
		{
			PlayerPrefs.SetInt ("MB", 0);
			motionBlurbutton.SetActive (false);
		}
	}
	public void Vignette()
	{
		vignette = !vignette;
		if (vignette)
		{
			PlayerPrefs.SetInt ("vignette", 1);
			vignettebutton.SetActive (true);
		}
		else
		{
			PlayerPrefs.SetInt ("vignette", 0);
			vignettebutton.SetActive (false);
		}
	}

	public GameObject QualityPanel;

	public GameObject BoughtHealth;
	public GameObject BoughtBullets;


	/// <summary>
	/// Shop methods add to the stored totals, with the Ninety variants adding 99. Each then shows
	/// its purchase marker.
	/// </summary>
	public void HealthCountPlusOne()
	{
		PlayerPrefs.SetInt ("InfiniteHealth", PlayerPrefs.GetInt ("InfiniteHealth") + 1);
		BoughtHealth.SetActive (true);
	}

	public void BulletCountPlusOne()
	{
		PlayerPrefs.SetInt ("InfiniteBullets", PlayerPrefs.GetInt ("InfiniteBullets") + 1);
		BoughtBullets.SetActive (true);
	}

	public void HealthCountPlusTen()
	{
		PlayerPrefs.SetInt ("InfiniteHealth", PlayerPrefs.GetInt ("InfiniteHealth") + 10);
		BoughtHealth.SetActive (true);
	}

	public void BulletCountPlusOTen()
	{
		PlayerPrefs.SetInt ("InfiniteBullets", PlayerPrefs.GetInt ("InfiniteBullets") + 10);
		BoughtBullets.SetActive (true);
	}

	public void HealthCountPlusNinety()
	{
		PlayerPrefs.SetInt ("InfiniteHealth", PlayerPrefs.GetInt ("InfiniteHealth") + 99);
		BoughtHealth.SetActive (true);
	}

	public void BulletCountPlusNinety()
	{
		PlayerPrefs.SetInt ("InfiniteBullets", PlayerPrefs.GetInt ("InfiniteBullets") + 99);
		BoughtBullets.SetActive (true);
	}
}
