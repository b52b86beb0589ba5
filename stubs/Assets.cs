// Stand-ins for the store assets that the scripts use: the character controller and door, the
// cutscene player, the blood camera filter, the blur image effect, the time control package, the
// HUD markers and the asset bundle downloader. Only the members the scripts call; no animation,
// rendering or network.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Invector.CharacterController
{
	public class vThirdPersonController : MonoBehaviour
	{
		public float maxHealth = 100;
		public float currentHealth = 100;
	}
}

public class vSimpleDoor : MonoBehaviour
{
	public bool isOpen;

	public void OpenOnButton() { isOpen = true; }
}

namespace CinemaDirector
{
	// With no animation here a cutscene ends as soon as it plays, running what the scene hooked to its end.
	public class Cutscene : MonoBehaviour
	{
		public UnityEvent CutsceneFinished = new UnityEvent();

		public void Play() { CutsceneFinished.Invoke(); }
	}
}

public class CameraFilterPack_AAA_BloodOnScreen : MonoBehaviour
{
	public float Blood_On_Screen;
}

namespace UnityStandardAssets.ImageEffects
{
	public class BlurOptimized : MonoBehaviour { }
}

namespace Chronos
{
	// The scene's one component of that type.
	public static class Singleton<T> where T : class
	{
		public static T instance { get { return Engine.Find<T>(); } }
	}

	public class Clock
	{
		public float localTimeScale = 1;
	}

	public class Timekeeper : MonoBehaviour
	{
		readonly Dictionary<string, Clock> clocks = new Dictionary<string, Clock>();

		public Clock Clock(string key)
		{
			if (!clocks.ContainsKey(key))
				clocks[key] = new Clock();
			return clocks[key];
		}
	}

	// Time of the frame scaled by the clock named here.
	public class Timeline : MonoBehaviour
	{
		public string globalClockKey;

		public float deltaTime { get { return Time.deltaTime * Singleton<Timekeeper>.instance.Clock(globalClockKey).localTimeScale; } }
	}
}

public class bl_HudInfo
{
	public Color m_Color;
}

public class bl_Hud : MonoBehaviour
{
	public bl_HudInfo HudInfo = new bl_HudInfo();
	public bool iAmActivated;
	public static int priorityValueStatic;
}

// The bundle server it downloads from can't be had here, so it has nothing to start over.
public class AssetDownloader : MonoBehaviour
{
	public void restart() { }
}
