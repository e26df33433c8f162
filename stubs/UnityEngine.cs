// Stand-in for the Unity engine, which these machines lack: only the members that the game's
// scripts and its host call, with the engine behaviour the scripts rely on. Nothing is drawn or
// heard; Player (Player.cs) is the host's side of it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object o) { return !IsNull(o); }
		public static bool operator == (Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		static bool IsNull (Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static void Destroy (Object o) { Destroy(o, 0); }
		public static void Destroy (Object o, float t) { if (o) Player.destroys.Add(Tuple.Create(o, Player.now + t)); }
		public static void DestroyImmediate (Object o)
		{
			if (!o) return;
			GameObject go = o as GameObject;
			if (go) {
				go.transform.SetParent(null);
				go.Remove();
			}
			else if (o is Component) ((Component)o).gameObject.components.Remove((Component)o);
			o.destroyed = true;
		}

		/// <summary>
		/// Only a GameObject can be copied here; a component passed in throws at the cast, whereas
		/// Unity copies the component's whole object.
		/// </summary>
		public static Object Instantiate (Object original) { return Instantiate(original, ((GameObject)original).transform.position, ((GameObject)original).transform.rotation); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject go = ((GameObject)original).Copy(map);
			go.name = original.name + "(Clone)";
			foreach (object c in map.Values) if (c is Component) ((Component)c).Remap(map);
			go.transform.position = position;
			go.transform.rotation = rotation;
			if (!Player.building) Player.Wake(go);
			return go;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true, prefab;

		public GameObject (string name)
		{
			this.name = name;
			prefab = Player.prefabDepth > 0;
			components.Add(new Transform { gameObject = this });
			if (!prefab) Player.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool live { get { return !destroyed && !prefab && activeInHierarchy; } }

		/// <summary>
		/// Matches a name exactly; unlike Unity, a name containing / is not read as a path.
		/// </summary>
		public static GameObject Find (string name) { return Player.objects.FirstOrDefault(o => o.name == name && o.live); }

		public Component GetComponent (Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public Component GetComponent (string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
		public T GetComponent<T> () where T : Component { return (T)GetComponent(typeof(T)); }
		public Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			// Unity runs Awake at once on an active object; here it waits while Player.Load is
			// building.
			if (!prefab && !Player.building) Player.Wake(this);
			return c;
		}
		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }

		public void SendMessage (string method) { Player.Send(new[] { this }, method, null, false, true); }
		public void SendMessage (string method, object value) { Player.Send(new[] { this }, method, value, true, true); }
		public void BroadcastMessage (string method) { Player.Send(Tree(), method, null, false, true); }
		public void BroadcastMessage (string method, object value) { Player.Send(Tree(), method, value, true, true); }

		public void SetActiveRecursively (bool state)
		{
			foreach (GameObject go in Tree()) go.activeSelf = state;
			if (state && !prefab) Player.Wake(this);
		}

		internal IEnumerable<GameObject> Tree ()
		{
			yield return this;
			foreach (Transform t in transform.children.ToList()) foreach (GameObject go in t.gameObject.Tree()) yield return go;
		}

		internal void Remove ()
		{
			foreach (GameObject go in Tree().ToList()) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
				Player.objects.Remove(go);
			}
		}

		internal GameObject Copy (Dictionary<object, object> map)
		{
			GameObject go = new GameObject(name);
			go.activeSelf = activeSelf;
			map[this] = go;
			map[transform] = go.transform;
			go.transform.localPosition = transform.localPosition;
			go.transform.localScale = transform.localScale;
			go.transform.eulerAngles = transform.eulerAngles;
			// Components are copied field by field. Only Object arrays get their own array, in
			// Remap; other arrays and lists stay shared with the original, and private fields are
			// copied too. Unity gives a clone its own copies of the serialized values.
			foreach (Component c in components.Skip(1)) {
				Component copy = c.Copy();
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform t in transform.children) t.gameObject.Copy(map).transform.SetParent(go.transform);
			return go;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Component GetComponent (Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent (string type) { return gameObject.GetComponent(type); }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }
		public void SendMessage (string method) { gameObject.SendMessage(method); }
		public void SendMessage (string method, object value) { gameObject.SendMessage(method, value); }
		public void BroadcastMessage (string method) { gameObject.BroadcastMessage(method); }

		internal virtual Component Copy ()
		{
			Component c = (Component)MemberwiseClone();
			c.destroyed = false;
			return c;
		}

		// Fields that point into the copied object now point at their copies.
		internal void Remap (Dictionary<object, object> map)
		{
			for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(this);
					if (v != null && map.ContainsKey(v)) f.SetValue(this, map[v]);
					else if (v is Object[]) {
						Object[] a = (Object[])((Object[])v).Clone();
						for (int i = 0; i < a.Length; i++) if (a[i] != null && map.ContainsKey(a[i])) a[i] = (Object)map[a[i]];
						f.SetValue(this, a);
					}
				}
		}
	}

	public class Transform : Component
	{
		internal Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 eulerAngles;

		public Vector3 position {
			// Adds the parents' offsets only; unlike Unity, a parent's rotation and scale do not
			// move its children.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}
		public Quaternion rotation { get { return new Quaternion { eulerAngles = eulerAngles }; } set { eulerAngles = value.eulerAngles; } }
		public Transform parent {
			get { return _parent; }
			set { Vector3 p = position; SetParent(value); position = p; }
		}
		internal void SetParent (Transform p)
		{
			if (_parent != null) _parent.children.Remove(this);
			_parent = p;
			if (p != null) p.children.Add(this);
		}
		/// <summary>
		/// Searches direct children only; Unity's Find also accepts a path.
		/// </summary>
		public Transform Find (string name) { return children.FirstOrDefault(t => t.gameObject.name == name); }
		public void Rotate (Vector3 angles) { eulerAngles = eulerAngles + angles; }
		public void Rotate (float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal override Component Copy ()
		{
			MonoBehaviour b = (MonoBehaviour)base.Copy();
			b.awoken = b.started = false;
			return b;
		}

		public Coroutine StartCoroutine (IEnumerator routine) { return StartCoroutine_Auto(routine); }
		public Coroutine StartCoroutine_Auto (IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Player.coroutines.Add(c);
			c.Step();
			return c;
		}
		public void StopAllCoroutines () { foreach (Coroutine c in Player.coroutines) if (c.owner == this) c.done = true; }
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction { }

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int frame;
		internal double resume;
		internal Coroutine waitFor;

		internal bool Due { get { return !done && Player.frame > frame && Player.now >= resume - 1e-6 && (waitFor == null || waitFor.done); } }

		internal void Step ()
		{
			if (owner.destroyed) done = true;
			if (done) return;
			try {
				if (!routine.MoveNext()) { done = true; return; }
			}
			catch (Exception e) {
				done = true;
				Player.Exception(e);
				return;
			}
			frame = Player.frame;
			object y = routine.Current;
			resume = Player.now + (y is WaitForSeconds ? ((WaitForSeconds)y).seconds : 0);
			waitFor = y as Coroutine;
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3 (float x, float y) : this(x, y, 0) { }
		public static Vector3 zero { get { return new Vector3(); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public override string ToString () { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
	}

	// Holds its Euler angles: nothing here composes rotations.
	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color (float r, float g, float b) : this(r, g, b, 1) { }
	}

	public enum KeyCode { None, Escape, Menu }

	public enum iPhoneGeneration { Unknown, iPhone4, iPad1Gen, iPad2Gen }

	public static class iPhoneSettings
	{
		public static iPhoneGeneration generation;
	}

	public class ExecuteInEditModeAttribute : Attribute { }

	public class Camera : Behaviour
	{
		public float orthographicSize = 1;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		/// <summary>
		/// Returns the first live object with a Camera, whereas Unity picks the camera tagged
		/// MainCamera.
		/// </summary>
		public static Camera main { get { return Player.objects.Where(o => o.live).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c); } }

		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect, c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width, ((p.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, p.z - c.z);
		}
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static void OpenURL (string url) { Console.WriteLine("OpenURL: " + url); }
		public static void ExternalEval (string script) { Console.WriteLine("ExternalEval: " + script); }
		public static void Quit () { Player.quit = true; }
		public static void LoadLevelAdditive (string name)
		{
			if (Player.levels.ContainsKey(name)) Player.loads.Add(name);
			else Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
		}
	}

	public static class Input
	{
		internal static bool touch;
		internal static string key;
		internal static bool down;
		public static Vector3 mousePosition;
		public static int touchCount { get { return touch ? 1 : 0; } }
		public static bool GetMouseButton (int button) { return touch && button == 0; }
		/// <summary>
		/// True for the whole touch, not only its first frame as in Unity; here a touch lasts one
		/// frame.
		/// </summary>
		public static bool GetMouseButtonDown (int button) { return GetMouseButton(button); }
		public static bool GetKeyDown (string name) { return down && key == name; }
		public static bool GetKeyDown (KeyCode code) { return down && GetKey(code); }
		public static bool GetKey (KeyCode code) { return key == code.ToString().ToLower(); }
	}

	public static class Time
	{
		/// <summary>
		/// A fixed 0.02 seconds every frame, whereas Unity measures the real frame time.
		/// </summary>
		public static float deltaTime { get { return Player.step; } }
		public static float time { get { return (float)Player.now; } }
	}

	public static class Random
	{
		/// <summary>
		/// Seeded with 0, so every run gives the same numbers; Unity seeds differently on each run.
		/// </summary>
		static System.Random random = new System.Random(0);
		public static int seed { set { random = new System.Random(value); } }
		public static int Range (int min, int max) { return random.Next(min, max); }
		public static float Range (float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> values = new Dictionary<string, int>();
		public static int GetInt (string key) { return GetInt(key, 0); }
		public static int GetInt (string key, int defaultValue) { int v; return values.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt (string key, int value)
		{
			values[key] = value;
			if (Player.prefsFile != null) System.IO.File.WriteAllLines(Player.prefsFile, values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Resources
	{
		/// <summary>
		/// Loads only NAME.txt files, as TextAsset, and returns null for anything else; Unity loads
		/// any asset type.
		/// </summary>
		public static Object Load (string path)
		{
			string file = System.IO.Path.Combine(Player.resourcesFolder ?? "", path + ".txt");
			return System.IO.File.Exists(file) ? new TextAsset { name = path, text = System.IO.File.ReadAllText(file) } : null;
		}
		public static AsyncOperation UnloadUnusedAssets () { return new AsyncOperation(); }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine(message); }
		public static void LogError (object message)
		{
			Player.errors++;
			Console.WriteLine("Error: " + message);
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public int renderQueue;
		internal Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public void SetColor (string property, Color color) { colors[property] = color; }
		public Color GetColor (string property) { Color c; colors.TryGetValue(property, out c); return c; }
		internal Material Copy ()
		{
			Material m = (Material)MemberwiseClone();
			m.colors = new Dictionary<string, Color>(colors);
			return m;
		}
	}

	public class Renderer : Component
	{
		public Material[] materials = { new Material() };
		public Material material { get { return materials[0]; } set { materials[0] = value; } }
		internal override Component Copy ()
		{
			Renderer r = (Renderer)base.Copy();
			r.materials = materials.Select(m => m.Copy()).ToArray();
			return r;
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying;
		public void PlayOneShot (AudioClip clip) { Console.WriteLine("Sound: " + (clip ? clip.name : "none")); }
		/// <summary>
		/// isPlaying stays true until Stop; in Unity it turns false when the clip ends.
		/// </summary>
		public void Play ()
		{
			isPlaying = true;
			Console.WriteLine("Music: " + (clip ? clip.name : "none"));
		}
		public void Stop () { isPlaying = false; }
	}

	public class Animation : Behaviour
	{
		public void Play (string clip) { Console.WriteLine("Animation: " + clip); }
	}
}
