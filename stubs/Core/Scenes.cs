// Part of the plain Unity stand-in: UnityEngine.SceneManagement (scenes built by the builders the host registers) and AsyncOperation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Loads scenes by calling builder actions the host registers under a name, with the position
	/// in that list as the build index, instead of reading scene assets. Loads are queued and run
	/// together at the start of the next frame. The AsyncOperation offers only isDone, which is set
	/// once the build and the Awake, OnEnable and OnLevelWasLoaded messages have run, with no
	/// progress reported in between.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		internal void Finish() => isDone = true;
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	internal class SceneData
	{
		public string name;
		public int buildIndex;
		public bool loaded;
	}

	public struct Scene
	{
		internal SceneData data;
		internal Scene(SceneData data) { this.data = data; }
		public string name => data?.name;
		public int buildIndex => data == null ? -1 : data.buildIndex;
		public bool IsValid() => data != null && data.loaded;
		public static bool operator ==(Scene a, Scene b) => a.data == b.data;
		public static bool operator !=(Scene a, Scene b) => a.data != b.data;
		public override bool Equals(object o) => o is Scene s && s == this;
		public override int GetHashCode() => data == null ? 0 : data.GetHashCode();
	}

	public static class SceneManager
	{
		internal static List<(string name, Action build)> registered = new List<(string, Action)>();
		internal static List<SceneData> loaded = new List<SceneData>();
		internal static List<(int index, LoadSceneMode mode, AsyncOperation op)> pending = new List<(int, LoadSceneMode, AsyncOperation)>();
		internal static SceneData active, building;
		internal static readonly SceneData DontDestroy = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1, loaded = true };

		internal static void Reset()
		{
			registered.Clear(); loaded.Clear(); pending.Clear();
			active = building = null;
		}

		// the scene new objects go to: there is always one, as in Unity
		internal static SceneData Active
		{
			get
			{
				if (active == null) loaded.Add(active = new SceneData { name = "Untitled", buildIndex = -1, loaded = true });
				return active;
			}
		}

		public static int sceneCount => loaded.Count;
		public static Scene GetActiveScene() => new Scene(Active);
		public static Scene GetSceneAt(int index) => new Scene(loaded[index]);
		public static Scene GetSceneByName(string name) => new Scene(loaded.FirstOrDefault(s => s.name == name));
		public static void MoveGameObjectToScene(GameObject go, Scene scene)
		{
			if (go.transform.parent == null && scene.IsValid()) go.sceneData = scene.data;
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Queue(Index(sceneName), mode);
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => Queue(sceneBuildIndex, mode);
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Queue(Index(sceneName), mode);

		static int Index(string name)
		{
			int i = registered.FindIndex(r => r.name == name || r.name.EndsWith("/" + name));
			if (i < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
			return i;
		}

		static AsyncOperation Queue(int index, LoadSceneMode mode)
		{
			if (index < 0 || index >= registered.Count) return null;
			var op = new AsyncOperation();
			pending.Add((index, mode, op));
			return op;
		}

		static void Unload(SceneData s)
		{
			foreach (GameObject go in Runtime.objects.ToArray())
				if (go.transform.parent == null && go.sceneData == s && !go.destroyed) Runtime.DestroyNow(go);
			s.loaded = false;
			loaded.Remove(s);
			if (active == s) active = loaded.FirstOrDefault();
		}

		// runs the queued loads in call order, at the start of a frame
		internal static void RunPending()
		{
			while (pending.Count > 0)
			{
				var (index, mode, op) = pending[0];
				pending.RemoveAt(0);
				if (mode == LoadSceneMode.Single)
				{
					foreach (SceneData s in loaded.ToArray()) Unload(s);
					Time.timeSinceLevelLoad = 0;
				}
				var data = new SceneData { name = registered[index].name, buildIndex = index, loaded = true };
				loaded.Add(data);
				if (mode == LoadSceneMode.Single) active = data;
				building = data;
				Runtime.suppress++;
				try { registered[index].build(); }
				finally { Runtime.suppress--; building = null; }
				foreach (GameObject go in Runtime.objects.ToArray())
					foreach (Component c in go.components.ToArray()) Runtime.Sync(c);
				foreach (MonoBehaviour b in Runtime.Live()) Runtime.Send(b, "OnLevelWasLoaded", new object[] { index });
				op.Finish();
			}
		}
	}
}
