// Stand-in for the Unity engine's object model and frame loop (UnityEngine): objects and components, scenes and
// prefabs built by the host, Awake/Start/FixedUpdate/Update/LateUpdate/OnPostRender, coroutines, deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;
		static int lastId;
		readonly int id = ++lastId;

		public int GetInstanceID() { return id; }

		/// <summary>A destroyed object compares equal to null, as in Unity.</summary>
		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		/// <summary>
		/// Only an object returned by Resources.Load can be copied here; anything else fails the
		/// cast and throws, where Unity's Instantiate clones any object, scene objects included.
		/// </summary>
		public static Object Instantiate(Object original) { return Engine.build(((Prefab)original).make); }
		/// <summary>
		/// Removal waits for the end of Engine.frame, as in Unity, but no OnDisable or OnDestroy
		/// message is ever sent.
		/// </summary>
		public static void Destroy(Object o) { Engine.destroying.Add(o); }
		/// <summary>
		/// Takes only a GameObject and throws InvalidCastException for a component, which Unity
		/// accepts and applies to the component's object.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) { ((GameObject)o).kept = true; }
	}

	/// <summary>What Resources.Load hands back: the host's recipe for a fresh copy.</summary>
	class Prefab : Object {
		internal Func<GameObject> make;
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool active = true, kept;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Deactivating sends no OnDisable and activating sends no OnEnable, unlike Unity;
		/// activating only runs any Awake still due.
		/// </summary>
		public void SetActive(bool value) {
			active = value;
			if (value) Engine.awake();
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components) if (c is T found && !c.destroyed) return found;
			return null;
		}

		/// <summary>Outside a build, Awake runs at once on an active object.</summary>
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b) {
				Engine.behaviours.Add(b);
				Engine.awake();
			}
			return c;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GameObject gameObject { get { return this; } }

		public static GameObject Find(string name) {
			// The whole name is compared, so a path with '/' never matches, where Unity's Find
			// walks it as a hierarchy path.
			foreach (GameObject g in Engine.objects) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
	}

	/// <summary>Local position and rotation under the parent; the scale is kept but not applied to children.</summary>
	public class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Setting the parent keeps the local position and rotation.</summary>
		public Transform parent {
			get { return parentTransform; }
			// Unity's parent setter instead keeps the world position and rotation, changing the
			// local values.
			set {
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }
		public Vector3 InverseTransformDirection(Vector3 v) { return Quaternion.Inverse(rotation) * v; }
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class RequireComponent : Attribute {
		/// <summary>
		/// The type is dropped: AddComponent here adds no required component, where Unity adds it.
		/// </summary>
		public RequireComponent(Type type) { }
	}

	public class HideInInspector : Attribute { }

	/// <summary>The host's side of the engine: scenes, building, and the frame loop.</summary>
	public static class Engine {
		/// <summary>Scene builders, by build index.</summary>
		public static List<Action> scenes = new List<Action>();
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Object> destroying = new List<Object>();
		static List<(MonoBehaviour owner, IEnumerator routine, float wake)> coroutines = new List<(MonoBehaviour, IEnumerator, float)>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int building;
		static float fixedTime;
		internal static int levelToLoad = -1;

		/// <summary>Awake waits for the end of the outermost build, so the builder sets the fields first.</summary>
		public static GameObject build(Func<GameObject> make) {
			building++;
			try {
				return make();
			} finally {
				building--;
				awake();
			}
		}

		internal static void awake() {
			if (building > 0) return;
			foreach (MonoBehaviour b in behaviours.ToArray()) {
				if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy) {
					b.awoken = true;
					call(b, "Awake");
				}
			}
		}

		/// <summary>Calls a script's message, as Unity does, printing what it throws and going on.</summary>
		internal static object call(MonoBehaviour b, string message, params object[] args) {
			var key = (b.GetType(), message);
			if (!methods.TryGetValue(key, out MethodInfo m)) {
				methods[key] = m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			try {
				return m == null ? null : m.Invoke(b, args);
			} catch (TargetInvocationException e) {
				Console.WriteLine("Exception in " + b.GetType().Name + "." + message + ": " + e.InnerException);
				return null;
			}
		}

		static bool live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		static void each(string message) {
			foreach (MonoBehaviour b in behaviours.ToArray()) if (b.started && live(b)) call(b, message);
		}

		public static void load(int level) {
			levelToLoad = -1;
			foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null && !g.kept) kill(g);
			build(() => { scenes[level](); return null; });
		}

		/// <summary>One frame of 1/60 s, scaled by Time.timeScale.</summary>
		public static void frame() {
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in behaviours.ToArray()) {
				if (b.awoken && !b.started && live(b)) {
					b.started = true;
					if (call(b, "Start") is IEnumerator routine) step((b, routine, 0));
				}
			}
			float frameTime = Time.deltaTime;
			Time.deltaTime = Time.fixedDeltaTime;
			for (fixedTime += frameTime; fixedTime >= Time.fixedDeltaTime - 1e-5f; fixedTime -= Time.fixedDeltaTime) {
				each("FixedUpdate");
				Physics.step();
			}
			Time.deltaTime = frameTime;
			each("Update");
			foreach (var c in coroutines.ToArray()) {
				coroutines.Remove(c);
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) continue;
				if (Time.time >= c.wake) step(c); else coroutines.Add(c);
			}
			each("LateUpdate");
			foreach (MonoBehaviour b in behaviours.ToArray()) {
				if (b.started && live(b) && b.GetComponent<Camera>() is Camera cam && cam.enabled) call(b, "OnPostRender");
			}
			foreach (Object o in destroying.ToArray()) kill(o);
			destroying.Clear();
			if (levelToLoad >= 0) load(levelToLoad);
			Input.endFrame();
		}

		static void step((MonoBehaviour owner, IEnumerator routine, float wake) c) {
			if (!c.routine.MoveNext()) return;
			float wait = c.routine.Current is WaitForSeconds w ? w.seconds : 0;
			coroutines.Add((c.owner, c.routine, Time.time + wait));
		}

		static void kill(Object o) {
			if (o is GameObject g) {
				foreach (Transform child in g.transform.children.ToArray()) kill(child.gameObject);
				foreach (Component c in g.components.ToArray()) kill(c);
				g.transform.parent = null;
				objects.Remove(g);
			} else if (o is MonoBehaviour b) {
				behaviours.Remove(b);
			}
			if (o is Component component) component.gameObject.components.Remove(component);
			o.destroyed = true;
		}
	}

	public static class Resources {
		static Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();

		/// <summary>The host registers a prefab as the recipe that builds it.</summary>
		public static void add(string name, Func<GameObject> make) { prefabs[name] = make; }

		public static Object Load(string name, Type type) {
			// The type is ignored, and the result is a Prefab rather than the GameObject Unity
			// returns, so a cast to GameObject throws.
			return prefabs.TryGetValue(name, out Func<GameObject> make) ? new Prefab { name = name, make = make } : null;
		}
	}

	public static class Time {
		/// <summary>
		/// These move only through Engine.frame, by 1/60 s times timeScale per frame, not with the
		/// real clock as in Unity.
		/// </summary>
		public static float deltaTime, time, timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }

	public static class Application {
		/// <summary>
		/// A settable field that starts at Android, where Unity's read-only property gives the
		/// platform actually running.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		/// <summary>Set by Quit; the host ends the run.</summary>
		public static bool quitting;
		public static void LoadLevel(int index) { Engine.levelToLoad = index; }
		/// <summary>
		/// Only prints the address; nothing is opened, unlike Unity.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
		public static void Quit() { Console.WriteLine("Quit"); quitting = true; }
	}

	/// <summary>Kept in memory and, where the host names a file, in that file.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;

		public static void open(string path) {
			file = path;
			if (System.IO.File.Exists(path)) {
				foreach (string line in System.IO.File.ReadAllLines(path)) {
					int tab = line.IndexOf('\t');
					if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
				}
			}
		}

		public static int GetInt(string key, int defaultValue = 0) {
			return values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0) {
			return values.TryGetValue(key, out string v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
		}
		public static void SetInt(string key, int value) { values[key] = value.ToString(); }
		public static void SetFloat(string key, float value) { values[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }

		public static void Save() {
			if (file == null) return;
			var lines = new List<string>();
			foreach (var pair in values) lines.Add(pair.Key + "\t" + pair.Value);
			System.IO.File.WriteAllLines(file, lines);
		}
	}
}
