// Stand-in for the Unity engine's core (UnityEngine.CoreModule): objects, components, scripts, the frame loop, time, scenes, prefs, input and debug; the engine is the host, so this only does what the scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && !this; }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Gives only the name; Unity's ToString adds the type in brackets, as in "Player
		/// (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name; }

		public static void Destroy(Object o) { Destroy(o, 0); }
		public static void Destroy(Object o, float t) { if (o) Engine.destroys.Add((o, Time.time + t)); }
		public static void DestroyObject(Object o) { Destroy(o, 0); }
		public static void DestroyObject(Object o, float t) { Destroy(o, t); }
		public static void DestroyImmediate(Object o) { Engine.DestroyNow(o); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			// Marks the object's whole root to be kept; Unity keeps only root objects and warns
			// for any other.
			if (go) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Clone(original, position, rotation); }
		public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in GameObject.all.ToList())
				if (go.activeInHierarchy)
				{
					if (type.IsInstanceOfType(go)) return go;
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c) && !c.destroyed) return c;
				}
			return null;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool keepOnLoad, prefab;
		bool active = true;

		/// <summary>
		/// Takes any string; Unity refuses a tag that is not defined in the project.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transform = (Transform)AddComponent(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
			all.Add(this);
			foreach (Type t in types)
				if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool inPlay { get { return !destroyed && !transform.root.gameObject.prefab; } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			List<Behaviour> before = Engine.LiveBehaviours(this);
			active = value;
			Engine.Activate(this, before);
		}

		internal void SetActiveQuietly(bool value) { active = value; }
		internal void SetTransform(Transform t) { transform = t; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			if (c is MonoBehaviour) Engine.Serialize(c, type);
			c.gameObject = this;
			components.Add(c);
			if (c is Transform t) transform = transform ?? t;
			c.OnAdded();
			foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>(true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			if (c is Behaviour b && inPlay && activeInHierarchy) Engine.Wake(b);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			if (!includeInactive && !activeInHierarchy) return found.ToArray();
			found.AddRange(GetComponents<T>());
			foreach (Transform child in transform.children.ToList())
				found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
			return found.ToArray();
		}
		public bool CompareTag(string t) { return tag == t; }

		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
		public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			bool received = false;
			// Delivers to each script whether or not the object is active; Unity sends no messages
			// to inactive objects.
			foreach (MonoBehaviour m in GetComponents<MonoBehaviour>())
				received |= Engine.Call(m, method, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			return all.FirstOrDefault(g => g.inPlay && g.activeInHierarchy && g.name == name);
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			return all.FirstOrDefault(g => g.inPlay && g.activeInHierarchy && g.tag == tag);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		internal virtual void OnAdded() { }
		internal virtual void EngineUpdate(float dt) { }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public bool CompareTag(string t) { return gameObject.tag == t; }
		public void SendMessage(string method) { gameObject.SendMessage(method); }
		public void SendMessage(string method, SendMessageOptions options) { gameObject.SendMessage(method, options); }
		public void SendMessage(string method, object value) { gameObject.SendMessage(method, value); }
		public void SendMessage(string method, object value, SendMessageOptions options) { gameObject.SendMessage(method, value, options); }
	}

	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		Vector3 localPos, scale = Vector3.one;
		Quaternion localRot = Quaternion.identity;

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, lossy = lossyScale;
			Quaternion rot = rotation;
			SetParentQuietly(p);
			if (!worldPositionStays) return;
			position = pos;
			rotation = rot;
			Vector3 ps = p == null ? Vector3.one : p.lossyScale;
			scale = new Vector3(lossy.x / ps.x, lossy.y / ps.y, lossy.z / ps.z);
		}
		internal void SetParentQuietly(Transform p)
		{
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
		}
		internal virtual void SetLocal(Transform from) { localPos = from.localPos; localRot = from.localRot; scale = from.scale; }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentTransform == null ? scale : Vector3.Scale(parentTransform.lossyScale, scale); } }
		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public Vector3 TransformPoint(Vector3 point) { return position + rotation * Vector3.Scale(lossyScale, point); }
		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = Quaternion.Inverse(rotation) * (point - position), s = lossyScale;
			return new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
		}
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up); }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		/// <summary>
		/// The size comes from sizeDelta alone, so 100 × 100 with pivot 0.5 gives (−50, −50, 100,
		/// 100); in Unity that holds only when the anchors meet at one point.
		/// </summary>
		public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
		internal override void SetLocal(Transform from)
		{
			base.SetLocal(from);
			if (from is RectTransform r) { sizeDelta = r.sizeDelta; pivot = r.pivot; }
		}
		/// <summary>The corners in local space: bottom left, top left, top right, bottom right.</summary>
		public void GetLocalCorners(Vector3[] corners)
		{
			Rect r = rect;
			corners[0] = new Vector3(r.xMin, r.yMin, 0);
			corners[1] = new Vector3(r.xMin, r.yMax, 0);
			corners[2] = new Vector3(r.xMax, r.yMax, 0);
			corners[3] = new Vector3(r.xMax, r.yMin, 0);
		}
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		internal bool awoken, started, enabledCalled;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (awoken && gameObject.activeInHierarchy) Engine.Enable(this, value);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Steps the routine to its first yield even on an inactive object, and the next
		/// RunRoutines then ends it; Unity refuses to start a coroutine there and logs an error.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine); }
		public Coroutine StartCoroutine(string method) { return StartCoroutine(method, null); }
		public Coroutine StartCoroutine(string method, object value)
		{
			MethodInfo m = Engine.Method(GetType(), method);
			if (m == null) { Debug.LogError("Coroutine '" + method + "' couldn't be started!"); return null; }
			Coroutine c = StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null));
			if (c != null) c.method = method;
			return c;
		}
		public void StopCoroutine(IEnumerator routine) { Engine.routines.ForEach(c => { if (c.owner == this && c.stack.Contains(routine)) c.done = true; }); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopCoroutine(string method) { Engine.routines.ForEach(c => { if (c.owner == this && c.method == method) c.done = true; }); }
		public void StopAllCoroutines() { Engine.routines.ForEach(c => { if (c.owner == this) c.done = true; }); }

		public void Invoke(string method, float time) { Engine.invokes.Add(new Engine.Pending { owner = this, method = method, due = Time.time + time, frame = Time.frameCount }); }
		public bool IsInvoking(string method) { return Engine.invokes.Any(i => i.owner == this && i.method == method); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }
	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal string method;
		internal object waitingOn;
		internal int frame;
		internal bool done;
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public class AsyncOperation : YieldInstruction
	{
		internal int sceneIndex;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)] public sealed class TextArea : Attribute { public TextArea() { } public TextArea(int minLines, int maxLines) { } }
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)] public sealed class Range : Attribute { public Range(float min, float max) { } }
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
	}

	public static partial class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";
		public static void LoadLevel(int index) { Engine.LoadScene(index).progress = 0.9f; }
		public static AsyncOperation LoadLevelAsync(int index) { return Engine.LoadScene(index); }
	}

	/// <summary>The device's storage: a plain table of values, kept for the life of the world.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		/// <summary>
		/// Does nothing here; Unity writes the values to disk.
		/// </summary>
		public static void Save() { }
	}

	public enum CursorLockMode { None, Locked, Confined }

	public enum KeyCode
	{
		None, Escape, UpArrow, DownArrow, RightArrow, LeftArrow, X, Z,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
		JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11,
		JoystickButton12, JoystickButton13, JoystickButton14, JoystickButton15
	}

	/// <summary>The input devices; the host presses keys and moves axes, the scripts read them.</summary>
	public static class Input
	{
		static readonly Dictionary<string, string> keyNames = new Dictionary<string, string> { { "up", "UpArrow" }, { "down", "DownArrow" }, { "right", "RightArrow" }, { "left", "LeftArrow" }, { "escape", "Escape" } };
		internal static HashSet<string> held = new HashSet<string>(), heldLastFrame = new HashSet<string>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static string[] joysticks = new string[0];

		static string Key(string name) { return keyNames.TryGetValue(name, out string k) ? k : name.ToUpperInvariant(); }
		public static bool GetKey(KeyCode key) { return held.Contains(key.ToString()); }
		public static bool GetKey(string name) { return held.Contains(Key(name)); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key.ToString()) && !heldLastFrame.Contains(key.ToString()); }
		public static bool GetKeyUp(KeyCode key) { return !held.Contains(key.ToString()) && heldLastFrame.Contains(key.ToString()); }
		public static bool GetButtonDown(string button) { return held.Contains(button) && !heldLastFrame.Contains(button); }
		public static float GetAxis(string axis) { return axes.TryGetValue(axis, out float v) ? v : 0; }
		/// <summary>
		/// Gives only −1, 0 or 1, so 0.4 reads as 1; Unity's raw value of an analog axis keeps its
		/// size.
		/// </summary>
		public static float GetAxisRaw(string axis) { float v = GetAxis(axis); return v == 0 ? 0 : Mathf.Sign(v); }
		public static string[] GetJoystickNames() { return (string[])joysticks.Clone(); }

		/// <summary>Host: holds or releases a key (a KeyCode name, or a button's name).</summary>
		public static void SetKey(KeyCode key, bool down) { SetKey(key.ToString(), down); }
		public static void SetKey(string name, bool down) { if (down) held.Add(name); else held.Remove(name); }
		public static void SetAxis(string axis, float value) { axes[axis] = value; }
		public static void SetJoystickNames(params string[] names) { joysticks = names; }
	}

	public static class Debug
	{
		/// <summary>
		/// Writes to Console.Out and marks errors with an "Error: " prefix; Unity writes to its own
		/// log and records the message type there.
		/// </summary>
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.WriteLine(e); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DebugBreak() { }
	}

	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}

	/// <summary>
	/// The host's side of the engine: plays frames in Unity's order, says what each build index
	/// holds, and starts a fresh world.
	/// </summary>
	public static class Engine
	{
		internal class Pending { internal MonoBehaviour owner; internal string method; internal float due; internal int frame; }
		internal static List<(Object obj, float at)> destroys = new List<(Object, float)>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Pending> invokes = new List<Pending>();
		static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static AsyncOperation loading;
		static float fixedClock;

		/// <summary>Starts a fresh world: the old objects destroyed, no saved values, time at 0.</summary>
		public static void Reset()
		{
			foreach (GameObject go in GameObject.all) { go.destroyed = true; go.components.ForEach(c => c.destroyed = true); }
			GameObject.all.Clear(); destroys.Clear(); routines.Clear(); invokes.Clear(); scenes.Clear();
			PlayerPrefs.values.Clear(); Input.held.Clear(); Input.heldLastFrame.Clear(); Input.axes.Clear(); Input.joysticks = new string[0];
			Time.time = Time.deltaTime = fixedClock = 0; Time.frameCount = 0;
			Time.timeScale = 1; Time.fixedDeltaTime = 0.02f;
			Application.loadedLevel = 0; Application.loadedLevelName = ""; loading = null;
			Physics.Reset(); DeviceState.Reset(); DG.Tweening.DOTween.tweens.Clear(); ConsoliAds.Instance.calls.Clear();
			ControlFreak2.CFCursor.lockState = CursorLockMode.None; ControlFreak2.CFCursor.visible = true;
		}

		/// <summary>Says what a build index holds: its name and what builds its objects.</summary>
		public static void Scene(int buildIndex, string name, Action build) { scenes[buildIndex] = (name, build); }

		/// <summary>A prefab: an object the host keeps out of play; Instantiate gives a live copy.</summary>
		public static GameObject Prefab(string name, params Type[] components)
		{
			GameObject go = new GameObject(name) { prefab = true };
			foreach (Type t in components) go.AddComponent(t);
			return go;
		}

		public static void Frames(int count, float dt = 0.02f) { for (int i = 0; i < count; i++) Frame(dt); }

		/// <summary>Host: tells every script that the application was paused or resumed.</summary>
		public static void ApplicationPause(bool pause) { Broadcast("OnApplicationPause", pause); }

		/// <summary>Plays one frame of dt seconds.</summary>
		public static void Frame(float dt = 0.02f)
		{
			Time.frameCount++;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			ForScripts(b => !b.started, b => { b.started = true; Call(b, "Start", null); });
			if (Time.timeScale > 0)
				while (fixedClock + Time.fixedDeltaTime <= Time.time + 1e-5f)
				{
					fixedClock += Time.fixedDeltaTime;
					Time.deltaTime = Time.fixedDeltaTime;
					ForScripts(b => b.started, b => Call(b, "FixedUpdate", null));
					Physics.Simulate(Time.fixedDeltaTime);
				}
			Time.deltaTime = dt * Time.timeScale;
			ForScripts(b => b.started, b => Call(b, "Update", null));
			DG.Tweening.DOTween.Tick(Time.deltaTime);
			foreach (GameObject go in Live())
				foreach (Component c in go.components.ToList())
					if (!(c is MonoBehaviour) && !c.destroyed && (!(c is Behaviour b) || b.enabled)) c.EngineUpdate(Time.deltaTime);
			RunRoutines(false);
			foreach (Pending p in invokes.Where(i => i.due <= Time.time + 1e-5f && i.frame < Time.frameCount).ToList())
			{
				invokes.Remove(p);
				if (p.owner) Call(p.owner, p.method, null);
			}
			ForScripts(b => b.started, b => Call(b, "LateUpdate", null));
			GUI.BeginFrame();
			ForScripts(b => b.started, b => Call(b, "OnGUI", null));
			RunRoutines(true);
			// Due destroys run last in the frame, after OnGUI and end-of-frame coroutines, so
			// LateUpdate and OnGUI still see the object; Unity destroys after the Update loop,
			// before rendering.
			foreach (var d in destroys.Where(d => d.at <= Time.time + 1e-5f).ToList())
			{
				destroys.Remove(d);
				DestroyNow(d.obj);
			}
			if (loading != null)
			{
				// Each frame adds 0.3 to the progress, capped at 0.9, and the load finishes on
				// reaching 0.9. LoadLevelAsync from 0 finishes at the end of the third frame,
				// while LoadLevel and SceneManager.LoadScene start at 0.9 and finish at the end of
				// the next frame. In Unity, async progress follows the real loading work.
				loading.progress = Math.Min(0.9f, loading.progress + 0.3f);
				if (loading.progress >= 0.9f) FinishLoad();
			}
			Input.heldLastFrame = new HashSet<string>(Input.held);
		}

		internal static AsyncOperation LoadScene(int index)
		{
			return loading = new AsyncOperation { sceneIndex = index };
		}
		internal static AsyncOperation LoadScene(string name)
		{
			// A name that no scene has gives index −1, and the load still runs: it destroys the
			// scene's roots and builds nothing. Unity logs an error and loads nothing.
			return LoadScene(scenes.Where(s => s.Value.name == name).Select(s => s.Key).DefaultIfEmpty(-1).First());
		}

		static void FinishLoad()
		{
			AsyncOperation op = loading;
			loading = null;
			foreach (GameObject go in GameObject.all.ToList())
				if (go.transform.parent == null && !go.keepOnLoad && !go.prefab) DestroyNow(go);
			Application.loadedLevel = op.sceneIndex;
			Application.loadedLevelName = scenes.TryGetValue(op.sceneIndex, out var s) ? s.name : "";
			s.build?.Invoke();
			op.progress = 1;
			op.isDone = true;
			Broadcast("OnLevelWasLoaded", op.sceneIndex);
		}

		static void Broadcast(string method, object value)
		{
			foreach (GameObject go in Live())
				foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
					Call(m, method, value);
		}

		static List<GameObject> Live() { return GameObject.all.Where(g => g.inPlay && g.activeInHierarchy).ToList(); }

		static void ForScripts(Func<Behaviour, bool> which, Action<Behaviour> act)
		{
			foreach (GameObject go in Live())
				foreach (Component c in go.components.ToList())
					if (c is MonoBehaviour b && b.enabled && b.awoken && !b.destroyed && go.activeInHierarchy && which(b)) act(b);
		}

		internal static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
			return methods[(type, name)] = found;
		}

		/// <summary>Calls a script's message by name, private too, with no argument or one; says whether it had one.</summary>
		internal static bool Call(Behaviour b, string name, object value)
		{
			MethodInfo m = Method(b.GetType(), name);
			if (m == null || b.destroyed) return false;
			ParameterInfo[] ps = m.GetParameters();
			object arg = ps.Length == 1 && value != null && value is IConvertible && !ps[0].ParameterType.IsInstanceOfType(value)
				? Convert.ChangeType(value, ps[0].ParameterType) : value;
			object result;
			try { result = m.Invoke(b, ps.Length == 1 ? new[] { arg } : null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return true; }
			if (result is IEnumerator routine && b is MonoBehaviour mb) StartRoutine(mb, routine);
			return true;
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			Coroutine c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			routines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.done = true; break; }
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				if (top.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.waitingOn = top.Current is WaitForSeconds w ? (object)(Time.time + w.seconds) : top.Current;
				c.frame = Time.frameCount;
				return;
			}
			routines.Remove(c);
		}

		static void RunRoutines(bool endOfFrame)
		{
			foreach (Coroutine c in routines.ToList())
			{
				if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; routines.Remove(c); continue; }
				object w = c.waitingOn;
				if (endOfFrame != w is WaitForEndOfFrame) continue;
				bool ready = w is WaitForEndOfFrame
					|| (c.frame < Time.frameCount && (w is float at ? at <= Time.time + 1e-5f
						: w is AsyncOperation op ? op.isDone
						: w is WWW www ? www.isDone
						: w is Coroutine inner ? inner.done : true));
				if (ready) Step(c);
			}
		}

		internal static List<Behaviour> LiveBehaviours(GameObject root)
		{
			return root.GetComponentsInChildren<Behaviour>(true).Where(b => b.enabled && b.awoken && b.gameObject.activeInHierarchy).ToList();
		}

		internal static void Activate(GameObject root, List<Behaviour> before)
		{
			if (!root.inPlay) return;
			if (root.activeInHierarchy)
			{
				foreach (Behaviour b in root.GetComponentsInChildren<Behaviour>(false))
					if (!b.destroyed && b.gameObject.activeInHierarchy && !before.Contains(b)) Wake(b);
			}
			else
				foreach (Behaviour b in before) Enable(b, false);
		}

		internal static void Wake(Behaviour b)
		{
			if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Enable(b, true);
		}

		internal static void Enable(Behaviour b, bool on)
		{
			if (on)
			{
				if (!b.awoken) { Wake(b); return; }
				b.enabledCalled = true;
				Call(b, "OnEnable", null);
			}
			else if (b.enabledCalled)
			{
				b.enabledCalled = false;
				Call(b, "OnDisable", null);
				if (!b.gameObject.activeInHierarchy)
					routines.ForEach(c => { if (c.owner == b) c.done = true; });
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is GameObject go)
			{
				go.destroyed = true;
				foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToList()) DestroyNow(c);
				go.transform.SetParentQuietly(null);
				GameObject.all.Remove(go);
			}
			else if (o is Component c)
			{
				if (c is Transform && !c.gameObject.destroyed) { DestroyNow(c.gameObject); return; }
				if (c is Behaviour b)
				{
					if (b.enabled) Enable(b, false);
					if (b.awoken) Call(b, "OnDestroy", null);
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}

		/// <summary>What the inspector gives a new script: serialized fields hold "", empty lists and arrays, and instances of serializable classes.</summary>
		internal static void Serialize(object o, Type type)
		{
			for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Type ft = f.FieldType;
					if (f.GetValue(o) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Object).IsAssignableFrom(ft)) continue;
					if (ft == typeof(string)) f.SetValue(o, "");
					else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
					else if (ft.IsClass && ft.IsDefined(typeof(SerializableAttribute)) && ft.Assembly != typeof(object).Assembly)
					{
						object v = ft.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(ft) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(ft);
						Serialize(v, ft);
						f.SetValue(o, v);
					}
				}
		}

		/// <summary>Instantiate: copies the whole hierarchy with its components, remapping references into the copy.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, map);
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
				CopyFields((Component)pair.Key, (Component)pair.Value, map);
			copy.name = source.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			foreach (Component c in map.Values.OfType<Component>()) c.OnAdded();
			if (copy.activeInHierarchy) Activate(copy, new List<Behaviour>());
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			copy.SetActiveQuietly(source.activeSelf);
			map[source] = copy;
			copy.components.Clear();
			foreach (Component c in source.components)
			{
				Component cc = (Component)Activator.CreateInstance(c.GetType());
				cc.gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
				if (c == source.transform) copy.SetTransform((Transform)cc);
			}
			copy.transform.SetLocal(source.transform);
			if (parent != null) copy.transform.SetParentQuietly(parent);
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).isEnabled = b.isEnabled;
			for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Copies every instance field, private and non-serialized ones too; Unity's
					// copy carries only serialized fields and leaves the rest at their initial
					// values.
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array a)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) { Engine.LoadScene(sceneBuildIndex).progress = 0.9f; }
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName).progress = 0.9f; }
	}
}
