// Part of the plain Unity stand-in: the control surface the host and tests drive (not Unity API): scenes, prefabs, frames, reset, app events.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		public const float Step = 1f / 60f;
		public static string ResourcesFolder;
		public static bool QuitRequested;
		public static List<string> OpenedURLs = new List<string>();
		internal static Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();

		public static void RegisterScene(string name, Action build) => SceneManager.registered.Add((name, build));
		public static void RegisterPrefab(string path, Func<GameObject> build) => prefabs[path] = build;

		public static GameObject Asset(Func<GameObject> build)
		{
			Runtime.buildingAsset++;
			try { return build(); }
			finally { Runtime.buildingAsset--; }
		}

		public static void Frame() => Runtime.Frame();

		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour b in Runtime.Live()) Runtime.Send(b, "OnApplicationPause", new object[] { paused });
			if (paused) PlayerPrefs.Save();
		}

		public static void ApplicationQuit()
		{
			foreach (MonoBehaviour b in Runtime.objects.ToArray().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray())
				if (b.awoken && !b.destroyed) Runtime.Send(b, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		public static void Reset()
		{
			Runtime.Reset();
			SceneManager.Reset();
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			PlayerPrefs.Reset();
			Resources.Reset();
			Screen.Reset();
			Application.platform = RuntimePlatform.Android;
			prefabs.Clear();
			Event.current = null;
			QuitRequested = false;
			OpenedURLs.Clear();
			Advertisements.Advertisement.Reset();
			Purchasing.StoreController.Reset();
			Social.Reset();
			AndroidJavaObject.Reset();
			EventSystems.EventSystem.Reset();
			UniRate.Reset();
			UnbiasedTime.Reset();
			LocalNotification.Reset();
		}
	}
}
