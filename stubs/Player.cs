// Stand-in for the Unity player's host side: it keeps the scene, loads the levels that the host
// registers, runs frames at a fixed step and hands the scripts the player's touches and keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		public const float step = 0.02f;
		public static double now;
		public static int frame, errors;
		public static bool quit;
		public static string prefsFile, resourcesFolder;
		internal static int prefabDepth;
		internal static bool building;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Tuple<Object, double>> destroys = new List<Tuple<Object, double>>();
		internal static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static List<string> loads = new List<string>();
		static GameObject touched;

		// Clears the scene, the levels, the clock and the input; PlayerPrefs are read anew from prefsFile.
		public static void Reset (string prefs)
		{
			foreach (GameObject go in objects.ToList()) go.Remove();
			coroutines.Clear();
			destroys.Clear();
			levels.Clear();
			loads.Clear();
			now = frame = errors = 0;
			quit = false;
			Input.touch = false;
			Input.key = null;
			prefsFile = prefs;
			PlayerPrefs.values.Clear();
			if (prefs != null && System.IO.File.Exists(prefs))
				foreach (string line in System.IO.File.ReadAllLines(prefs)) {
					string[] kv = line.Split('=');
					PlayerPrefs.values[kv[0]] = int.Parse(kv[1]);
				}
		}

		public static void Level (string name, Action build) { levels[name] = build; }

		// A template that is not in the scene: no Awake, no Update, not found by Find; Instantiate copies it.
		public static GameObject Prefab (Func<GameObject> build)
		{
			prefabDepth++;
			try { return build(); }
			finally { prefabDepth--; }
		}

		// Builds a scene, then wakes what it built in creation order.
		public static void Load (Action build)
		{
			int first = objects.Count;
			building = true;
			try { build(); }
			finally { building = false; }
			foreach (GameObject go in objects.Skip(first).ToList()) Wake(go);
		}

		internal static void Wake (GameObject root)
		{
			foreach (GameObject go in root.Tree().ToList())
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
					if (!b.awoken && go.live) {
						b.awoken = true;
						Call(b, "Awake");
					}
		}

		public static void Frame ()
		{
			frame++;
			now += step;
			foreach (string method in new[] { "FixedUpdate", "Update", "LateUpdate" })
				foreach (MonoBehaviour b in objects.Where(o => o.live).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList()) {
					if (b.destroyed || !b.enabled || !b.gameObject.live) continue;
					if (!b.started) {
						b.started = true;
						Call(b, "Start");
					}
					Call(b, method);
				}
			// The touch ends at the end of the frame in which it began.
			if (touched) Send(new[] { touched }, "OnMouseUpAsButton", null, false, false);
			foreach (Coroutine c in coroutines.ToList()) if (c.Due) c.Step();
			coroutines.RemoveAll(c => c.done);
			foreach (var d in destroys.Where(d => d.Item2 <= now + 1e-6).ToList()) {
				destroys.Remove(d);
				Object.DestroyImmediate(d.Item1);
			}
			foreach (string name in loads.ToList()) {
				loads.Remove(name);
				Load(levels[name]);
			}
			touched = null;
			Input.touch = false;
			Input.key = null;
		}

		public static void Run (float seconds)
		{
			for (double end = now + seconds - 1e-6; now < end && !quit; ) Frame();
		}

		// A touch on the object for one frame, at its point on the screen.
		public static void Click (GameObject go)
		{
			touched = go;
			Input.touch = true;
			Input.mousePosition = Camera.main.WorldToScreenPoint(go.transform.position);
			Frame();
		}

		// A key held for the given frames; it goes down in the first.
		public static void Key (string name, int frames = 1)
		{
			for (int i = 0; i < frames; i++) {
				Input.key = name;
				Input.down = i == 0;
				Frame();
			}
		}

		// The active objects, each with its position and any text it shows.
		public static IEnumerable<string> Show ()
		{
			foreach (GameObject go in objects.Where(o => o.live)) {
				Component text = go.GetComponent("exSpriteFont") ?? go.GetComponent("TextMesh");
				string shown = text ? (string)text.GetType().GetField("text").GetValue(text) : null;
				yield return go.name + " " + go.transform.position + (shown != null ? " \"" + shown + "\"" : "");
			}
		}

		internal static void Exception (Exception e)
		{
			errors++;
			Console.WriteLine(e is TargetInvocationException ? e.InnerException : e);
		}

		static object Invoke (MonoBehaviour b, MethodInfo m, object[] args)
		{
			try {
				object r = m.Invoke(b, args);
				if (r is IEnumerator) b.StartCoroutine_Auto((IEnumerator)r);
				return r;
			}
			catch (Exception e) {
				Exception(e);
				return null;
			}
		}

		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		static MethodInfo Method (Type type, string name, int args)
		{
			string key = type.FullName + "." + name + "/" + args;
			MethodInfo found;
			if (!methods.TryGetValue(key, out found)) methods[key] = found = Lookup(type, name, args);
			return found;
		}

		static MethodInfo Lookup (Type type, string name, int args)
		{
			for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType) {
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
				if (m != null) return m;
			}
			return null;
		}

		static void Call (MonoBehaviour b, string name)
		{
			MethodInfo m = Method(b.GetType(), name, 0);
			if (m != null) Invoke(b, m, null);
		}

		// SendMessage and BroadcastMessage: every script of the objects that has the method gets the call.
		internal static void Send (IEnumerable<GameObject> targets, string name, object value, bool withValue, bool require)
		{
			bool received = false;
			foreach (GameObject go in targets.ToList())
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) {
					MethodInfo m = Method(b.GetType(), name, withValue ? 1 : 0);
					if (m == null || b.destroyed) continue;
					received = true;
					Invoke(b, m, withValue ? new[] { value } : null);
				}
			if (!received && require) Debug.LogError("SendMessage " + name + " has no receiver!");
		}
	}
}
