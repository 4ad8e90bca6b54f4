// Stand-in for Unity 4's engine, written from what Cognate's scripts call: objects, game objects, components, transforms.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>As in Unity, a destroyed object compares equal to null.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static Object Instantiate(Object original) { return Engine.Instantiate((GameObject)original); }
		public static void Destroy(Object obj) { Engine.Destroy(obj); }
		public static Object FindObjectOfType(Type type) { return Engine.FindObjectOfType(type); }
		public static T FindObjectOfType<T>() where T : Object { return (T)Engine.FindObjectOfType(typeof(T)); }
		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool prefab;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent(typeof(Transform), false);
			Engine.Register(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value)
				Engine.AwakeTree(this);
		}

		/// <summary>For the host: a TextMesh or ParticleSystem brings its renderer, and a behaviour added to an active
		/// object of a built scene wakes at once, as in Unity.</summary>
		public T AddComponent<T>() where T : Component
		{
			T c = (T)AddComponent(typeof(T), true);
			Engine.AwakeTree(this);
			return c;
		}

		internal Component AddComponent(Type type, bool withRenderer)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (withRenderer && c is TextMesh)
				AddComponent(typeof(MeshRenderer), false);
			if (withRenderer && c is ParticleSystem)
				AddComponent(typeof(ParticleSystemRenderer), false);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T && !c.destroyed)
					return (T)(object)c;
			return default(T);
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found)
		{
			if (!activeInHierarchy)
				return;
			foreach (Component c in components)
				if (c is T && !c.destroyed)
					found.Add((T)(object)c);
			foreach (Transform child in transform.children)
				child.gameObject.Collect(found);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Coroutine { }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Engine.StartCoroutine(this, routine);
			return new Coroutine();
		}
	}

	/// <summary>Position, scale and a turn about z; a child's position follows its parent's position and scale.</summary>
	public sealed class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public float angle;
		public Vector3 eulerAngles { get { return new Vector3(0, 0, angle); } set { angle = value.z % 360; } }

		public Vector3 position
		{
			get
			{
				if (parentTransform == null)
					return localPosition;
				Vector3 p = parentTransform.position, s = parentTransform.lossyScale;
				return new Vector3(p.x + localPosition.x * s.x, p.y + localPosition.y * s.y, p.z + localPosition.z);
			}
			set
			{
				if (parentTransform == null)
				{
					localPosition = value;
					return;
				}
				Vector3 p = parentTransform.position, s = parentTransform.lossyScale;
				localPosition = new Vector3(s.x == 0 ? 0 : (value.x - p.x) / s.x, s.y == 0 ? 0 : (value.y - p.y) / s.y, value.z - p.z);
			}
		}

		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = parentTransform == null ? new Vector3(1, 1, 1) : parentTransform.lossyScale;
				return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
			}
		}

		/// <summary>Setting it keeps the world position, as Unity does.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				position = world;
			}
		}

		public Transform Find(string childName)
		{
			foreach (Transform child in children)
				if (child.name == childName && !child.destroyed)
					return child;
			return null;
		}

		public void Rotate(float x, float y, float z) { angle = (angle + z) % 360; }

		/// <summary>Turns the position about the point in the plane of the screen (the axis is taken as z).</summary>
		public void RotateAround(Vector3 point, Vector3 axis, float degrees)
		{
			float rad = degrees * Mathf.PI / 180 * (axis.z < 0 ? -1 : 1);
			Vector3 d = position - point;
			position = new Vector3(point.x + d.x * Mathf.Cos(rad) - d.y * Mathf.Sin(rad), point.y + d.x * Mathf.Sin(rad) + d.y * Mathf.Cos(rad), position.z);
			Rotate(0, 0, degrees);
		}
	}
}
