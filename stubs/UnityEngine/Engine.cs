// Plain stand-in for the Unity engine, which is not rebuilt: the frame loop that runs the game's
// scripts headless, and a small host API (Engine, not Unity's) through which a host does the editor's
// and the player's part: building scenes, passing time and input, reading the screen.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		static List<Routine> routines = new List<Routine>();
		static List<KeyValuePair<Object, float>> destroying = new List<KeyValuePair<Object, float>>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
		static Dictionary<(System.Type, string, int), MethodInfo> methods = new Dictionary<(System.Type, string, int), MethodInfo>();
		static int frame;
		static string pendingPress;
		static GameObject pendingClick;
		static Vector3? pendingMouse;
		static List<string> drawing = new List<string>();
		internal static string levelToLoad;

		/// <summary>
		/// Where Debug.Log and the scripts' errors go.
		/// </summary>
		public static System.Action<string> Log = text => System.Console.Error.WriteLine(text);

		/// <summary>
		/// The texts drawn by the last OnGUI, labels and buttons.
		/// </summary>
		public static List<string> Texts { get; private set; } = new List<string>();

		public static GameObject[] Objects { get { return objects.ToArray(); } }

		public static void Scene(string name, System.Action build) { scenes[name] = build; }

		/// <summary>
		/// Every scene object is destroyed and the named scene built.
		/// </summary>
		public static void Load(string name) {
			Clear();
			if (scenes.ContainsKey(name)) scenes[name]();
			else Debug.LogError("Scene '" + name + "' couldn't be loaded");
		}

		static void Clear() {
			foreach (GameObject gameObject in objects.ToArray()) Kill(gameObject);
			routines.Clear();
			destroying.Clear();
			touching.Clear();
		}

		/// <summary>
		/// Takes the object and its children out of the scene: never updated, never found by tag.
		/// </summary>
		public static GameObject Prefab(GameObject prefab) {
			objects.Remove(prefab);
			foreach (Transform child in prefab.transform.children) Prefab(child.gameObject);
			return prefab;
		}

		public static void Reset() {
			Clear();
			Texts = new List<string>();
			frame = 0;
			Time.time = 0;
			pendingPress = null;
			pendingClick = null;
			pendingMouse = null;
			levelToLoad = null;
		}

		public static void Run(float seconds) {
			for (int n = (int)System.Math.Round(seconds * 60); n > 0; n--) Step();
		}

		/// <summary>
		/// A click on the object in the next frame: OnMouseDown, if it has a collider.
		/// </summary>
		public static void Click(GameObject clicked) {
			pendingClick = clicked;
			Step();
		}

		/// <summary>
		/// A press of the left button at a screen point in the next frame.
		/// </summary>
		public static void MouseDown(Vector3 screenPoint) {
			pendingMouse = screenPoint;
			Step();
		}

		/// <summary>
		/// Presses, in the next frame, the button whose text, line breaks read as spaces, starts with
		/// the given text; false if no such button was drawn.
		/// </summary>
		public static bool Press(string text) {
			pendingPress = Words(text);
			Step();
			bool pressed = pendingPress == null;
			pendingPress = null;
			return pressed;
		}

		internal static bool Draw(string text, bool button) {
			drawing.Add(text);
			if (!button || pendingPress == null || !Words(text).StartsWith(pendingPress, System.StringComparison.Ordinal)) return false;
			pendingPress = null;
			return true;
		}

		static string Words(string text) {
			return string.Join(" ", text.Split(new[] { ' ', '\n' }, System.StringSplitOptions.RemoveEmptyEntries));
		}

		/// <summary>
		/// One frame of 1/60 s.
		/// </summary>
		public static void Step() {
			foreach (MonoBehaviour behaviour in Behaviours())
				if (!behaviour.started && behaviour.enabled) {
					behaviour.started = true;
					Call(behaviour, "Start", new object[0]);
				}
			Triggers();
			Input.buttonDown = pendingMouse != null;
			if (pendingMouse != null) Input.mousePosition = pendingMouse.Value;
			if (pendingClick != null && pendingClick.GetComponent<Collider>() != null)
				SendMessage(pendingClick, "OnMouseDown", new object[0], false);
			pendingMouse = null;
			pendingClick = null;
			foreach (MonoBehaviour behaviour in Behaviours())
				if (behaviour.started && behaviour.enabled) Call(behaviour, "Update", new object[0]);
			Resume(false);
			drawing = new List<string>();
			foreach (MonoBehaviour behaviour in Behaviours())
				if (behaviour.started && behaviour.enabled) Call(behaviour, "OnGUI", new object[0]);
			Texts = drawing;
			Resume(true);
			Input.buttonDown = false;
			foreach (KeyValuePair<Object, float> due in destroying.ToArray())
				if (due.Value <= Time.time) {
					destroying.Remove(due);
					Kill(due.Key);
				}
			if (levelToLoad != null) {
				string level = levelToLoad;
				levelToLoad = null;
				Load(level);
			}
			frame++;
			Time.time = frame / 60f;
		}

		static List<MonoBehaviour> Behaviours() {
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject gameObject in objects.ToArray())
				foreach (Component component in gameObject.components.ToArray())
					if (component is MonoBehaviour behaviour) behaviours.Add(behaviour);
			return behaviours;
		}

		/// <summary>
		/// OnTriggerEnter, Stay and Exit to both sides of every two colliders, one a trigger, whose
		/// boxes (position ± size/2 x localScale) overlap.
		/// </summary>
		static void Triggers() {
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject gameObject in objects)
				foreach (Component component in gameObject.components)
					if (component is Collider collider) colliders.Add(collider);
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
					if ((colliders[i].isTrigger || colliders[j].isTrigger) && colliders[i].gameObject != colliders[j].gameObject && Overlap(colliders[i], colliders[j]))
						now.Add((colliders[i], colliders[j]));
			foreach ((Collider, Collider) pair in now)
				Touch(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach ((Collider, Collider) pair in touching)
				if (!now.Contains(pair) && pair.Item1 != null && pair.Item2 != null) Touch(pair, "OnTriggerExit");
			touching = now;
		}

		static bool Overlap(Collider a, Collider b) {
			Vector3 distance = a.transform.position - b.transform.position;
			Vector3 reach = (Vector3.Scale(a.size, a.transform.localScale) + Vector3.Scale(b.size, b.transform.localScale)) * 0.5f;
			for (int axis = 0; axis < 3; axis++)
				if (System.Math.Abs(distance[axis]) > System.Math.Abs(reach[axis])) return false;
			return true;
		}

		static void Touch((Collider, Collider) pair, string message) {
			SendMessage(pair.Item1.gameObject, message, new object[] { pair.Item2 }, false);
			SendMessage(pair.Item2.gameObject, message, new object[] { pair.Item1 }, false);
		}

		/// <summary>
		/// Calls the method, private ones included, on every behaviour of the object; a method that
		/// returns IEnumerator is started as a coroutine.
		/// </summary>
		internal static void SendMessage(GameObject target, string methodName, object[] args, bool requireReceiver = true) {
			bool received = false;
			foreach (Component component in target.components.ToArray())
				if (component is MonoBehaviour behaviour) received |= Call(behaviour, methodName, args);
			if (!received && requireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		static MethodInfo Method(System.Type type, string methodName, int count) {
			(System.Type, string, int) key = (type, methodName, count);
			if (!methods.TryGetValue(key, out MethodInfo method)) {
				foreach (MethodInfo candidate in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (candidate.Name == methodName && candidate.GetParameters().Length == count) method = candidate;
				methods[key] = method;
			}
			return method;
		}

		static bool Call(MonoBehaviour behaviour, string methodName, object[] args) {
			MethodInfo method = Method(behaviour.GetType(), methodName, args.Length);
			if (method == null) return false;
			try {
				if (method.Invoke(behaviour, args) is IEnumerator routine) behaviour.StartCoroutine(routine);
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
			}
			return true;
		}

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator steps;
			public int frame;
			public float until;
			public bool endOfFrame;
			public string name;
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps, string name = null) {
			Advance(new Routine { owner = owner, steps = steps, name = name });
		}

		/// <summary>
		/// The named method's routine, which StopCoroutine with that name ends.
		/// </summary>
		internal static void StartCoroutine(MonoBehaviour owner, string methodName, object value) {
			StartCoroutine(owner, (IEnumerator)Method(owner.GetType(), methodName, 1).Invoke(owner, new[] { value }), methodName);
		}

		internal static void StopCoroutine(MonoBehaviour owner, string name) {
			routines.RemoveAll(routine => routine.owner == owner && routine.name == name);
		}

		/// <summary>
		/// Runs to the next yield; WaitForSeconds and WaitForEndOfFrame wait as in Unity, any other
		/// value one frame. Routines whose waits end in the same frame resume in the order they yielded.
		/// </summary>
		static void Advance(Routine routine) {
			routines.Remove(routine);
			try {
				if (!routine.steps.MoveNext()) return;
			} catch (System.Exception e) {
				Debug.LogError(e);
				return;
			}
			routines.Add(routine);
			object wait = routine.steps.Current;
			routine.frame = frame + 1;
			routine.until = wait is WaitForSeconds seconds ? Time.time + seconds.seconds : 0;
			routine.endOfFrame = wait is WaitForEndOfFrame;
		}

		static void Resume(bool endOfFrame) {
			foreach (Routine routine in routines.ToArray()) {
				if (routine.owner.destroyed) routines.Remove(routine);
				else if (routine.endOfFrame == endOfFrame && (endOfFrame || (frame >= routine.frame && Time.time >= routine.until)))
					Advance(routine);
			}
		}

		internal static void Destroy(Object obj, float time) {
			destroying.Add(new KeyValuePair<Object, float>(obj, time));
		}

		static void Kill(Object obj) {
			if (obj.destroyed) return;
			obj.destroyed = true;
			if (obj is GameObject gameObject) {
				foreach (Transform child in gameObject.transform.children.ToArray()) Kill(child.gameObject);
				gameObject.transform.SetParent(null);
				objects.Remove(gameObject);
				foreach (Component component in gameObject.components) component.destroyed = true;
			} else if (obj is Component component && !(component is Transform)) {
				component.gameObject.components.Remove(component);
			}
		}

		/// <summary>
		/// Instantiate's copy: names, tags, local transforms, and every component with its fields as
		/// they stand on the original; arrays and collections are copied, so each copy has its own.
		/// </summary>
		internal static GameObject Copy(GameObject original, Transform parent) {
			GameObject copy = new GameObject(original.name) { tag = original.tag };
			copy.transform.SetParent(parent);
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component component in original.components) {
				if (component is Transform) continue;
				Component made = (Component)System.Activator.CreateInstance(component.GetType(), true);
				for (System.Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
					if (type != typeof(MonoBehaviour))
						foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
							object value = field.GetValue(component);
							field.SetValue(made, value is System.ICloneable cloneable && !(value is string) ? cloneable.Clone() : value);
						}
				made.gameObject = copy;
				copy.components.Add(made);
			}
			foreach (Transform child in original.transform.children) Copy(child.gameObject, copy.transform);
			return copy;
		}
	}

	public static class Time {
		public static float deltaTime { get { return 1 / 60f; } }
		public static float time { get; internal set; }
	}

	public static class Input {
		internal static bool buttonDown;

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetMouseButtonDown(int button) { return button == 0 && buttonDown; }
	}

	public static class Screen {
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public static class Debug {
		public static void Log(object message) { Engine.Log(message.ToString()); }
		public static void LogError(object message) { Engine.Log("Error: " + message); }
	}

	public static class Application {
		/// <summary>
		/// The scene is loaded at the end of the frame.
		/// </summary>
		public static void LoadLevel(string name) { Engine.levelToLoad = name; }
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame {
	}
}
