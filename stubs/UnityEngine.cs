// Stand-in for the Unity engine, which is not here: only the members that the game's scripts call,
// and a frame loop (Engine) that the start and the tests drive. Nothing is rendered, animated or
// played; scenes are methods that create their objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null); }
	}

	public class GameObject : Object
	{
		readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public void SetActive(bool value) { activeSelf = value; }
		public T GetComponent<T>() { return GetComponents<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this, name = name };
			components.Add(component);
			return component;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.objects.FirstOrDefault(o => o.activeSelf && o.tag == tag);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine) { Engine.Step(routine); }
		public void Invoke(string methodName, float time) { Engine.After(time, () => Engine.Call(this, methodName)); }
		public static void print(object message) { Console.WriteLine(message); }
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = new Quaternion(0, 0, 0, 1);

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(d * a.x, d * a.y, d * a.z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		// Turns forward (+z) to the direction with +y kept up: a yaw, then a pitch.
		public static Quaternion LookRotation(Vector3 forward)
		{
			float yaw = MathF.Atan2(forward.x, forward.z);
			float pitch = -MathF.Atan2(forward.y, MathF.Sqrt(forward.x * forward.x + forward.z * forward.z));
			return From(N.Quaternion.CreateFromYawPitchRoll(yaw, pitch, 0));
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			N.Quaternion from = new N.Quaternion(a.x, a.y, a.z, a.w), to = new N.Quaternion(b.x, b.y, b.z, b.w);
			return From(N.Quaternion.Slerp(from, to, Math.Clamp(t, 0f, 1f)));
		}

		static Quaternion From(N.Quaternion q) { return new Quaternion(q.X, q.Y, q.Z, q.W); }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color white { get { return new Color(1, 1, 1); } }
	}

	public static class Mathf
	{
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
	}

	// Kept in memory only: the start prints them, the tests clear them.
	public static class PlayerPrefs
	{
		public static readonly SortedDictionary<string, int> ints = new SortedDictionary<string, int>();

		public static int GetInt(string key) { return ints.TryGetValue(key, out int value) ? value : 0; }
		public static void SetInt(string key, int value) { ints[key] = value; }
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public static class QualitySettings
	{
		static int level;

		public static void SetQualityLevel(int index) { level = index; }
		public static int GetQualityLevel() { return level; }
	}

	public static class Application
	{
		public static event Action quitting;

		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
		public static void Quit() { quitting?.Invoke(); }
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public class WaitForSeconds
	{
		public readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation
	{
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation = true;
	}

	public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

	public struct AnimatorStateInfo { }

	// Keeps what is set, by parameter name or by goal and kind ("RightHand position weight").
	public class Animator : Behaviour
	{
		public readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public void SetInteger(string name, int value) { values[name] = value; }
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) { values[goal + " position weight"] = value; }
		public void SetIKRotationWeight(AvatarIKGoal goal, float value) { values[goal + " rotation weight"] = value; }
		public void SetIKPosition(AvatarIKGoal goal, Vector3 value) { values[goal + " position"] = value; }
		public void SetIKRotation(AvatarIKGoal goal, Quaternion value) { values[goal + " rotation"] = value; }
	}

	public class StateMachineBehaviour : Object
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	// The frame loop. Messages (Awake, Start, Update, LateUpdate, OnAnimatorIK) are called by name;
	// coroutines and Invoke wait in scaled time, so nothing waiting on seconds moves while timeScale is 0.
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static int activeScene;
		static readonly List<(Func<bool> due, Action action)> waiting = new List<(Func<bool>, Action)>();
		static AsyncOperation loading;
		static int loadingScene, frame;
		static double time;

		public static void Frame(float seconds)
		{
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			time += Time.deltaTime;
			if (loading != null)
				Activate();
			MonoBehaviour[] live = objects.Where(o => o.activeSelf).SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(b => b.enabled).ToArray();
			foreach (MonoBehaviour behaviour in live.Where(b => !b.started))
			{
				behaviour.started = true;
				Call(behaviour, "Awake");
				Call(behaviour, "Start");
			}
			foreach (MonoBehaviour behaviour in live)
				Call(behaviour, "Update");
			foreach (var wait in waiting.Where(w => w.due()).ToArray())
			{
				waiting.Remove(wait);
				wait.action();
			}
			foreach (MonoBehaviour behaviour in live)
				Call(behaviour, "LateUpdate");
			foreach (MonoBehaviour behaviour in live.Where(b => b.GetComponent<Animator>()))
				Call(behaviour, "OnAnimatorIK");
		}

		public static T Find<T>() where T : class
		{
			return objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
		}

		internal static void Call(object target, string method)
		{
			MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			info?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		internal static void After(float seconds, Action action)
		{
			int at = frame;
			double until = time + seconds;
			waiting.Add((() => frame > at && time >= until, action));
		}

		// Runs the routine up to its next yield: null waits a frame, WaitForSeconds its seconds.
		internal static void Step(IEnumerator routine)
		{
			if (routine.MoveNext())
				After((routine.Current as WaitForSeconds)?.seconds ?? 0, () => Step(routine));
		}

		internal static AsyncOperation Load(int sceneBuildIndex)
		{
			loadingScene = sceneBuildIndex;
			return loading = new AsyncOperation();
		}

		// Progress rises a step a frame and holds at 0.9 until activation is allowed; then the old
		// scene's objects and coroutines go and the new scene is built.
		static void Activate()
		{
			if (loading.progress < 0.9f || !loading.allowSceneActivation)
			{
				loading.progress = Math.Min(0.9f, loading.progress + 0.3f);
				return;
			}
			AsyncOperation done = loading;
			loading = null;
			objects.Clear();
			waiting.Clear();
			activeScene = loadingScene;
			SceneManagement.SceneManager.scenesInBuild[loadingScene].build();
			done.isDone = true;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
	}

	public class Slider : MonoBehaviour
	{
		public float value;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		UnityAction listeners;

		public void AddListener(UnityAction call) { listeners += call; }
		public void Invoke() { listeners?.Invoke(); }
	}
}

namespace UnityEngine.EventSystems
{
	// Only so that the scripts' using of this namespace resolves.
	public class EventSystem : MonoBehaviour { }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;
	}

	public static class SceneManager
	{
		// The build's scenes in order: each a name and the method that creates its objects.
		public static readonly List<(string name, Action build)> scenesInBuild = new List<(string, Action)>();

		public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.activeScene }; }
		public static void LoadScene(int sceneBuildIndex) { Engine.Load(sceneBuildIndex).progress = 0.9f; }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Engine.Load(sceneBuildIndex); }

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return Engine.Load(scenesInBuild.FindIndex(s => s.name == sceneName));
		}
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	// No ad network is reachable here: an ad shows at once and is watched to the end. Only a test
	// sets ready to false, to see what the game does when no ad is available.
	public static class Advertisement
	{
		public static bool ready = true;

		public static bool IsReady() { return ready; }

		public static void Show(ShowOptions options = null)
		{
			Console.WriteLine("Advertisement shown");
			options?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
