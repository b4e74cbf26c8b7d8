// Stand-in for Unity: the engine loop (scenes, lifecycle messages, coroutines, Invoke, Destroy, cloning) and the
// static services the game reads (Time, Input, Screen, Application, PlayerPrefs, Debug, QualitySettings).
// `Engine` is the handle the host drives it with: scene builders, frame steps, input, data folder and seed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs the game's scripts without Unity. The host registers scene builders, loads one, then
	/// calls Step once per frame. Added, RefreshActive and Destroy keep the behaviours list, the
	/// start queue and the coroutine list in step with the objects. Call finds each message by
	/// reflection and logs anything it throws into Errors.
	/// </summary>
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<float, Object>> delayedDestroys = new List<KeyValuePair<float, Object>>();
		static List<Object> destroyQueue = new List<Object>();
		static List<PendingCall> invokes = new List<PendingCall>();
		internal static List<PendingCall> animationEvents = new List<PendingCall>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<Tuple<Type, string, int>, MethodInfo> methodCache = new Dictionary<Tuple<Type, string, int>, MethodInfo>();
		static string pendingScene;
		static bool loading;
		static string dataFolder = "data";

		internal static int frame;
		internal static Touch[] touches = new Touch[0];
		internal static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static Vector3 mousePosition;
		internal static bool mouseHeld;

		internal class PendingCall
		{
			public Component target;
			public string method;
			public float time;
			public bool unscaled;
		}

		/// <summary>Name of the scene last loaded.</summary>
		public static string SceneName { get; private set; }

		/// <summary>Where the stand-ins print what they are told (URLs opened, ads shown...).</summary>
		public static Action<string> Output = Console.WriteLine;

		/// <summary>Debug.Log lines are printed only when this is set; errors always are.</summary>
		public static bool Verbose;

		/// <summary>Exceptions thrown by game code during callbacks, as Unity logs them.</summary>
		public static List<Exception> Errors = new List<Exception>();

		public static List<string> OpenedUrls = new List<string>();
		public static bool QuitRequested;

		public static void Print(string line) { if (Output != null) Output(line); }

		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

		public static string DataFolder
		{
			get { return dataFolder; }
			set { dataFolder = value; Directory.CreateDirectory(value); PlayerPrefs.Load(); }
		}

		public static void SetSeed(int seed) { Random.Seed(seed); }

		public static void SetScreen(int width, int height) { Screen.w = width; Screen.h = height; }

		/// <summary>The touches Input reports from the next frame on.</summary>
		public static void SetTouches(params Touch[] current) { touches = current; }

		public static void SetMouse(Vector3 position, bool fire1Held) { mousePosition = position; mouseHeld = fire1Held; }

		/// <summary>A key pressed at the next frame: down for that frame, held until released.</summary>
		public static void PressKey(KeyCode key) { keysDown.Add(key); keysHeld.Add(key); }

		public static void ReleaseKey(KeyCode key) { keysHeld.Remove(key); }

		/// <summary>A prefab: an object kept out of the scene (no messages, never active there), to be cloned.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.isPrefab = true;
			return go;
		}

		/// <summary>The scene's objects, the kept ones included.</summary>
		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		/// <summary>Drops every object, kept ones too, and every pending call: a fresh engine.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			objects.Clear(); behaviours.Clear(); startQueue.Clear(); coroutines.Clear(); delayedDestroys.Clear();
			destroyQueue.Clear(); invokes.Clear(); animationEvents.Clear(); Errors.Clear(); OpenedUrls.Clear();
			pendingScene = null; QuitRequested = false; frame = 0; keysDown.Clear(); keysHeld.Clear(); touches = new Touch[0];
			Time.Restart();
			Physics2D.Clear();
		}

		/// <summary>Loads a scene now: its objects are made, then Awake for all, then Start for all.</summary>
		public static void LoadScene(string name)
		{
			Action builder;
			if (!scenes.TryGetValue(name, out builder)) throw new ArgumentException("No scene named " + name);
			pendingScene = null;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			loading = true;
			try { builder(); }
			finally { loading = false; }
			SceneName = name;
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed) continue;
				go.wasActive = go.activeInHierarchy;
				if (!go.wasActive) continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mono = c as MonoBehaviour;
					if (mono != null && !mono.awoken && go.activeInHierarchy) Wake(mono);
				}
			}
			RunStarts();
		}

		internal static void RequestLoad(string name)
		{
			if (!scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded"); return; }
			pendingScene = name;
		}

		/// <summary>The application ends: every running script hears OnApplicationQuit, once, as in Unity.</summary>
		public static void Quit()
		{
			if (QuitRequested) return;
			QuitRequested = true;
			Broadcast("OnApplicationQuit");
		}

		/// <summary>One frame of the engine: fixed steps with physics, Start, Update, Invoke, coroutines,
		/// animation events, visibility, OnGUI, end of frame, then deferred destroys and scene loads.</summary>
		public static void Step(float dt)
		{
			frame++;
			Time.Advance(dt);
			float frameDelta = Time.delta;
			// There is no maximumDeltaTime cap as in Unity, so Step(1) at the default 0.02 runs 50
			// FixedUpdate and physics passes; the 1e-5 slack keeps float drift from dropping the
			// last one.
			while (Time.fixedNow + Time.fixedDelta <= Time.now + 1e-5f)
			{
				Time.fixedNow += Time.fixedDelta;
				Time.delta = Time.fixedDelta;
				Time.inFixed = true;
				Broadcast("FixedUpdate");
				Physics2D.Simulate(Time.fixedDelta);
				Time.inFixed = false;
			}
			Time.delta = frameDelta;
			RunStarts();
			// Unity sends LateUpdate after Update, but this loop never does.
			Broadcast("Update");
			RunCalls(invokes, Time.now, Time.realtime);
			RunCoroutines(false);
			RunCalls(animationEvents, Time.now, Time.realtime);
			Renderer.UpdateVisibility();
			GUI.labels.Clear();
			Broadcast("OnGUI");
			RunCoroutines(true);
			ProcessDestroys();
			keysDown.Clear();
			if (pendingScene != null) LoadScene(pendingScene);
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour mono in behaviours.ToArray())
				if (mono.started && !mono.destroyed && mono.enabled && mono.gameObject.activeInHierarchy) Call(mono, message);
		}

		static void RunStarts()
		{
			while (startQueue.Count > 0)
			{
				MonoBehaviour[] queued = startQueue.ToArray();
				startQueue.Clear();
				foreach (MonoBehaviour mono in queued)
				{
					if (mono.started || mono.destroyed || !mono.enabled || !mono.gameObject.activeInHierarchy) continue;
					mono.started = true;
					Call(mono, "Start");
				}
			}
		}

		internal static void QueueStart(MonoBehaviour mono) { if (!mono.started) startQueue.Add(mono); }

		static void Wake(MonoBehaviour mono)
		{
			mono.awoken = true;
			Call(mono, "Awake");
			if (mono.enabled && !mono.destroyed && mono.gameObject.activeInHierarchy) Call(mono, "OnEnable");
			QueueStart(mono);
		}

		internal static void Added(Component c)
		{
			MonoBehaviour mono = c as MonoBehaviour;
			if (mono == null) return;
			behaviours.Add(mono);
			if (!loading && c.gameObject.activeInHierarchy) Wake(mono);
		}

		internal static void Registered(MonoBehaviour mono) { behaviours.Add(mono); }

		// Sends the enable and disable messages to the objects under go whose active state changed.
		internal static void RefreshActive(GameObject go)
		{
			if (loading || go.destroyed) return;
			bool now = go.activeInHierarchy;
			if (now != go.wasActive)
			{
				go.wasActive = now;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mono = c as MonoBehaviour;
					if (mono == null || mono.destroyed) continue;
					if (now)
					{
						if (!mono.awoken) Wake(mono);
						else if (mono.enabled) { Call(mono, "OnEnable"); QueueStart(mono); }
					}
					else
					{
						if (mono.awoken && mono.enabled) Call(mono, "OnDisable");
						StopCoroutines(mono);
					}
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) RefreshActive(child.gameObject);
		}

		static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			Tuple<Type, string, int> key = Tuple.Create(type, name, parameters);
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == parameters) { found = m; break; }
			methodCache[key] = found;
			return found;
		}

		internal static bool Call(Component target, string message, params object[] args)
		{
			MethodInfo method = FindMethod(target.GetType(), message, args.Length);
			if (method == null) return false;
			try { method.Invoke(target, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			return true;
		}

		/// <summary>Calls a message on every enabled script of an object, as Unity's messages do.</summary>
		internal static void SendMessage(GameObject go, string message, params object[] args)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mono = c as MonoBehaviour;
				if (mono != null && mono.enabled && !mono.destroyed && go.activeInHierarchy) Call(mono, message, args);
			}
		}

		internal static void LogException(Exception e)
		{
			Errors.Add(e);
			Console.Error.WriteLine(e);
		}

		// --- coroutines -------------------------------------------------------------------------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				co.stopped = true;
				return co;
			}
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { LogException(e); more = false; }
			if (!more)
			{
				co.done = true;
				coroutines.Remove(co);
				// as in Unity, a coroutine that waits on this one goes on in the same frame
				foreach (Coroutine waiter in coroutines.ToArray())
					if (waiter.waitingFor == co && !waiter.stopped && !waiter.done) Advance(waiter);
				return;
			}
			co.waitingFor = co.routine.Current;
			co.yieldFrame = frame;
			WaitForSeconds wait = co.waitingFor as WaitForSeconds;
			if (wait != null) co.resumeTime = Time.now + wait.seconds;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.stopped || co.done) continue;
				object y = co.waitingFor;
				bool ready;
				if (y is WaitForEndOfFrame) ready = endOfFrame;
				else if (endOfFrame || co.yieldFrame >= frame) ready = false;
				else if (y is WaitForSeconds) ready = Time.now >= co.resumeTime;
				else if (y is Coroutine) ready = ((Coroutine)y).done;
				else if (y is WWW) ready = ((WWW)y).isDone;
				else ready = true;
				if (ready) Advance(co);
			}
		}

		static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == owner) { co.stopped = true; coroutines.Remove(co); }
		}

		// --- Invoke and animation events --------------------------------------------------------------

		internal static void Invoke(MonoBehaviour target, string method, float delay)
		{
			invokes.Add(new PendingCall { target = target, method = method, time = Time.now + delay });
		}

		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			invokes.RemoveAll(p => p.target == target && (method == null || p.method == method));
		}

		static void RunCalls(List<PendingCall> calls, float scaledNow, float realNow)
		{
			foreach (PendingCall call in calls.ToArray())
			{
				if (call.time > (call.unscaled ? realNow : scaledNow)) continue;
				calls.Remove(call);
				if (call.target == null) continue;
				if (call.target is Animator)
				{
					if (call.target.gameObject.activeInHierarchy) SendMessage(call.target.gameObject, call.method);
				}
				else if (!Call(call.target, call.method))
				{
					Debug.LogError("Trying to Invoke method: " + call.target.GetType().Name + "." + call.method + " couldn't be called.");
				}
			}
		}

		// --- destruction ------------------------------------------------------------------------------

		internal static void Destroy(Object obj, float delay)
		{
			if ((object)obj == null || obj.destroyed) return;
			if (delay > 0) { delayedDestroys.Add(new KeyValuePair<float, Object>(Time.now + delay, obj)); return; }
			if (!obj.destroyPending) { obj.destroyPending = true; destroyQueue.Add(obj); }
		}

		static void ProcessDestroys()
		{
			foreach (KeyValuePair<float, Object> d in delayedDestroys.ToArray())
				if (d.Key <= Time.now) { delayedDestroys.Remove(d); Destroy(d.Value, 0); }
			Object[] queued = destroyQueue.ToArray();
			destroyQueue.Clear();
			foreach (Object obj in queued) DestroyNow(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				if (c is Transform) { Debug.LogError("Can't destroy Transform component."); return; }
				DestroyComponent(c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
				return;
			}
			bool wasActive = go.activeInHierarchy;
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			foreach (Component c in go.components.ToArray()) DestroyComponent(c, wasActive);
			if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
			go.destroyed = true;
			objects.Remove(go);
		}

		static void DestroyComponent(Component c, bool active)
		{
			MonoBehaviour mono = c as MonoBehaviour;
			if (mono != null)
			{
				if (active && mono.awoken && mono.enabled) Call(mono, "OnDisable");
				if (mono.awoken) Call(mono, "OnDestroy");
				StopCoroutines(mono);
				behaviours.Remove(mono);
			}
			c.destroyed = true;
		}
	}

	// Instantiate: a deep clone of an object's tree, with the fields Unity serializes copied over and references
	// inside the tree pointed at the clone.
	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(source, null, map);
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			root.name = source.name + "(Clone)";
			root.transform.localPos = place ? position : source.transform.position;
			root.transform.localRot = place ? rotation : source.transform.rotation;
			root.transform.localScl = source.transform.localScale;
			Engine.RefreshActive(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject clone = new GameObject(source.name);
			clone.tag = source.tag;
			clone.layer = source.layer;
			if (!source.activeSelf) clone.SetActive(false);
			if (source.transform is RectTransform) clone.AddComponent(typeof(RectTransform));
			map[source] = clone;
			map[source.transform] = clone.transform;
			if (parent != null) { clone.transform.parentTransform = parent; parent.children.Add(clone.transform); }
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType());
				copy.gameObject = clone;
				clone.components.Add(copy);
				map[c] = copy;
				if (copy is MonoBehaviour) Engine.Registered((MonoBehaviour)copy);
			}
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, clone.transform, map);
			return clone;
		}

		static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			for (Type t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly) continue;
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					object value;
					if (Convert(f.GetValue(source), engine, map, out value)) f.SetValue(target, value);
				}
			}
		}

		static bool Convert(object value, bool engine, Dictionary<object, object> map, out object result)
		{
			result = value;
			if (value == null || value is string || value.GetType().IsValueType) return true;
			if (value is Object)
			{
				object mapped;
				if (map.TryGetValue(value, out mapped)) result = mapped;
				return true;
			}
			if (value is Events.UnityEventBase)
			{
				result = ((Events.UnityEventBase)value).CloneEvent(map);
				return true;
			}
			if (value is Array)
			{
				Array array = (Array)value;
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					object element;
					if (Convert(array.GetValue(i), engine, map, out element)) copy.SetValue(element, i);
				}
				result = copy;
				return true;
			}
			if (value is IList && value.GetType().IsGenericType)
			{
				IList list = (IList)value, copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					object element;
					Convert(item, engine, map, out element);
					copy.Add(element);
				}
				result = copy;
				return true;
			}
			if (value is Delegate || value is IDictionary) return engine;
			if (value.GetType().GetCustomAttribute<SerializableAttribute>() != null && value.GetType().GetConstructor(Type.EmptyTypes) != null)
			{
				result = Activator.CreateInstance(value.GetType());
				CopyFields(value, result, map);
				return true;
			}
			return engine;
		}
	}

	public class Time
	{
		internal static float now, delta, realtime, fixedNow, fixedDelta = 0.02f, scale = 1f;
		internal static bool inFixed;

		/// <summary>
		/// realtimeSinceStartup adds the host's dt rather than wall time, so unlike in Unity it
		/// stands still between steps.
		/// </summary>
		internal static void Advance(float dt)
		{
			realtime += dt;
			delta = dt * scale;
			now += delta;
		}

		internal static void Restart() { now = delta = realtime = fixedNow = 0; fixedDelta = 0.02f; scale = 1f; }

		public static float deltaTime { get { return delta; } }
		/// <summary>
		/// Unity smooths this over recent frames, but here it is just the last deltaTime.
		/// </summary>
		public static float smoothDeltaTime { get { return delta; } }
		public static float time { get { return inFixed ? fixedNow : now; } }
		public static float fixedTime { get { return fixedNow; } }
		public static float fixedDeltaTime { get { return fixedDelta; } set { fixedDelta = value; } }
		public static float realtimeSinceStartup { get { return realtime; } }
		public static float timeScale { get { return scale; } set { scale = value; } }
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public enum KeyCode
	{
		Escape = 27, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, BackQuote = 96, S = 115, W = 119
	}

	public class Input
	{
		public static Vector3 mousePosition { get { return Engine.mousePosition; } }
		public static int touchCount { get { return Engine.touches.Length; } }
		public static Touch GetTouch(int index) { return Engine.touches[index]; }
		/// <summary>
		/// Only "Fire1" is known, read from the host's mouse flag. Any other name gives false,
		/// where Unity throws for a button its input manager lacks.
		/// </summary>
		public static bool GetButton(string buttonName) { return buttonName == "Fire1" && Engine.mouseHeld; }
		public static bool GetKey(KeyCode key) { return Engine.keysHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
	}

	public class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 until the host calls Engine.SetScreen.
		/// </summary>
		internal static int w = 1280, h = 720;
		public static int width { get { return w; } }
		public static int height { get { return h; } }
	}

	public class Application
	{
		static int frameRate = -1;

		/// <summary>
		/// Only stored: Step runs at whatever pace the host calls it.
		/// </summary>
		public static int targetFrameRate { get { return frameRate; } set { frameRate = value; } }
		/// <summary>
		/// Gives the host's data folder, not the platform path Unity gives.
		/// </summary>
		public static string persistentDataPath { get { return Path.GetFullPath(Engine.DataFolder); } }

		public static void LoadLevel(string name) { Engine.RequestLoad(name); }

		public static void OpenURL(string url)
		{
			Engine.OpenedUrls.Add(url);
			Engine.Print("Application.OpenURL: " + url);
		}

		/// <summary>
		/// Unity ends the player here, but this only prints and broadcasts OnApplicationQuit once.
		/// Step keeps working if the host keeps calling it.
		/// </summary>
		public static void Quit()
		{
			Engine.Print("Application.Quit");
			Engine.Quit();
		}
	}

	public class QualitySettings
	{
		internal static int level = 5;
		public static void SetQualityLevel(int index) { level = index; }
	}

	// PlayerPrefs: ints kept in a file of the data folder, one "key=value" a line
	public class PlayerPrefs
	{
		static Dictionary<string, int> values = new Dictionary<string, int>();

		static string FilePath { get { return Path.Combine(Engine.DataFolder, "PlayerPrefs.txt"); } }

		internal static void Load()
		{
			values.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				int split = line.LastIndexOf('=');
				int value;
				if (split > 0 && int.TryParse(line.Substring(split + 1), out value)) values[line.Substring(0, split)] = value;
			}
		}

		public static int GetInt(string key)
		{
			int value;
			return values.TryGetValue(key, out value) ? value : 0;
		}

		/// <summary>
		/// Unlike Unity, which writes on Save or on quit, every SetInt rewrites the whole file.
		/// Only ints are kept at all.
		/// </summary>
		public static void SetInt(string key, int value)
		{
			values[key] = value;
			Directory.CreateDirectory(Engine.DataFolder);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in values) lines.Add(pair.Key + "=" + pair.Value);
			File.WriteAllLines(FilePath, lines);
		}
	}

	public class Debug
	{
		public static void Log(object message) { if (Engine.Verbose) Engine.Print("[log] " + message); }
		public static void LogWarning(object message) { if (Engine.Verbose) Engine.Print("[warning] " + message); }
		/// <summary>
		/// Unlike the log and warning calls, errors bypass Output, Verbose and the Errors list and
		/// go straight to standard error.
		/// </summary>
		public static void LogError(object message) { Console.Error.WriteLine("[error] " + message); }
	}
}

namespace UnityEngine.SceneManagement
{
	public class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName); }
	}
}
