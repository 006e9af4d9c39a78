// Stand-in for the Unity engine, not Unity: objects, components, behaviours, coroutines and the frame,
// with only the members that the game's scripts call. Engine at the bottom is the host's side: it runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		private string objectName;
		internal bool destroyed;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		// The scripts destroy whole objects only.
		public static void Destroy(Object obj) {
			GameObject go = (GameObject)obj;
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			Engine.objects.Remove(go);
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject;
			(go ?? ((Component)target).gameObject).kept = true;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool kept;
		private bool isActive = true;
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		// As in Unity, an inactive object's components wake when it is made active.
		public bool active {
			get { return isActive; }
			set {
				isActive = value;
				if (value) foreach (Component c in components.ToArray()) c.Wake();
			}
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (isActive) c.Wake();
			return c;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components) if (c is T) return (T)c;
			return null;
		}

		public void SendMessage(string methodName, object value = null) {
			foreach (Component c in components.ToArray()) c.Send(methodName, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool awake, started;

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public Transform transform { get { return gameObject.transform; } }
		public Collider collider { get { return gameObject.GetComponent<Collider>(); } }
		public GUITexture guiTexture { get { return gameObject.GetComponent<GUITexture>(); } }

		internal void Wake() {
			if (awake) return;
			awake = true;
			Send("Awake");
		}

		// Calls the public or private method of that name, as the engine does with its messages; what it throws is logged.
		internal object Send(string message, params object[] args) {
			MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return null;
			try {
				return m.Invoke(this, m.GetParameters().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine(e.InnerException);
				return null;
			}
		}
	}

	public class Transform : Component {
		public Vector3 position;
	}

	public class MonoBehaviour : Component {
		// Runs the routine to its first yield at once; the frames run the rest.
		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine(this, routine);
			c.Step();
			if (!c.done) Engine.coroutines.Add(c);
			return c;
		}

		public static void print(object message) {
			Console.WriteLine(message);
		}
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal bool done;
		private IEnumerator routine;
		internal object waitFor;
		private float waitLeft;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
		}

		// It goes on when what it last yielded is over: one frame for null or 0, the seconds, a finished WWW or coroutine.
		internal bool Ready() {
			if (waitFor is WaitForSeconds) return (waitLeft -= Time.deltaTime) <= 0;
			if (waitFor is WWW) return ((WWW)waitFor).isDone;
			if (waitFor is Coroutine) return ((Coroutine)waitFor).done;
			return true;
		}

		internal void Step() {
			try {
				done = !routine.MoveNext();
			} catch (Exception e) {
				Console.Error.WriteLine(e);
				done = true;
			}
			if (done) return;
			waitFor = routine.Current;
			if (waitFor is WaitForSeconds) waitLeft = ((WaitForSeconds)waitFor).seconds;
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Time {
		public static float deltaTime;
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, LinuxPlayer }

	public static class Application {
		public static string loadedLevelName { get; internal set; } = "";

		public static RuntimePlatform platform {
			get { return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer; }
		}

		// The level is loaded at the end of the frame.
		public static void LoadLevel(string name) {
			Engine.levelToLoad = name;
		}

		public static void Quit() {
			Engine.Broadcast("OnApplicationQuit");
			Engine.quitting = true;
		}

		public static void OpenURL(string url) {
			Console.WriteLine("OpenURL " + url);
		}
	}

	// The host's side of this stand-in, not a Unity class: it runs a frame, hands on clicks and typing, and shows what was drawn.
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		public static List<string> screen = new List<string>();
		public static bool quitting;
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static string levelToLoad;
		internal static int requests;
		private static Stopwatch clock = Stopwatch.StartNew();
		private static double lastFrame;

		// True while a WWW is under way or a coroutine waits out its seconds.
		public static bool busy { get { return requests > 0 || coroutines.Exists(c => c.waitFor is WaitForSeconds); } }

		internal static double now { get { return clock.Elapsed.TotalSeconds; } }

		// New behaviours start, coroutines go on, OnGUI draws, then a level that was asked for is loaded.
		// Time.deltaTime is the real time since the last frame, at most a third of a second as in Unity.
		public static void Frame() {
			Time.deltaTime = (float)Math.Min(now - lastFrame, 1.0 / 3);
			lastFrame = now;
			foreach (Component c in Behaviours()) {
				if (c.started) continue;
				c.started = true;
				IEnumerator routine = c.Send("Start") as IEnumerator;
				if (routine != null) ((MonoBehaviour)c).StartCoroutine(routine);
			}
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.owner.destroyed) c.done = true;
				else if (c.Ready()) c.Step();
				if (c.done) coroutines.Remove(c);
			}
			GUI.lines = new List<string>();
			GUI.fields = 0;
			Broadcast("OnGUI");
			screen = GUI.lines;
			GUI.click = null;
			GUI.typeField = 0;
			if (levelToLoad == null) return;
			foreach (GameObject go in objects.ToArray()) if (!go.kept) Object.Destroy(go);
			Application.loadedLevelName = levelToLoad;
			levelToLoad = null;
		}

		public static void Broadcast(string message, params object[] args) {
			foreach (Component c in Behaviours()) if (!c.destroyed) c.Send(message, args);
		}

		// The button of that name answers the next frame.
		public static void Click(string name) {
			GUI.click = name;
		}

		// The field-th text field, counting from 1, takes the text the next frame.
		public static void Type(int field, string text) {
			GUI.typeField = field;
			GUI.typed = text;
		}

		public static void Reset() {
			foreach (GameObject go in objects.ToArray()) Object.Destroy(go);
			coroutines.Clear();
			screen = new List<string>();
			Application.loadedLevelName = "";
			levelToLoad = null;
			quitting = false;
		}

		// The awake components of the active objects.
		private static List<Component> Behaviours() {
			List<Component> list = new List<Component>();
			foreach (GameObject go in objects.ToArray())
				if (go.active) foreach (Component c in go.components.ToArray()) if (c.awake) list.Add(c);
			return list;
		}
	}
}
