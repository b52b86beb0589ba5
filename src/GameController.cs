/*
 * Runs one level's session: it activates the character chosen in PlayerPrefs, counts a level timer
 * down while counting a clear time up, and opens the inventory, pause, level-clear and game-over
 * menus. Update runs every frame; while the cutscene flag is set it only advances the clear time.
 * Otherwise it also ticks the timers, lights low-health glows, deepens the blood filter after
 * death and polls the PlayerPrefs key RewardAd. The menus share GameObjectsToOff, hiding those
 * objects when a menu opens and reactivating them when it closes, and they freeze play through
 * Time.timeScale and the Chronos clocks "enemy" and "sound".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Invector.CharacterController;
public class GameController : MonoBehaviour
{

    public string LevelLoadName;

    public GameObject[] Characters;
    public GameObject[] Inventory;
    /// <summary>
    /// Index into Characters, Inventory and HealthGlow, read in Start, so all three arrays need an
    /// entry at this index.
    /// </summary>
    int chracterNum;
    GameObject CurrentCharcater;
    public Text text;
    /// <summary>
    /// Seconds remaining, reduced by the Timeline deltaTime in UpdateLevelTimer; once it drops
    /// below zero the game-over cutscene starts.
    /// </summary>
    public float LevelTimer;
    public Text infoText;
    
    public vSimpleDoor Door;

    public GameObject AimCanvas;

    /// <summary>
    /// Static, so the value is shared by every GameController and reset to 0 in Start; LevelClear
    /// shows it.
    /// </summary>
    public static int zombieKill;


    public Text LevelClearText;
    /// <summary>
    /// Elapsed seconds for the level, counted up every frame even while a cutscene runs.
    /// </summary>
    private float LevelClearTimer;
    public Text LevelClearShowText;
    public Text LevelClearZombieKillText;
    public GameObject[] GameObjectsToOff;
    public GameObject levelClearMenu;
    public GameObject GameOverMenu;
    public GameObject PauseMenu;


    public GameObject Camera;
    public GameObject GameOverCam;

    /// <summary>
    /// Holds the async load started by either progress coroutine.
    /// </summary>
    AsyncOperation ao;

   
    public GameObject LoadingScreen;
    public Slider ProgressBar;

    public CinemaDirector.Cutscene GameOverCutscene;

    [Header("==============Inventory==============")]
    public GameObject urDeadImage;

    public GameObject InventoryGlow;
    public GameObject[] HealthGlow;

    public GameObject tutorialDialogBox;



    /// <summary>
    /// Lerp parameter for the blood filter, advanced only after death.
    /// </summary>
    float t = 0;
    bool IsDead = false;
    /// <summary>
    /// Limits GameOverCutscene.Play to the first frame on which LevelTimer is negative.
    /// </summary>
    bool gameoverOnce = false;
    /// <summary>
    /// While true, Update skips everything except LevelTimerIncrease; CutsceneOff clears it.
    /// </summary>
    public bool cutscene = false;


    [Header("==============INAPP STUFFS==============")]
    public GameObject inappPanel;
    public Text RpgTimerText;
    public float RpgTimer;
    /// <summary>
    /// True while no RPG countdown runs, so the expiry cleanup in Update runs once per countdown.
    /// </summary>
    public bool RpgTimeOver = true;
    public GameObject NoAdsAvailablePanel;


    [Header("==============Asset Bundle==============")]
    public AssetDownloader assetDownloader;


    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
       

		 // GetInt returns 0 when the key is absent, so the first character is used by default.
		 chracterNum = PlayerPrefs.GetInt("Chracter");
        zombieKill = 0;
        
      

        CurrentCharcater = Characters[chracterNum];
        Characters[chracterNum].SetActive(true);
        AimCanvas.SetActive(true);

    }

    void Update()
    {
        // Receives the value from before this frame's increment, so the text trails the timer by
        // one frame.
        LevelTimerIncrease(LevelClearTimer);
        if (!cutscene)
        {
            if (LevelTimer < 0)
            {
                
                    if (!gameoverOnce)
                    {
                        GameOverCutscene.Play();

                    gameoverOnce = true;
                    }
            }
            else
                UpdateLevelTimer(LevelTimer);


            // At health below 40 this re-enables both glows every frame; HealthPack turns
            // InventoryGlow off again after a refill.
            if (CurrentCharcater.GetComponent<vThirdPersonController>().currentHealth < 40)
            {
                InventoryGlow.SetActive(true);
                HealthGlow[chracterNum].SetActive(true);
            }

            if (IsDead)
            {
                // At 0.3 per second, t reaches 1 after about 3.3 seconds, moving the filter from
                // 0.8 to 1.6; Mathf.Lerp clamps t, so the value stays at 1.6 after that.
                t += 0.3f * Time.deltaTime;
                Camera.GetComponent<CameraFilterPack_AAA_BloodOnScreen>().Blood_On_Screen = Mathf.Lerp(0.8f, 1.6f, t);
                GameOverCam.GetComponent<CameraFilterPack_AAA_BloodOnScreen>().Blood_On_Screen = Mathf.Lerp(0.8f, 1.6f, t);
            }

            // ShowAd sets RpgTimer to 30; each frame it counts down, and the first frame on which
            // it is 0 or less takes the else branch once, hiding the text and clearing
            // RpgOnTillTimer.
            if (RpgTimer > 0)
            {
                RpgTimerDecrement(RpgTimer);
                RpgTimeOver = false;
            }
            else if (!RpgTimeOver)
            {
                RpgTimeOver = true;
                RpgTimerText.gameObject.SetActive(false);
                PlayerPrefs.SetInt("RpgOnTillTimer", 0);
            }

            // A RewardAd value of 1 grants the RPG timer and 2 shows the no-ads panel; resetting
            // it to 0 makes each signal act only once.
            if (PlayerPrefs.GetInt("RewardAd") == 1)
            {
                ShowAd();
                PlayerPrefs.SetInt("RewardAd", 0);
            }

            if (PlayerPrefs.GetInt("RewardAd") == 2)
            {
                NoAdsAvailablePanel.SetActive(true);
                PlayerPrefs.SetInt("RewardAd", 0);
            }
        }
    }

    public void CutsceneOff()
    {
        cutscene = false;
    }

   

    /// <summary>
    /// Slows the enemy and sound clocks to 0.3 instead of stopping them, and leaves Time.timeScale
    /// alone; InventoryClose puts both clocks back to 1.
    /// </summary>
    public void InventoryButton()
    {
        Inventory[chracterNum].SetActive(true);

        foreach (GameObject gobj in GameObjectsToOff) {

            gobj.SetActive(false);
        }


        Chronos.Singleton<Chronos.Timekeeper>.instance.Clock("enemy").localTimeScale = 0.3f;
        Chronos.Singleton<Chronos.Timekeeper>.instance.Clock("sound").localTimeScale = 0.3f;
    }
    public void InventoryClose()
    {
        Inventory[chracterNum].SetActive(false);
        foreach (GameObject gobj in GameObjectsToOff)
        {
            gobj.SetActive(true);
        }

        Chronos.Singleton<Chronos.Timekeeper>.instance.Clock("enemy").localTimeScale = 1f;
        Chronos.Singleton<Chronos.Timekeeper>.instance.Clock("sound").localTimeScale = 1f;

    }

    /// <summary>
    /// Formats first and decrements after. Example: 119.6 s gives minutes 1 and seconds Round(59.6)
    /// = 60, which the check turns into 02:00 instead of 01:60.
    /// </summary>
    public void UpdateLevelTimer(float totalSeconds)
    {
        int minutes = Mathf.FloorToInt(totalSeconds / 60f);
		int seconds = Mathf.RoundToInt(totalSeconds%60f);

		if(seconds==60){
			seconds=0;
			minutes+=1;
		}
		
		// Uses the Chronos Timeline on this GameObject, so the countdown follows that clock's time
		// scale rather than Time.deltaTime.
		LevelTimer-=GetComponent<Chronos.Timeline>().deltaTime;
		text.text = ("TIME LEFT "+minutes.ToString("00")+":"+seconds.ToString("00"));
       
    }
	
	/// <summary>
	/// Same formatting and seconds rollover as UpdateLevelTimer, but LevelClearTimer counts up.
	/// </summary>
	public void LevelTimerIncrease(float totalSeconds)
    {
        int minutes = Mathf.FloorToInt(totalSeconds / 60f);
		int seconds = Mathf.RoundToInt(totalSeconds%60f);

		if(seconds==60){
			seconds=0;
			minutes+=1;
		}
		
		LevelClearTimer+=GetComponent<Chronos.Timeline>().deltaTime;
		LevelClearText.text = (minutes.ToString("00")+":"+seconds.ToString("00"));
       
    }

    public void RpgBuyPanel()
    {
        inappPanel.SetActive(true);
    }

    /// <summary>
    /// Stores the purchase in PlayerPrefs, then equips the weapon through the current character's
    /// WeaponInventory.
    /// </summary>
    public void RPGBUYButton()
    {
        PlayerPrefs.SetInt("RpgBought", 1);
        inappPanel.SetActive(false);
        CurrentCharcater.GetComponent<WeaponInventory>().RPGEquipButton();
    }

    public void watchAd()
    {
        AdsManager.ShowRewardAd();
    }

    /// <summary>
    /// Grants a 30-second RPG window; Update shows and decrements the countdown from the next
    /// frame.
    /// </summary>
    void ShowAd()
    {
        PlayerPrefs.SetInt("RpgAd", 1);
        PlayerPrefs.SetInt("RpgOnTillTimer", 1);
        RpgTimerText.gameObject.SetActive(true);
        inappPanel.SetActive(false);
        RpgTimer = 30;
    }

    /// <summary>
    /// Example: RpgTimer 30 displays "RPG TIME 00:30", then drops by the Timeline deltaTime.
    /// </summary>
    public void RpgTimerDecrement(float totalSeconds)
    {
        int minutes = Mathf.FloorToInt(totalSeconds / 60f);
        int seconds = Mathf.RoundToInt(totalSeconds % 60f);

        if (seconds == 60)
        {
            seconds = 0;
            minutes += 1;
        }

        RpgTimer -= GetComponent<Chronos.Timeline>().deltaTime;
        RpgTimerText.text = ("RPG TIME " + minutes.ToString("00") + ":" + seconds.ToString("00"));

    }

    public void OpenDoor()
    {
        Door.OpenOnButton();
    }

    /// <summary>
    /// Invoke uses scaled time, so the menu appears after 2 seconds of game time.
    /// </summary>
    public void LevelClearWithDelay()
    {
        Invoke("LevelClear", 2);
        
    }

    /// <summary>
    /// Freezes the level behind the clear menu: the enemy clock drops to 1e-08 and Time.timeScale
    /// to 0 as the last step.
    /// </summary>
    public void LevelClear()
    {
        levelClearMenu.SetActive(true);

		foreach (GameObject gobj in GameObjectsToOff) {
			
			gobj.SetActive(false);
		}
		
		// Copies the running clear time so the menu shows the time at which the level was cleared.
		LevelClearShowText.text = LevelClearText.text;
		LevelClearZombieKillText.text = zombieKill.ToString();

        Camera.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled = true;
        Chronos.Singleton<Chronos.Timekeeper>.instance.Clock("enemy").localTimeScale = 1e-08f;
		
		PlayerPrefs.SetInt("TutorialCleard",1);
       
		AdsManager.ShowAd();

		Time.timeScale = 0;


	
    }


	 public void GameOver() {

		 StartCoroutine(GameOverFunc());
		 
		 
	 }
    /// <summary>
    /// Sets IsDead first, so the blood filter grows during the waits. Both waits use scaled time
    /// and finish only because Time.timeScale is still nonzero; setting it to 0 earlier would stall
    /// the coroutine. The game-over menu appears about 10 seconds after the call.
    /// </summary>
    public IEnumerator GameOverFunc()
    {
        
		IsDead = true;
		foreach (GameObject gobj in GameObjectsToOff) {
			
			gobj.SetActive(false);
		}
		yield return new WaitForSeconds(5f);
		urDeadImage.SetActive(true);
		yield return new WaitForSeconds(5f);
		GameOverMenu.SetActive(true);
		AdsManager.ShowAd();

		Camera.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled = true;
		Time.timeScale = 0;
		
        Chronos.Singleton<Chronos.Timekeeper>.instance.Clock("enemy").localTimeScale = 1e-08f;
		


    }

    /// <summary>
    /// Unlike InventoryButton, this stops the game fully with Time.timeScale 0 and pauses all
    /// audio.
    /// </summary>
    public void Pause()
    {
        PauseMenu.SetActive(true);
        foreach (GameObject gobj in GameObjectsToOff)
        {

            gobj.SetActive(false);
        }

        Camera.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled = true;
        AudioListener.pause = true;
        Chronos.Singleton<Chronos.Timekeeper>.instance.Clock("enemy").localTimeScale = 1e-08f;
        AdsManager.ShowAd();
        Time.timeScale = 0;
    }





	 /// <summary>
	 /// The coroutine first waits 1 second of scaled time, so setting Time.timeScale to 1 in this
	 /// call is what lets it continue after a frozen menu.
	 /// </summary>
	 public void NextLevelButton(string LevelName){
        LoadingScreen.SetActive(true);
        ProgressBar.gameObject.SetActive(true);
        StartCoroutine(LoadlevelWithProgressName(LevelName));
        AudioListener.pause = false;
        if (assetDownloader != null) { assetDownloader.restart(); }
        Time.timeScale = 1;
    }

	
	/// <summary>
	/// 0 loads build index 0, 1 loads the scene named "Level2", and any other value does nothing.
	/// </summary>
	public void levelClearButtons(int i){
		
		switch (i) {
            case 0:

                LoadingScreen.SetActive(true);
                ProgressBar.gameObject.SetActive(true);
                StartCoroutine(LoadlevelWithProgress(0));
                AudioListener.pause = false;
                if (assetDownloader != null) { assetDownloader.restart(); }
                Time.timeScale = 1;

                break;

            case 1:
                {

                    LoadingScreen.SetActive(true);
                    ProgressBar.gameObject.SetActive(true);
                    StartCoroutine(LoadlevelWithProgressName("Level2"));
                    AudioListener.pause = false;
                    if (assetDownloader != null) { assetDownloader.restart(); }
                    Time.timeScale = 1;
                    break;
                }
            case 2:
                break;

            default:
                break;
        }
    }
	
	public void GameOverButtons(int i){
		
		switch (i) {
            case 0:
            {
                    // LoadScene takes effect only at the end of the frame, so the reset statements
                    // below still run first.
                    SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
                    AudioListener.pause = false;
                    LoadingScreen.SetActive(true);
                    if (assetDownloader != null) { assetDownloader.restart(); }
                    Time.timeScale = 1;
                    break;
            }
            case 1:
                {
                    LoadingScreen.SetActive(true);
                    ProgressBar.gameObject.SetActive(true);
                    StartCoroutine(LoadlevelWithProgress(0));

                    AudioListener.pause = false;
                    LoadingScreen.SetActive(true);
                    if (assetDownloader != null) { assetDownloader.restart(); }
                    Time.timeScale = 1;
                    break;
                }

            case 2:
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// 0 undoes Pause, 1 reloads the current scene, 2 loads build index 0, and other values do
    /// nothing.
    /// </summary>
    public void PauseButtons(int i)
    {

        switch (i)
        {
            case 0: //resume
                {

                    PauseMenu.SetActive(false);
                    Chronos.Singleton<Chronos.Timekeeper>.instance.Clock("enemy").localTimeScale = 1f;
                    foreach (GameObject gobj in GameObjectsToOff)
                    {

                        gobj.SetActive(true);
                    }


                    Time.timeScale = 1;
                    Camera.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled = false;

                    AudioListener.pause = false;
                    break;
                }

            case 1: //restart
                {

                    SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);

                    Chronos.Singleton<Chronos.Timekeeper>.instance.Clock("enemy").localTimeScale = 1f;
                    AudioListener.pause = false;
                    LoadingScreen.SetActive(true);
                    if (assetDownloader != null) { assetDownloader.restart(); }
                    Time.timeScale = 1;


                    break;
                }

            case 2: //main menu
                {
                    LoadingScreen.SetActive(true);
                    ProgressBar.gameObject.SetActive(true);
                    StartCoroutine(LoadlevelWithProgress(0));

                    Chronos.Singleton<Chronos.Timekeeper>.instance.Clock("enemy").localTimeScale = 1f;
                    AudioListener.pause = false;
                    LoadingScreen.SetActive(true);
                    if (assetDownloader != null) { assetDownloader.restart(); }
                    Time.timeScale = 1;
                    break;
                }

            default:
                break;
        }

    }

    /// <summary>
    /// Refills to maxHealth only when health is below it, then hides the used button; either way
    /// the inventory closes, which restores the clocks.
    /// </summary>
    public void HealthPack(GameObject button)
	{

		if (CurrentCharcater.GetComponent<vThirdPersonController>().currentHealth < CurrentCharcater.GetComponent<vThirdPersonController>().maxHealth)
		{
			CurrentCharcater.GetComponent<vThirdPersonController>().currentHealth = CurrentCharcater.GetComponent<vThirdPersonController>().maxHealth;

			button.SetActive(false);
            InventoryGlow.SetActive(false);
			InventoryClose();
		}
		else
		{
			infoText.text="YOUR HEALTH IS ALREADY FULL";
			InventoryClose();
		}
	}

    /// <summary>
    /// Shows the tutorial dialog after 3 seconds of scaled time through the method named delay.
    /// </summary>
    public void dialogboxOn()
    {
        Invoke("delay",3);
    }

    void delay() {

        tutorialDialogBox.SetActive(true);

        foreach (GameObject gobj in GameObjectsToOff)
        {

            gobj.SetActive(false);
        }
    }


    /// <summary>
    /// With activation off, Unity stops progress at 0.9. The loop then turns activation on, and
    /// isDone becomes true only after the scene switches, which ends the loop.
    /// </summary>
    IEnumerator LoadlevelWithProgress(int levelIndex){
        
		yield return new WaitForSeconds(1f);
        ao = SceneManager.LoadSceneAsync(levelIndex);
        //scene will not automatically change
        ao.allowSceneActivation = false;
        while (!ao.isDone)
        {
            ProgressBar.value = ao.progress;
            if(ao.progress==0.9f)
            {
                ao.allowSceneActivation = true;
            }
            print(ao.progress);
            yield return null;
        }
    }
	
	
	/// <summary>
	/// Same flow as LoadlevelWithProgress, but loads the scene by name.
	/// </summary>
	IEnumerator LoadlevelWithProgressName(string LevelName){
		yield return new WaitForSeconds(1f);
        ao = SceneManager.LoadSceneAsync(LevelName);
        //scene will not automatically change
        ao.allowSceneActivation = false;
        while (!ao.isDone)
        {
            
            ProgressBar.value = ao.progress;
            
            if(ao.progress==0.9f)
            {
                ao.allowSceneActivation = true;
            }
            print(ao.progress);
            yield return null;
        }
    }
}
