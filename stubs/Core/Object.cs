// Part of the plain Unity stand-in: UnityEngine's Object, GameObject, Component, Behaviour, MonoBehaviour (objects, hierarchy, Instantiate, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		string objName = "";
		internal bool destroyed;

		public string name
		{
			get => this is Component c ? c.gameObject.objName : objName;
			set { if (this is Component c) c.gameObject.objName = value; else objName = value; }
		}
		/// <summary>
		/// RuntimeHelpers.GetHashCode does not promise distinct values, so two live objects can
		/// share an id here, whereas Unity's instance ids are unique.
		/// </summary>
		public int GetInstanceID() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			if ((object)a == null) return (object)b == null || b.destroyed;
			if ((object)b == null) return a.destroyed;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object x ? this == x : o == null && destroyed;
		public override int GetHashCode() => GetInstanceID();

		public static void Destroy(Object obj) => Destroy(obj, 0);
		public static void Destroy(Object obj, float t)
		{
			if (obj) Runtime.destroyQueue.Add((obj, Time.time + t));
		}
		public static void DestroyImmediate(Object obj) { if (obj) Runtime.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			if (go == null) return;
			if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects"); return; }
			go.sceneData = SceneManager.DontDestroy;
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Runtime.Clone(original, null, false, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Runtime.Clone(original, null, false, (position, rotation));
		public static Object Instantiate(Object original) => Runtime.Clone(original, null, false, null);

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Runtime.objects.ToArray())
				if (go.activeInHierarchy)
				{
					if (type.IsInstanceOfType(go)) found.Add(go);
					foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
				}
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeFlag = true, isAsset;
		internal SceneData sceneData;
		/// <summary>
		/// Any string is accepted as a tag in this stub, whereas Unity throws when a tag not
		/// defined in the project is assigned.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			isAsset = Runtime.buildingAsset > 0;
			Transform t = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			t.gameObject = this;
			this.components.Add(t);
			if (!isAsset)
			{
				sceneData = SceneManager.building ?? SceneManager.Active;
				Runtime.objects.Add(this);
			}
			foreach (Type c in components) if (c != typeof(RectTransform) && c != typeof(Transform)) AddComponent(c);
		}

		public Transform transform => (Transform)components[0];
		public bool activeSelf => activeFlag;
		public bool activeInHierarchy => activeFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			activeFlag = value;
			Runtime.SyncTree(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			if (type == typeof(RectTransform) && !(transform is RectTransform)) return transform.ToRect();
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Runtime.Sync(c);
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
		public Component[] GetComponents(Type type) => components.Where(type.IsInstanceOfType).ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			var list = new List<Component>();
			Collect(transform, type, includeInactive, list);
			return list.ToArray();
		}
		static void Collect(Transform t, Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			list.AddRange(t.gameObject.GetComponents(type));
			foreach (Transform child in t.children) Collect(child, type, includeInactive, list);
		}
		public T GetComponentInParent<T>(bool includeInactive = false) => (T)(object)GetComponentInParent(typeof(T), includeInactive);
		public Component GetComponentInParent(Type type, bool includeInactive = false)
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (includeInactive || t.gameObject.activeInHierarchy)
				{
					Component c = t.gameObject.GetComponent(type);
					if (c != null) return c;
				}
			return null;
		}

		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				string[] parts = name.TrimStart('/').Split('/', 2);
				foreach (GameObject go in Runtime.objects)
					if (go.transform.parent == null && go.name == parts[0] && go.activeInHierarchy)
					{
						Transform t = go.transform.Find(parts[1]);
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			return Runtime.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get => go; internal set => go = value; }
		public Transform transform => go.transform;
		public string tag { get => go.tag; set => go.tag = value; }
		/// <summary>
		/// A tag that is not defined simply compares false here, whereas Unity reports an error for
		/// it.
		/// </summary>
		public bool CompareTag(string t) => go.tag == t;
		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		[SerializeField] internal bool enabledFlag = true;
		public bool enabled
		{
			get => enabledFlag;
			set { if (enabledFlag == value) return; enabledFlag = value; Runtime.Sync(this); }
		}
		public bool isActiveAndEnabled => enabledFlag && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, onEnabled, started;

		public Coroutine StartCoroutine(IEnumerator routine) => Runtime.StartCoroutine(this, routine);
		public void StopAllCoroutines() => Runtime.StopCoroutines(this, c => true);

		public void Invoke(string methodName, float time) => Runtime.invokes.Add(new Runtime.Invocation { owner = this, method = methodName, at = Time.time + time });
	}
}
