/*
 * Base class for scene tests. Its constructor resets the shared static state, including
 * PlayerPrefs, time scale, pause, ad readiness and the HUD priority, and registers the scenes. Its
 * helpers load a scene, step frames, look up objects by name and capture console output.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The engine stand-in's state is static: each test starts from a clean one and loads the start's scenes.
public abstract class SceneTest
{
	protected SceneTest()
	{
		PlayerPrefs.ints.Clear();
		Time.timeScale = 1;
		AudioListener.pause = false;
		Advertisement.ready = true;
		bl_Hud.priorityValueStatic = 0;
		Scenes.Register();
	}

	protected static void Load(int scene)
	{
		SceneManager.LoadScene(scene);
		// A zero-length frame runs right after loading, so tests inspect the scene after that
		// frame.
		Engine.Frame(0);
	}

	protected static GameController Level(int character = 0)
	{
		// The character choice is stored under this key before scene 1 loads.
		PlayerPrefs.SetInt("Chracter", character);
		Load(1);
		return Engine.Find<GameController>();
	}

	protected static void Run(float seconds)
	{
		// The frame count is seconds divided by the frame length, rounded to the nearest whole
		// number. A duration shorter than half a frame runs no frames at all.
		for (int frames = (int)Math.Round(seconds / Scenes.FrameSeconds); frames > 0; frames--)
			Engine.Frame(Scenes.FrameSeconds);
	}

	/// <summary>
	/// First throws if no object has this name, and returns the earliest match when several do.
	/// </summary>
	protected static GameObject Obj(string name) { return Engine.objects.First(o => o.name == name); }
	protected static bool Shown(string name) { return Obj(name).activeSelf; }
	protected static int Scene() { return SceneManager.GetActiveScene().buildIndex; }

	protected static string Output(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { action(); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}
}
