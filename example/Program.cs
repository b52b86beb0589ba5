// The start: does the engine's part for the game's scripts. It builds the scenes in code, as the
// scene files would hold them, runs the frames and turns typed lines into button presses:
// "Component.Method [argument]" presses the button wired to that method, "wait S" runs S seconds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Chronos;
using CinemaDirector;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static class Scenes
{
	/// <summary>
	/// Unscaled seconds that each frame advances. Main turns "wait S" into Math.Round(S /
	/// FrameSeconds) frames, so "wait 2.5" runs 25 frames and "wait 0.04" runs none.
	/// </summary>
	public const float FrameSeconds = 0.1f;
	// What the scene files would hold as parents; only the printout looks at it.
	static readonly Dictionary<GameObject, GameObject> parents = new Dictionary<GameObject, GameObject>();

	/// <summary>
	/// A scene's build index is its position in this list: 0 is the menu, and 1 and 2 are the
	/// levels. Both levels come from Level, so they differ only in the index that scripts read from
	/// GetActiveScene. Clearing first keeps the indices fixed if Register runs twice.
	/// </summary>
	public static void Register()
	{
		SceneManager.scenesInBuild.Clear();
		SceneManager.scenesInBuild.Add(("MainMenu", MainMenu));
		SceneManager.scenesInBuild.Add(("Level1", Level));
		SceneManager.scenesInBuild.Add(("Level2", Level));
	}

	/// <summary>
	/// The GameObject constructor adds the object to Engine.objects, which Show, Press and the
	/// frame loop walk. The parent goes only into parents, so hiding a parent leaves the child's
	/// activeSelf unchanged; Shown is the one place that follows the link.
	/// </summary>
	static GameObject Obj(string name, bool active = true, GameObject parent = null)
	{
		GameObject obj = new GameObject(name);
		obj.SetActive(active);
		if (parent != null)
			parents[obj] = parent;
		return obj;
	}

	static T Add<T>(string name, bool active = true, GameObject parent = null) where T : Component, new()
	{
		return Obj(name, active, parent).AddComponent<T>();
	}

	/// <summary>
	/// The active flags set here are the start state that the tests read: only Ellie is shown, each
	/// lock is shown and sound is on. The selection markers hang under QualityPanel, so they count
	/// as shown only while the panel is.
	/// </summary>
	static void MainMenu()
	{
		MainMenuScript menu = Add<MainMenuScript>("MainMenu");
		menu.EllieObjects = new[] { Obj("Ellie") };
		menu.AdamObjects = new[] { Obj("Adam", false) };
		menu.CarlosObjects = new[] { Obj("Carlos", false) };
		menu.LevelLocks = new[] { Obj("Level1Lock"), Obj("Level2Lock") };
		menu.LoadingScreen = Obj("LoadingScreen", false);
		menu.ProgressBar = Add<Slider>("ProgressBar", false);
		menu.SoundOfff = Obj("SoundOffButton", false);
		menu.SoundOnn = Obj("SoundOnButton");
		menu.QualityPanel = Obj("QualityPanel");
		menu.low = Obj("LowSelected", false, menu.QualityPanel);
		menu.medium = Obj("MediumSelected", false, menu.QualityPanel);
		menu.high = Obj("HighSelected", false, menu.QualityPanel);
		menu.bloombutton = Obj("BloomOn", false, menu.QualityPanel);
		menu.AmbientOclusionbutton = Obj("AOOn", false, menu.QualityPanel);
		menu.screenSpaceReflectionbutton = Obj("SSROn", false, menu.QualityPanel);
		menu.antialisingbutton = Obj("AAOn", false, menu.QualityPanel);
		menu.motionBlurbutton = Obj("MotionBlurOn", false, menu.QualityPanel);
		menu.vignettebutton = Obj("VignetteOn", false, menu.QualityPanel);
		menu.BoughtHealth = Obj("BoughtHealth", false);
		menu.BoughtBullets = Obj("BoughtBullets", false);
	}

	/// <summary>
	/// Both levels get the same objects. The controller's Timeline follows the "level" clock, which
	/// the Timekeeper creates at scale 1 the first time it is asked for.
	/// </summary>
	static void Level()
	{
		GameController game = Add<GameController>("GameController");
		game.gameObject.AddComponent<Timeline>().globalClockKey = "level";
		Add<Timekeeper>("Timekeeper");
		game.LevelTimer = 300;
		GameObject controls = Obj("Controls");
		game.text = Add<Text>("TimeLeftText", true, controls);
		game.infoText = Add<Text>("InfoText", true, controls);
		game.LevelClearText = Add<Text>("ClearTimeText", true, controls);
		game.AimCanvas = Obj("AimCanvas", false);
		game.GameObjectsToOff = new[] { controls, game.AimCanvas };
		Transform lookTarget = Obj("LookTarget").transform, leftHandGoal = Obj("LeftHandGoal").transform, rightHandGoal = Obj("RightHandGoal").transform;
		string[] names = { "Ellie", "Adam", "Carlos" };
		game.Characters = new GameObject[3];
		game.Inventory = new GameObject[3];
		game.HealthGlow = new GameObject[3];
		// Index i is the same in Characters, Inventory and HealthGlow. The order 0 Ellie, 1 Adam,
		// 2 Carlos matches the numbers the menu saves under "Chracter". Every character starts
		// hidden.
		for (int i = 0; i < 3; i++)
		{
			GameObject character = game.Characters[i] = Obj(names[i], false);
			character.AddComponent<vThirdPersonController>();
			WeaponInventory weapons = character.AddComponent<WeaponInventory>();
			weapons.Weapons = new[] { Obj(names[i] + "Rifle", true, character) };
			weapons.RPG = Obj(names[i] + "RPG", false, character);
			character.AddComponent<Animator>();
			IKControl ik = character.AddComponent<IKControl>();
			ik.ikActive = true;
			ik.lookObj = lookTarget;
			ik.rightHandObj = rightHandGoal;
			ik.LeftHandObj = leftHandGoal;
			game.Inventory[i] = Obj(names[i] + "Inventory", false);
			Obj(names[i] + "HealthPack", true, game.Inventory[i]);
			game.HealthGlow[i] = Obj(names[i] + "HealthGlow", false);
		}
		game.InventoryGlow = Obj("InventoryGlow", false);
		game.Door = Add<vSimpleDoor>("Door");
		game.levelClearMenu = Obj("LevelClearMenu", false);
		game.LevelClearShowText = Add<Text>("ClearTimeShown", true, game.levelClearMenu);
		game.LevelClearZombieKillText = Add<Text>("ZombieKills", true, game.levelClearMenu);
		game.GameOverMenu = Obj("GameOverMenu", false);
		game.PauseMenu = Obj("PauseMenu", false);
		game.Camera = Obj("Camera");
		game.Camera.tag = "MainCamera";
		game.Camera.transform.position = new Vector3(0, 2, -5);
		game.Camera.AddComponent<CameraFilterPack_AAA_BloodOnScreen>();
		game.Camera.AddComponent<BlurOptimized>().enabled = false;
		game.GameOverCam = Obj("GameOverCam", false);
		game.GameOverCam.AddComponent<CameraFilterPack_AAA_BloodOnScreen>();
		game.LoadingScreen = Obj("LoadingScreen", false);
		game.ProgressBar = Add<Slider>("ProgressBar", false);
		game.GameOverCutscene = Add<Cutscene>("GameOverCutscene");
		// The stub Cutscene fires CutsceneFinished inside Play, so playing it calls GameOver at
		// once.
		game.GameOverCutscene.CutsceneFinished.AddListener(game.GameOver);
		game.urDeadImage = Obj("YouAreDeadImage", false);
		game.tutorialDialogBox = Obj("TutorialDialog", false);
		game.inappPanel = Obj("RpgBuyPanel", false);
		game.RpgTimerText = Add<Text>("RpgTimerText", false);
		game.NoAdsAvailablePanel = Obj("NoAdsAvailablePanel", false);

		Lift lift = Add<Lift>("Lift");
		lift.LiftUp = new UnityEvent();
		lift.LiftUp.AddListener(() => MonoBehaviour.print("the lift goes up"));
		lift.LiftDown = new UnityEvent();
		lift.LiftDown.AddListener(() => MonoBehaviour.print("the lift goes down"));
		hudSystemManager huds = Add<hudSystemManager>("HudSystem");
		// ToArray builds the markers once. Iterating the lazy Select again in the loop below would
		// create a second set.
		huds.blHuds = names.Select(name => Add<bl_Hud>(name + "Marker")).ToArray();
		foreach (bl_Hud hud in huds.blHuds)
			hud.iAmActivated = true;
		Add<lookAtTarget>("EnemyMarker").transform.position = new Vector3(3, 0, 3);
	}

	static bool Shown(GameObject obj)
	{
		// An object counts as shown when it and each recorded ancestor are active. An object with
		// no entry in parents is a root.
		return obj.activeSelf && (!parents.TryGetValue(obj, out GameObject parent) || Shown(parent));
	}

	// What a player would see: the shown objects, with their text or bar value, and the PlayerPrefs.
	public static string Show()
	{
		// Objects come in creation order. A text is added in quotes only when it is not empty, and
		// a bar value with two decimals in the invariant culture, so 0.9 prints as 0.90.
		IEnumerable<string> shown = Engine.objects.Where(Shown).Select(obj => obj.name
			+ (obj.GetComponent<Text>() is Text text && text.text != "" ? " \"" + text.text + "\"" : "")
			+ (obj.GetComponent<Slider>() is Slider bar ? " " + bar.value.ToString("0.00", CultureInfo.InvariantCulture) : ""));
		return "Shown: " + string.Join(", ", shown) + "\nPlayerPrefs: " + string.Join(", ", PlayerPrefs.ints.Select(p => p.Key + "=" + p.Value));
	}

	// "Component.Method [argument]": an argument that names an object passes that object.
	public static void Press(string line)
	{
		// Splitting in two keeps any spaces inside the argument. With no argument, words has one
		// entry, so a method that takes a parameter throws IndexOutOfRangeException, which Main
		// prints.
		string[] words = line.Split(' ', 2);
		string[] target = words[0].Split('.');
		// Takes the first component with that type name on any object, active or not. First throws
		// InvalidOperationException when none matches.
		MonoBehaviour component = Engine.objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).First(c => c.GetType().Name == target[0]);
		MethodInfo method = component.GetType().GetMethod(target[1]);
		// A GameObject parameter takes the first object with that exact name. Other types are
		// converted from the text, so "GameController.PauseButtons 1" passes the int 1.
		object[] arguments = method.GetParameters().Select(p => p.ParameterType == typeof(GameObject)
			? Engine.objects.First(o => o.name == words[1])
			: Convert.ChangeType(words[1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
		// DoNotWrapExceptions lets the script's own exception reach Main instead of a
		// TargetInvocationException.
		method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, arguments, null);
	}

	public static void Main()
	{
		bool quit = false;
		// Application.Quit, as from a quit button, sets the flag, and the loop ends before the
		// next read.
		Application.quitting += () => quit = true;
		Register();
		// LoadScene leaves progress at 0.9, so the first frame builds the menu and, in that same
		// frame, runs Awake, Start and Update on it.
		SceneManager.LoadScene(0);
		Engine.Frame(FrameSeconds);
		Console.WriteLine(Show());
		string line;
		while (!quit && (line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "")
				continue;
			Console.WriteLine("> " + line);
			try
			{
				// Frame scales its step by Time.timeScale, so a wait advances no scaled time while
				// timeScale is 0. A bad number throws FormatException into the catch.
				if (line.StartsWith("wait "))
					for (int frames = (int)Math.Round(float.Parse(line.Substring(5), CultureInfo.InvariantCulture) / FrameSeconds); frames > 0; frames--)
						Engine.Frame(FrameSeconds);
				else
					Press(line.Trim());
			}
			catch (Exception e)
			{
				// A failed line prints only the exception's type and message; the loop goes on and
				// still prints the state.
				Console.WriteLine(e.GetType().Name + ": " + e.Message);
			}
			Console.WriteLine(Show());
		}
	}
}
