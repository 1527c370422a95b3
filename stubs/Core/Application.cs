// Part of the plain Unity stand-in: UnityEngine's Application, Debug, PlayerPrefs (kept in a file), Resources, TextAsset, Screen, Camera, LayerMask, Gizmos and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".floaties");
		/// <summary>
		/// Fixed to Android and writable here, unlike Unity, where platform is read-only and
		/// reports the running platform.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		/// <summary>
		/// Records the URL and logs it, rather than opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url) { Engine.OpenedURLs.Add(url); Debug.Log("OpenURL: " + url); }
		public static void Quit() => Engine.QuitRequested = true;
	}

	public static class Debug
	{
		/// <summary>
		/// Messages go to standard error, not to Unity's console and log.
		/// </summary>
		public static void Log(object message) => Console.Error.WriteLine(message);
		public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
		public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		// one line a key: type, key and value, the key and value escaped
		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string key = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
						values[key] = p[0] == "i" ? int.Parse(v) : p[0] == "f" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
					}
				return values;
			}
		}

		/// <summary>
		/// Setters change memory only, and the file is written just by Save, whereas Unity also
		/// saves PlayerPrefs when the application quits.
		/// </summary>
		public static void SetInt(string key, int value) => Values[key] = value;
		public static void SetString(string key, string value) => Values[key] = value;
		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void Save()
		{
			if (values == null) return;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, values.Select(kv =>
				(kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t" +
				Uri.EscapeDataString(kv.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString())));
		}
		internal static void Reset() => values = null;
	}

	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset(string text) { this.text = text; }
	}

	public static class Resources
	{
		static Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
		internal static void Reset() => cache.Clear();

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path) => Load(path, typeof(Object));
		// a registered prefab, a text file under Engine.ResourcesFolder, or a blank placeholder asset named after the path
		public static Object Load(string path, Type type)
		{
			if (cache.TryGetValue((path, type), out Object o) && o) return o;
			o = null;
			string dir = Path.Combine(Engine.ResourcesFolder ?? "", Path.GetDirectoryName(path));
			string file = Engine.ResourcesFolder == null || !Directory.Exists(dir) ? null : Directory.EnumerateFiles(dir, Path.GetFileName(path) + ".*")
				.FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
			// For asset types other than GameObject, TextAsset and components, a path with no
			// asset gives a new blank instance here, where Unity's Load gives null.
			if (type.IsAssignableFrom(typeof(GameObject)) && Engine.prefabs.TryGetValue(path, out Func<GameObject> build)) o = Engine.Asset(build);
			else if (type.IsAssignableFrom(typeof(TextAsset)) && file != null) o = new TextAsset(File.ReadAllText(file));
			else if (type != typeof(Object) && type != typeof(GameObject) && type != typeof(TextAsset) && !type.IsAbstract && !typeof(Component).IsAssignableFrom(type))
				o = (Object)Activator.CreateInstance(type, true);
			if (o == null) return null;
			if (!(o is GameObject)) o.name = Path.GetFileName(path);
			return cache[(path, type)] = o;
		}
	}

	public static class Screen
	{
		public static int width = 1080, height = 1920;
		internal static void Reset() { width = 1080; height = 1920; }
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		// names the project's layer settings would hold get the next free user layer (8 up) when first asked for
		public static int NameToLayer(string layerName)
		{
			// An undefined layer name gets a new layer from 8 up here, where Unity returns -1.
			int i = names.IndexOf(layerName);
			if (i >= 0) return i;
			while (names.Count < 8) names.Add("");
			names.Add(layerName);
			return names.Count - 1;
		}
	}

	public class Camera : Behaviour
	{

		public float fieldOfView = 60, orthographicSize = 5, nearClipPlane = 0.3f;
		public bool orthographic;
		public Rect rect = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture;
		// rendering is not rebuilt: a render leaves the target texture blank
		public void Render() { }

		public static Camera main => Runtime.objects.Where(go => go.tag == "MainCamera" && go.activeInHierarchy)
			.Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

		public float aspect => Screen.width * rect.width / (Screen.height * rect.height);
		float HalfHeight(float z) => orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

		// the camera looks along its forward (+z when unrotated)
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = HalfHeight(v.z), w = h * aspect;
			return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2 * w, (v.y - 0.5f) * 2 * h, v.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = HalfHeight(l.z), w = h * aspect;
			return new Vector3(l.x / (2 * w) + 0.5f, l.y / (2 * h) + 0.5f, l.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 s) =>
			new Vector3((s.x - rect.x * Screen.width) / (rect.width * Screen.width), (s.y - rect.y * Screen.height) / (rect.height * Screen.height), s.z);
		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 v = ScreenToViewportPoint(s);
			Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			Vector3 dir = orthographic ? transform.forward : near - transform.position;
			return new Ray(near, dir);
		}
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
