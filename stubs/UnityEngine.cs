// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement, UnityEngine.Analytics).
// Not Unity: a plain engine with the members that the game's scripts call, so that they run on this
// machine. Objects and components follow Unity's lifecycle (Awake when first active, Start before the
// first Update, Update every frame), scenes are built by builders that the host registers, time is
// simulated (a fixed step a frame) and coroutines step with the frames. There is no renderer: the
// screen reads back blank, and devices and services (sound, vibration, URLs, analytics) print what
// they were asked to do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public class Object
	{
		internal string m_Name = string.Empty;
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		static bool dead(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

		// Unity's rule: a destroyed object compares equal to null and is false as a bool.
		public static bool operator ==(Object a, Object b)
		{
			bool da = dead(a), db = dead(b);
			if (da || db) return da && db;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !dead(o); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Gives the bare name in this stub, unlike Unity, which appends the type in parentheses.
		/// </summary>
		public override string ToString() { return name; }

		/// <summary>
		/// Takes effect at once in this stub: the object reads as null and leaves the scene
		/// straight away, unlike Unity, which destroys it after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj) { Engine.destroy(obj); }
		public static void DontDestroyOnLoad(Object target) { Engine.keep(target); }
		public static Object FindObjectOfType(Type type) { return Engine.findObjectOfType(type); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return Engine.instantiate(original, parent); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_InScene = true;
		internal bool m_Kept;
		internal long m_Order;
		readonly Transform m_Transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			m_Name = name;
			// Every new object gets a RectTransform in this stub, unlike Unity, which gives a
			// plain Transform to objects that are not UI.
			m_Transform = new RectTransform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Engine.register(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only records the flag and, on activation, runs Awake for components not yet awoken;
		/// OnEnable and OnDisable are never called here, unlike Unity, which calls them whenever
		/// the object turns active or inactive.
		/// </summary>
		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			if (value) Engine.awaken(this);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
			{
				if (c is T && !c.m_Destroyed) return (T)(object)c;
			}
			return default(T);
		}

		public Component[] GetComponents() { return m_Components.Where(c => !c.m_Destroyed).ToArray(); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			Engine.awaken(this);
			return c;
		}

		/// <summary>
		/// Compares the whole name only in this stub, unlike Unity, which also accepts a path
		/// through the hierarchy with '/' separators.
		/// </summary>
		public static GameObject Find(string name) { return Engine.find(name); }
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;
		/// <summary>
		/// Stores the flag only, unlike Unity, which calls OnEnable or OnDisable when it changes.
		/// </summary>
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitFor;
		internal float resumeAt;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.startCoroutine(this, routine); }

		public Coroutine StartCoroutine(string methodName)
		{
			for (Type t = GetType(); t != null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null) return StartCoroutine((IEnumerator)m.Invoke(this, null));
			}
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started");
			return null;
		}
	}

	public class Transform : Component
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		Vector3 m_LocalPosition;

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }

		/// <summary>World position: the local positions summed up the hierarchy (no rotation or scale).</summary>
		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
		}

		public Transform parent { get { return m_Parent; } set { SetParent(value); } }

		public void SetParent(Transform newParent) { SetParent(newParent, true); }

		/// <summary>
		/// worldPositionStays is ignored in this stub: the local position is kept either way, so
		/// the world position follows the new parent, unlike Unity, which adjusts the local
		/// position to keep the world position when it is true.
		/// </summary>
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			m_Parent = newParent;
			if (newParent != null) newParent.m_Children.Add(this);
		}
	}

	public class RectTransform : Transform
	{
		Vector2 m_SizeDelta = new Vector2(100f, 100f);
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
	}

	public class CanvasGroup : Behaviour
	{
		float m_Alpha = 1f;
		public float alpha { get { return m_Alpha; } set { m_Alpha = value; } }
	}

	public struct Vector2
	{
		public float x;
		public float y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override string ToString() { return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ")"; }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;
		public Vector3(float x, float y) { this.x = x; this.y = y; this.z = 0f; }
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public override string ToString() { return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ", " + z.ToString("0.##") + ")"; }
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public override string ToString() { return "RGBA(" + r.ToString("0.000") + ", " + g.ToString("0.000") + ", " + b.ToString("0.000") + ", " + a.ToString("0.000") + ")"; }
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		internal Rect m_Rect = new Rect(0f, 0f, 100f, 100f);
		public Rect rect { get { return m_Rect; } }
	}

	public class Font : Object { }

	public class AudioClip : Object { }

	/// <summary>A device: prints the clip that it plays.</summary>
	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip)
		{
			if (clip != null) Engine.print("[sound] " + clip.name);
		}
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture2D : Object
	{
		readonly Color[] m_Pixels;
		public int width { get; private set; }
		public int height { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
			m_Pixels = new Color[width * height];
		}

		/// <summary>Copies from the screen, which reads back blank (black): there is no renderer.</summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			for (int y = 0; y < (int)source.height && destY + y < height; y++)
			{
				for (int x = 0; x < (int)source.width && destX + x < width; x++)
				{
					m_Pixels[(destY + y) * width + destX + x] = Color.black;
				}
			}
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int row = 0; row < blockHeight; row++)
			{
				Array.Copy(m_Pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
			}
			return block;
		}

		public void SetPixels(Color[] colors) { Array.Copy(colors, m_Pixels, m_Pixels.Length); }

		public void Apply() { }

		internal Color getPixel(int x, int y) { return m_Pixels[y * width + x]; }
	}

	public static class ImageConversion
	{
		/// <summary>Encodes the texture as an RGBA PNG (rows stored top first; texture row 0 is the bottom).</summary>
		public static byte[] EncodeToPNG(Texture2D tex)
		{
			byte[] raw = new byte[tex.height * (tex.width * 4 + 1)];
			int i = 0;
			for (int y = tex.height - 1; y >= 0; y--)
			{
				raw[i++] = 0;
				for (int x = 0; x < tex.width; x++)
				{
					Color c = tex.getPixel(x, y);
					raw[i++] = toByte(c.r);
					raw[i++] = toByte(c.g);
					raw[i++] = toByte(c.b);
					raw[i++] = toByte(c.a);
				}
			}
			MemoryStream zlib = new MemoryStream();
			zlib.WriteByte(0x78);
			zlib.WriteByte(0x01);
			using (var deflate = new System.IO.Compression.DeflateStream(zlib, System.IO.Compression.CompressionLevel.Optimal, true))
			{
				deflate.Write(raw, 0, raw.Length);
			}
			uint a = 1, b = 0;
			foreach (byte v in raw) { a = (a + v) % 65521; b = (b + a) % 65521; }
			writeBigEndian(zlib, (b << 16) | a);

			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			MemoryStream header = new MemoryStream();
			writeBigEndian(header, (uint)tex.width);
			writeBigEndian(header, (uint)tex.height);
			header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
			writeChunk(png, "IHDR", header.ToArray());
			writeChunk(png, "IDAT", zlib.ToArray());
			writeChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte toByte(float f) { return (byte)Math.Max(0, Math.Min(255, (int)Math.Round(f * 255f))); }

		static void writeBigEndian(Stream s, uint v)
		{
			s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v);
		}

		static void writeChunk(Stream s, string type, byte[] data)
		{
			writeBigEndian(s, (uint)data.Length);
			byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			s.Write(body, 0, body.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte v in body)
			{
				crc ^= v;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			writeBigEndian(s, ~crc);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed portrait size in this stub, unlike Unity, which reports the real screen.
		/// </summary>
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		static string s_PersistentDataPath;

		/// <summary>
		/// Stored only: frames here always advance by Engine.FrameTime, unlike Unity, which paces
		/// its frames by this value.
		/// </summary>
		public static int targetFrameRate { get; set; } = -1;

		/// <summary>The folder that holds the Assets copied beside the build.</summary>
		public static string dataPath { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Assets"); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

		/// <summary>
		/// A writable folder: the environment variable PERSISTENT_DATA_PATH, else PersistentData beside
		/// the build; a test may set another.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				if (s_PersistentDataPath == null)
				{
					s_PersistentDataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
					if (string.IsNullOrEmpty(s_PersistentDataPath))
					{
						s_PersistentDataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PersistentData");
					}
				}
				Directory.CreateDirectory(s_PersistentDataPath);
				return s_PersistentDataPath;
			}
			set { s_PersistentDataPath = value; }
		}

		/// <summary>
		/// Always reachable in this stub, unlike Unity, which reports the device's actual network
		/// state.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		public static void OpenURL(string url) { Engine.print("[url] " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.print("[log] " + message); }
		public static void LogError(object message) { Engine.print("[error] " + message); }
	}

	/// <summary>Seeded with a fixed value, so that runs are repeatable.</summary>
	public static class Random
	{
		static readonly System.Random s_Random = new System.Random(0);
		public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Always true in this stub, unlike Unity, where it depends on the device.
		/// </summary>
		public static bool supportsVibration { get { return true; } }
	}

	/// <summary>A device: prints that it vibrates.</summary>
	public static class Handheld
	{
		public static void Vibrate() { Engine.print("[vibrate]"); }
	}

	public static class Resources
	{
		/// <summary>A placeholder asset named after a file under the build's Assets/Resources, else null.</summary>
		public static T Load<T>(string path) where T : Object
		{
			string full = Path.Combine(Path.Combine(Application.dataPath, "Resources"), path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault();
			if (file == null) return null;
			T asset = Engine.Asset<T>(Path.GetFileName(path));
			Sprite sprite = asset as Sprite;
			byte[] head = File.ReadAllBytes(file);
			if (sprite != null && head.Length >= 24 && head[1] == 'P' && head[2] == 'N' && head[3] == 'G')
			{
				sprite.m_Rect = new Rect(0f, 0f, (head[16] << 24) | (head[17] << 16) | (head[18] << 8) | head[19], (head[20] << 24) | (head[21] << 16) | (head[22] << 8) | head[23]);
			}
			return asset;
		}

		/// <summary>
		/// Finished at once in this stub, unlike Unity, where the unload runs asynchronously.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_Progress = 1f, m_Done = true }; }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal string m_Scene;
		internal float m_Progress;
		internal bool m_Done;
		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Progress; } }
		public bool allowSceneActivation { get; set; } = true;
	}

	/// <summary>
	/// The host's side of the stand-in: the calls that Unity's own player makes. It registers the
	/// scene builders, runs frames on simulated time and lists the live objects.
	/// </summary>
	public static class Engine
	{
		/// <summary>Simulated seconds a frame.</summary>
		public const float FrameTime = 1f / 60f;

		static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		static long s_NextOrder;
		static bool s_Loading;
		static string s_PendingLoad;
		static AsyncOperation s_PendingAsync;

		/// <summary>Simulated seconds since the start.</summary>
		public static float time { get; private set; }
		public static string sceneName { get; private set; }

		/// <summary>Where the stand-ins print what they did.</summary>
		public static TextWriter output = Console.Out;

		internal static event Action<float> tick;
		internal static Func<bool> tweensPending = () => false;

		internal static void print(string line) { output.WriteLine(line); }

		public static void RegisterScene(string name, Action build) { s_Builders[name] = build; }

		/// <summary>The live objects of the loaded scene and those kept across loads, in creation order.</summary>
		public static List<GameObject> Objects { get { return s_Objects.Where(o => !o.m_Destroyed).ToList(); } }

		/// <summary>A placeholder asset (sprite, clip, font) of that name.</summary>
		public static T Asset<T>(string name) where T : Object
		{
			T asset = (T)Activator.CreateInstance(typeof(T), true);
			asset.m_Name = name;
			return asset;
		}

		/// <summary>Takes an object and its children out of the scene: a prefab, used only to clone.</summary>
		public static void MakePrefab(GameObject root)
		{
			foreach (GameObject go in tree(root))
			{
				go.m_InScene = false;
				s_Objects.Remove(go);
			}
		}

		/// <summary>True when no scene load, tween, delayed call or Start is waiting.</summary>
		public static bool Idle
		{
			get
			{
				return s_PendingLoad == null && s_PendingAsync == null && !tweensPending()
					&& !behaviours().Any(b => b.m_Awoken && !b.m_Started && b.enabled && b.gameObject.activeInHierarchy);
			}
		}

		public static void RunFrame()
		{
			time += FrameTime;
			if (s_PendingLoad != null)
			{
				string scene = s_PendingLoad;
				s_PendingLoad = null;
				load(scene);
			}
			else if (s_PendingAsync != null && s_PendingAsync.allowSceneActivation && s_PendingAsync.m_Progress >= 0.9f)
			{
				AsyncOperation op = s_PendingAsync;
				s_PendingAsync = null;
				load(op.m_Scene);
				op.m_Progress = 1f;
				op.m_Done = true;
			}

			foreach (MonoBehaviour b in behaviours())
			{
				if (b.m_Awoken && !b.m_Started && !b.m_Destroyed && b.enabled && b.gameObject.activeInHierarchy)
				{
					b.m_Started = true;
					call(b, "Start");
				}
			}
			foreach (MonoBehaviour b in behaviours())
			{
				if (b.m_Started && !b.m_Destroyed && b.enabled && b.gameObject.activeInHierarchy) call(b, "Update");
			}

			stepCoroutines(false);
			if (tick != null) tick(FrameTime);
			stepCoroutines(true);

			if (s_PendingAsync != null && s_PendingAsync.m_Progress < 0.9f)
			{
				s_PendingAsync.m_Progress = Math.Min(0.9f, s_PendingAsync.m_Progress + 0.3f);
			}
		}

		internal static void requestLoad(string scene)
		{
			if (!s_Builders.ContainsKey(scene)) throw new ArgumentException("Scene '" + scene + "' is not registered");
			s_PendingLoad = scene;
		}

		internal static AsyncOperation requestLoadAsync(string scene)
		{
			if (!s_Builders.ContainsKey(scene)) throw new ArgumentException("Scene '" + scene + "' is not registered");
			s_PendingAsync = new AsyncOperation { m_Scene = scene };
			return s_PendingAsync;
		}

		static void load(string scene)
		{
			foreach (GameObject go in s_Objects.ToList())
			{
				if (go.transform.m_Parent == null && !go.m_Kept) destroy(go);
			}
			sceneName = scene;
			long first = s_NextOrder;
			s_Loading = true;
			try { s_Builders[scene](); }
			finally { s_Loading = false; }
			foreach (GameObject go in s_Objects.Where(o => o.m_Order >= first).ToList()) awakenOne(go);
		}

		internal static void register(GameObject go)
		{
			go.m_Order = s_NextOrder++;
			s_Objects.Add(go);
		}

		static IEnumerable<GameObject> tree(GameObject root)
		{
			yield return root;
			foreach (Transform child in root.transform.m_Children.ToList())
			{
				foreach (GameObject go in tree(child.gameObject)) yield return go;
			}
		}

		static List<MonoBehaviour> behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in s_Objects)
			{
				foreach (Component c in go.m_Components)
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && !b.m_Destroyed) list.Add(b);
				}
			}
			return list;
		}

		/// <summary>Awake for every component below the object that is now active for the first time.</summary>
		internal static void awaken(GameObject root)
		{
			if (s_Loading || !root.m_InScene) return;
			foreach (GameObject go in tree(root).OrderBy(o => o.m_Order).ToList()) awakenOne(go);
		}

		static void awakenOne(GameObject go)
		{
			if (go.m_Destroyed || !go.m_InScene || !go.activeInHierarchy) return;
			foreach (Component c in go.m_Components.ToList())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.m_Awoken && !b.m_Destroyed)
				{
					b.m_Awoken = true;
					call(b, "Awake");
				}
			}
		}

		static void call(MonoBehaviour b, string method)
		{
			Type type = b.GetType();
			string key = type.FullName + "." + method;
			MethodInfo m;
			if (!s_Methods.TryGetValue(key, out m))
			{
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				s_Methods[key] = m;
			}
			if (m == null) return;
			try { m.Invoke(b, null); }
			catch (TargetInvocationException e) { report(e.InnerException); }
		}

		/// <summary>Prints an exception that a script threw, as Unity's console would, and goes on.</summary>
		public static void report(Exception e)
		{
			string at = (e.StackTrace ?? string.Empty).Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0);
			print("[exception] " + e.GetType().Name + ": " + e.Message + (at == null ? string.Empty : " " + at));
		}

		internal static void keep(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go == null) return;
			while (go.transform.m_Parent != null) go = go.transform.m_Parent.gameObject;
			go.m_Kept = true;
		}

		internal static void destroy(Object obj)
		{
			if (!obj) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (GameObject o in tree(go).ToList())
				{
					o.m_Destroyed = true;
					foreach (Component c in o.m_Components) c.m_Destroyed = true;
					s_Objects.Remove(o);
				}
				go.transform.SetParent(null);
				return;
			}
			Component component = obj as Component;
			if (component != null)
			{
				if (component is Transform) throw new InvalidOperationException("Can't destroy Transform component");
				component.m_Destroyed = true;
				component.gameObject.m_Components.Remove(component);
				return;
			}
			obj.m_Destroyed = true;
		}

		internal static Object findObjectOfType(Type type)
		{
			foreach (GameObject go in s_Objects)
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components)
				{
					if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
				}
			}
			return null;
		}

		internal static GameObject find(string name)
		{
			return s_Objects.FirstOrDefault(o => !o.m_Destroyed && o.name == name && o.activeInHierarchy);
		}

		/// <summary>
		/// Clones the object's hierarchy; references inside it point at the clones, others stay.
		/// </summary>
		internal static T instantiate<T>(T original, Transform parent) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool loading = s_Loading;
			s_Loading = true;
			GameObject clone;
			try { clone = cloneTree(source, map); }
			finally { s_Loading = loading; }
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
			{
				if (pair.Key is Component && !(pair.Key is Transform)) copyFields(pair.Key, pair.Value, map);
			}
			clone.name = source.name + "(Clone)";
			clone.transform.SetParent(parent, false);
			awaken(clone);
			return (T)map[original];
		}

		static GameObject cloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(source.name);
			clone.m_ActiveSelf = source.m_ActiveSelf;
			map[source] = clone;
			map[source.transform] = clone.transform;
			clone.transform.localPosition = source.transform.localPosition;
			((RectTransform)clone.transform).sizeDelta = ((RectTransform)source.transform).sizeDelta;
			foreach (Component c in source.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_GameObject = clone;
				clone.m_Components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.m_Children)
			{
				cloneTree(child.gameObject, map).transform.SetParent(clone.transform, false);
			}
			return clone;
		}

		static void copyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour)) continue;
				// Copies every instance field, public or private, serialized or not, in this stub,
				// unlike Unity, which clones only serialized fields.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					f.SetValue(to, remap(f.GetValue(from), map));
				}
			}
		}

		static object remap(object value, Dictionary<Object, Object> map)
		{
			Object obj = value as Object;
			Object mapped;
			if (!ReferenceEquals(obj, null) && map.TryGetValue(obj, out mapped)) return mapped;
			Array array = value as Array;
			if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(remap(array.GetValue(i), map), i);
				return copy;
			}
			return value;
		}

		internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			s_Coroutines.Add(co);
			advance(co);
			return co;
		}

		static void advance(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext())
				{
					co.done = true;
					return;
				}
			}
			catch (Exception e)
			{
				co.done = true;
				report(e);
				return;
			}
			co.waitFor = co.routine.Current;
			WaitForSeconds wait = co.waitFor as WaitForSeconds;
			if (wait != null) co.resumeAt = time + wait.m_Seconds;
		}

		static void stepCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToList())
			{
				if (co.done || !co.owner || !co.owner.gameObject.activeInHierarchy)
				{
					co.done = true;
					s_Coroutines.Remove(co);
					continue;
				}
				// A yielded Coroutine falls through to the last branch and resumes on the next
				// frame in this stub, unlike Unity, which waits for that coroutine to finish.
				bool ready;
				if (co.waitFor is WaitForEndOfFrame) ready = endOfFrame;
				else if (endOfFrame) ready = false;
				else if (co.waitFor is WaitForSeconds) ready = time >= co.resumeAt - 0.0001f;
				else if (co.waitFor is AsyncOperation) ready = ((AsyncOperation)co.waitFor).isDone;
				else ready = true;
				if (ready) advance(co);
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Loads the scene at the start of the next frame, as Unity does.</summary>
		public static void LoadScene(string sceneName) { Engine.requestLoad(sceneName); }

		/// <summary>Progress stops at 0.9 while allowSceneActivation is false.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.requestLoadAsync(sceneName); }
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	/// <summary>A service of the engine's maker: prints the event and its parameters.</summary>
	public static class Analytics
	{
		/// <summary>
		/// Always returns Ok in this stub, unlike Unity, whose result can report a failure such as
		/// the service not being initialized.
		/// </summary>
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Engine.print("[analytics] " + customEventName + " {" + string.Join(", ", eventData.Select(p => p.Key + ": " + p.Value)) + "}");
			return AnalyticsResult.Ok;
		}
	}
}
