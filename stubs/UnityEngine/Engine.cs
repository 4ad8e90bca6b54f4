// Stand-in for Unity 4's engine, written from what Cognate's scripts call: the scene, the frame loop, messages,
// Invoke and coroutines, Instantiate and Destroy. The host (examples/Player, the tests) registers scenes and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Invocation { public MonoBehaviour target; public string method; public float time; }

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<Invocation> invocations = new List<Invocation>();
		static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		static string pendingScene;
		static bool building;

		/// <summary>The length of a frame, in seconds.</summary>
		public static float FrameTime = 1f / 30f;
		public static string SceneName { get; private set; }
		public static event Action<string> SceneLoaded;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Takes an object and its children out of the scene: a prefab, which gets no calls.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			go.prefab = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children)
				MakePrefab(child.gameObject);
			return go;
		}

		/// <summary>Builds the scene at once: the host's start.</summary>
		public static void LoadScene(string name)
		{
			if (!scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' is not registered");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				DestroyNow(go);
			toDestroy.Clear();
			invocations.Clear();
			coroutines.Clear();
			pendingScene = null;
			SceneName = name;
			building = true;
			try { scenes[name](); }
			finally { building = false; }
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					AwakeSelf(go);
			if (SceneLoaded != null)
				SceneLoaded(name);
		}

		internal static void RequestScene(string name)
		{
			if (!scenes.ContainsKey(name))
				Debug.LogError("Level '" + name + "' (or scene) couldn't be loaded because it is not registered");
			else
				pendingScene = name;
		}

		/// <summary>Runs one frame: the frame's input, Start for the behaviours not yet started, mouse messages, Update, due Invokes, coroutines, OnGUI, then
		/// the frame's Destroys and scene change.</summary>
		public static void Step()
		{
			Time.deltaTime = FrameTime;
			Time.time += FrameTime;
			Input.BeginFrame();
			GameObject[] frame = objects.ToArray();
			foreach (MonoBehaviour mb in Behaviours(frame))
				if (!mb.started)
				{
					mb.started = true;
					Send(mb, "Start");
				}
			Input.SendMouseMessages();
			foreach (MonoBehaviour mb in Behaviours(frame))
				if (mb.started)
					Send(mb, "Update");
			foreach (Invocation inv in invocations.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToArray())
			{
				if (invocations.Remove(inv) && !inv.target.destroyed)
					Send(inv.target, inv.method);
			}
			foreach (var co in coroutines.ToArray())
				if (co.Key.destroyed || !Step(co.Value))
					coroutines.Remove(co);
			foreach (MonoBehaviour mb in Behaviours(objects.ToArray()))
				Send(mb, "OnGUI");
			foreach (Object o in toDestroy.ToArray())
				DestroyNow(o);
			toDestroy.Clear();
			if (pendingScene != null)
				LoadScene(pendingScene);
		}

		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

		static IEnumerable<MonoBehaviour> Behaviours(GameObject[] list)
		{
			foreach (GameObject go in list)
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour && Runs((MonoBehaviour)c))
						yield return (MonoBehaviour)c;
		}

		static bool Step(IEnumerator routine)
		{
			try { return routine.MoveNext(); }
			catch (Exception e) { Debug.LogError(e); return false; }
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void AwakeTree(GameObject go)
		{
			if (building || go.prefab || !go.activeInHierarchy)
				return;
			AwakeSelf(go);
			foreach (Transform child in go.transform.children.ToArray())
				AwakeTree(child.gameObject);
		}

		static void AwakeSelf(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.awoken)
				{
					mb.awoken = true;
					Send(mb, "Awake");
				}
			}
		}

		/// <summary>Calls a method by name, private or on a base class too, as Unity's messages do.</summary>
		internal static void Send(Component target, string methodName, params object[] args)
		{
			MethodInfo m = Method(target.GetType(), methodName);
			if (m == null)
				return;
			try { m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
		}

		/// <summary>SendMessage to every behaviour of an active object.</summary>
		public static void SendMessage(GameObject go, string methodName)
		{
			if (go == null || !go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					Send(c, methodName);
		}

		static MethodInfo Method(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0);
			methods[key] = found;
			return found;
		}

		internal static void Invoke(MonoBehaviour target, string method, float time)
		{
			if (Method(target.GetType(), method) == null)
				Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called.");
			else
				invocations.Add(new Invocation { target = target, method = method, time = Time.time + time });
		}

		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			invocations.RemoveAll(i => i.target == target && i.method == method);
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (Step(routine))
				coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(owner, routine));
		}

		internal static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c) && !c.destroyed)
							return c;
			return null;
		}

		public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(o => !o.destroyed); } }

		internal static void Destroy(Object obj)
		{
			if (!ReferenceEquals(obj, null) && !toDestroy.Contains(obj))
				toDestroy.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			obj.destroyed = true;
			GameObject go = obj as GameObject;
			if (ReferenceEquals(go, null))
			{
				if (obj is Component)
					((Component)obj).gameObject.components.Remove((Component)obj);
				return;
			}
			objects.Remove(go);
			foreach (Component c in go.components)
				c.destroyed = true;
			foreach (Transform child in go.transform.children.ToArray())
				DestroyNow(child.gameObject);
			if (go.transform.parent != null)
				go.transform.parent.children.Remove(go.transform);
		}

		/// <summary>Copies an object with its children and components: fresh components, public fields copied, references
		/// into the copy pointed at their copies. The copy is named NAME(Clone) and woken at once.</summary>
		internal static GameObject Instantiate(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Copy(original, map);
			copy.name = original.name + "(Clone)";
			copy.transform.localPosition = original.transform.position;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (!(pair.Key is Component) || pair.Key is Transform)
					continue;
				foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
					if (!f.IsInitOnly)
						f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
			}
			AwakeTree(copy);
			return copy;
		}

		static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name);
			map[original] = copy;
			copy.activeSelf = original.activeSelf;
			Transform t = copy.transform, from = original.transform;
			map[from] = t;
			t.localPosition = from.localPosition;
			t.localScale = from.localScale;
			t.angle = from.angle;
			foreach (Component c in original.components)
				if (!(c is Transform) && !c.destroyed)
					map[c] = copy.AddComponent(c.GetType(), false);
			foreach (Transform child in from.children)
			{
				Transform childCopy = Copy(child.gameObject, map).transform;
				childCopy.parent = t;
				childCopy.localPosition = child.localPosition;
			}
			return copy;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object mapped;
			if (!ReferenceEquals(o, null) && map.TryGetValue(o, out mapped))
				return mapped;
			Array array = value as Array;
			if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			return value;
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	public enum RuntimePlatform
	{
		OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor,
		IPhonePlayer, Android, LinuxPlayer
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string loadedLevelName { get { return Engine.SceneName; } }
		public static void LoadLevel(string name) { Engine.RequestScene(name); }
		public static void OpenURL(string url) { Console.WriteLine("open: " + url); }
	}

	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 544; } }
	}
}
