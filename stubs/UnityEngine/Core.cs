// Stand-in for the game engine (UnityEngine): time, input, saved prefs, the application and its log.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		internal static float levelLoadTime;
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
	}

	public static class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), previous = new HashSet<KeyCode>();
		internal static HashSet<string> buttons = new HashSet<string>(), previousButtons = new HashSet<string>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static string[] joysticks = new string[0];
		public static Vector3 mousePosition;

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !previous.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && previous.Contains(key); }
		public static bool GetKey(string name) { return GetKey(Parse(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }
		static KeyCode Parse(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name.Replace(" ", ""), true); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		/// <summary>Buttons of the input settings are held by name by the host; "Fire1" is also the left mouse button.</summary>
		static bool Button(HashSet<string> set, HashSet<KeyCode> keys, string name)
		{
			return set.Contains(name) || name == "Fire1" && (keys.Contains(KeyCode.Mouse0) || keys.Contains(KeyCode.LeftControl));
		}
		public static bool GetButton(string name) { return Button(buttons, held, name); }
		public static bool GetButtonDown(string name) { return Button(buttons, held, name) && !Button(previousButtons, previous, name); }
		public static bool GetButtonUp(string name) { return !Button(buttons, held, name) && Button(previousButtons, previous, name); }
		public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
		public static string[] GetJoystickNames() { return (string[])joysticks.Clone(); }
	}

	public enum EventType { MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout, Used = 12 }

	public class Event
	{
		public static Event current = new Event();
		public EventType type = EventType.Repaint;
		public KeyCode keyCode;
		public int button;
		public bool shift, control, alt;
		public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
		public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseDrag || type == EventType.MouseMove; } }
		public void Use() { type = EventType.Used; }

		/// <summary>One event per key or mouse button that went down this frame, then Layout and Repaint.
		/// Shift and the joystick buttons send no key events of their own, as in the engine.</summary>
		internal static IEnumerable<Event> FrameEvents()
		{
			bool shift = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
			foreach (KeyCode k in Input.held.Except(Input.previous).OrderBy(k => k).ToList())
			{
				if (k == KeyCode.LeftShift || k == KeyCode.RightShift || k >= KeyCode.JoystickButton0) continue;
				if (k >= KeyCode.Mouse0 && k <= KeyCode.Mouse6) yield return new Event { type = EventType.MouseDown, button = k - KeyCode.Mouse0, shift = shift };
				else yield return new Event { type = EventType.KeyDown, keyCode = k, shift = shift };
			}
			yield return new Event { type = EventType.Layout, shift = shift };
			yield return new Event { type = EventType.Repaint, shift = shift };
		}
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> store = new Dictionary<string, object>();
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return store.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return store.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return store.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { store[key] = value; }
		public static void SetFloat(string key, float value) { store[key] = value; }
		public static void SetString(string key, string value) { store[key] = value; }
		public static bool HasKey(string key) { return store.ContainsKey(key); }
		public static void DeleteKey(string key) { store.Remove(key); }
		public static void DeleteAll() { store.Clear(); }
		public static void Save() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string sceneName;
		public bool allowSceneActivation = true;
		public bool isDone { get; internal set; }
		public float progress { get { return isDone ? 1f : 0.9f; } }
	}

	public static class Application
	{
		public static string dataPath = ".";
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isPlaying { get { return true; } }
		public static bool quitRequested { get; internal set; }
		public static void LoadLevel(string name) { Scene.pendingLoad = name; }
		public static void LoadLevel(int index) { Scene.pendingLoad = SceneAt(index) ?? Scene.pendingLoad; }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			Scene.pendingAsync = new AsyncOperation { sceneName = name };
			return Scene.pendingAsync;
		}
		public static AsyncOperation LoadLevelAsync(int index) { string name = SceneAt(index); return name == null ? null : LoadLevelAsync(name); }
		/// <summary>An index past the build order loads nothing: the engine logs an error (and LoadLevelAsync gives null).</summary>
		static string SceneAt(int index)
		{
			if (index >= 0 && index < Host.buildOrder.Length) return Host.buildOrder[index];
			Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
			return null;
		}
		public static void Quit() { quitRequested = true; }
	}

	public static class Debug
	{
		/// <summary>Everything logged since the host's last reset; errors also go to <see cref="errors"/>.</summary>
		public static readonly List<string> log = new List<string>(), errors = new List<string>();
		static void Write(string line, bool error)
		{
			log.Add(line);
			if (error) errors.Add(line);
		}
		public static void Log(object message) { Write(message + "", false); }
		public static void LogError(object message) { Write(message + "", true); }
		public static void LogException(Exception e) { Write(e.ToString(), true); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
	}

	public static class Resources
	{
		static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();
		/// <summary>The game's assets are not here: each name gives a blank placeholder prefab.</summary>
		public static Object Load(string path)
		{
			if (!loaded.TryGetValue(path, out GameObject prefab) || prefab == null)
				loaded[path] = prefab = Host.Prefab(path);
			return prefab;
		}
	}

	public static class Screen
	{
		public static int width = 1920, height = 1080;
	}

	public enum CursorLockMode { None, Locked, Confined }
	public static class Cursor
	{
		public static bool visible = true;
		public static CursorLockMode lockState;
	}

	/// <summary>
	/// The host's part: what the engine's player loop, scene loader, physics and input devices do.
	/// A test or the example drives the game through it.
	/// </summary>
	public static class Host
	{
		internal static string[] buildOrder = new string[0];
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		/// <summary>Scene builders by name, in build order (index 0 first).</summary>
		public static void SetScenes(params (string name, Action build)[] list)
		{
			buildOrder = list.Select(s => s.name).ToArray();
			scenes = list.ToDictionary(s => s.name, s => s.build);
		}

		/// <summary>A fresh start: no scene, no prefs, time zero, no input, an empty log.</summary>
		public static void Reset()
		{
			Scene.Reset();
			PlayerPrefs.DeleteAll();
			Time.timeScale = 1f;
			Time.time = Time.unscaledTime = Time.realtimeSinceStartup = Time.deltaTime = Time.unscaledDeltaTime = Time.levelLoadTime = 0f;
			Time.frameCount = 0;
			Input.held.Clear(); Input.previous.Clear(); Input.buttons.Clear(); Input.previousButtons.Clear(); Input.axes.Clear();
			Input.joysticks = new string[0];
			pressed.Clear(); pressedButtons.Clear();
			Application.quitRequested = false;
			Application.loadedLevel = 0;
			Application.loadedLevelName = "";
			Debug.log.Clear(); Debug.errors.Clear();
			Event.current = new Event();
			Camera.main = null;
		}

		/// <summary>Builds objects as a scene holds them: Awake and OnEnable run once all are made.</summary>
		public static void Build(Action build)
		{
			Scene.deferWake++;
			try { build(); }
			finally { Scene.deferWake--; }
			if (Scene.deferWake == 0)
				foreach (GameObject g in Scene.objects.Where(g => g.transform.parent == null).ToList())
					if (g.activeInHierarchy) Scene.WakeHierarchy(g);
		}

		/// <summary>Loads a scene at once (the start of the game); the game's own loads wait for the frame's end.</summary>
		public static void LoadScene(string name) { Scene.Load(name); }

		/// <summary>A prefab: objects made inside are not in the scene; Instantiate puts copies into it.</summary>
		public static GameObject Prefab(string name, Action<GameObject> make = null)
		{
			bool was = Scene.buildingPrefab;
			Scene.buildingPrefab = true;
			try
			{
				GameObject go = new GameObject(name);
				make?.Invoke(go);
				return go;
			}
			finally { Scene.buildingPrefab = was; }
		}

		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static readonly HashSet<string> pressedButtons = new HashSet<string>();
		static HashSet<KeyCode> holding = new HashSet<KeyCode>();
		static HashSet<string> holdingButtons = new HashSet<string>();

		/// <summary>Keys (and mouse or joystick buttons) held down from the next frame on, until changed.</summary>
		public static void Hold(params KeyCode[] keys) { holding = new HashSet<KeyCode>(keys); }
		/// <summary>A key held for the next frame only.</summary>
		public static void Press(KeyCode key) { pressed.Add(key); }
		/// <summary>An input-settings button ("Fire1", ...) held for the next frame only.</summary>
		public static void PressButton(string name) { pressedButtons.Add(name); }
		public static void HoldButtons(params string[] names) { holdingButtons = new HashSet<string>(names); }
		public static void SetAxis(string name, float value) { Input.axes[name] = value; }
		public static void SetJoysticks(params string[] names) { Input.joysticks = names; }

		/// <summary>Runs one frame of dt real seconds (scaled by Time.timeScale for game time).</summary>
		public static void Frame(float dt = 1f / 60f)
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledTime += dt;
			Time.realtimeSinceStartup += dt;
			Input.previous = Input.held;
			Input.held = new HashSet<KeyCode>(holding.Concat(pressed));
			Input.previousButtons = Input.buttons;
			Input.buttons = new HashSet<string>(holdingButtons.Concat(pressedButtons));
			pressed.Clear();
			pressedButtons.Clear();
			Scene.Frame();
		}

		/// <summary>Runs frames of dt real seconds until the given real seconds have passed.</summary>
		public static void Run(float seconds, float dt = 1f / 60f)
		{
			for (float t = 0f; t < seconds - 1e-4f; t += dt) Frame(dt);
		}

		/// <summary>The messages physics sends when two colliders meet.</summary>
		public static void Trigger(GameObject target, Collider other, string message = "OnTriggerEnter")
		{
			target.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
		}
		public static void Collide(GameObject target, Collider other, string message = "OnCollisionEnter")
		{
			target.SendMessage(message, new Collision { collider = other }, SendMessageOptions.DontRequireReceiver);
		}
	}
}
