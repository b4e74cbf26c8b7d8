// Stand-in for Unity: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform and RectTransform,
// with Unity's rules for activation, messages, cloning and destruction. The Engine class drives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Every constructed GameObject registers in Engine.objects, which Find and FindObjectOfType
	/// scan in order. Each GameObject keeps its Transform at components[0], so the RectTransform
	/// swap in AddComponent must refill that slot and the parent's children entry. SetActive,
	/// enabled and SetParent pass activation messages on to the Engine.
	/// </summary>
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal bool destroyPending;

		[NonSerialized] string objectName;

		public string name
		{
			get { Component c = this as Component; return c != null && c.owner != null ? c.owner.name : objectName; }
			// Setting the name on a Component stores it in a field the getter never reads while
			// the component has an owner, so the GameObject keeps its name; in Unity, setting a
			// component's name renames its GameObject.
			set { objectName = value; }
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null || x.destroyed;
			bool yNull = (object)y == null || y.destroyed;
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object other) { return other is Object ? this == (Object)other : (other == null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component).gameObject;
			// A non-root target marks its root here instead; Unity warns and keeps only root
			// objects alive across loads.
			go.transform.root.gameObject.keepOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.objects)
			{
				if (!go.activeInHierarchy) continue;
				if (go is T) return go as T;
				foreach (Component c in go.components)
					if (c is T) return c as T;
			}
			return null;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
		}
	}

	public class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool keepOnLoad;
		[NonSerialized] internal bool isPrefab;
		[NonSerialized] internal bool wasActive;
		bool active = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform());
			components[0].gameObject = this;
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf { get { return active; } }

		// a prefab is an asset: never in the scene, so never active there
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !active) return false;
				Transform parent = transform.parent;
				return parent == null ? !isPrefab : parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Engine.RefreshActive(this);
		}

		/// <summary>
		/// Matches the whole name only; Unity's GameObject.Find also takes a path with slashes.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects)
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			if (c is Transform)
			{
				// a RectTransform takes the place of the plain Transform, keeping the hierarchy
				Transform old = transform, t = (Transform)c;
				t.CopyPlacement(old);
				components[0] = t;
				foreach (Transform child in t.children) child.parentTransform = t;
				if (t.parentTransform != null) t.parentTransform.children[t.parentTransform.children.IndexOf(old)] = t;
				return c;
			}
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T) return (T)(object)c;
			return default(T);
		}

		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>(false);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (c is T) list.Add((T)(object)c);
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		// the object itself always counts; its children only while active unless includeInactive
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(this, list, includeInactive);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
		{
			foreach (Component c in go.components)
				if (c is T) list.Add((T)(object)c);
			foreach (Transform child in go.transform.children)
				if (includeInactive || child.gameObject.activeSelf) Collect(child.gameObject, list, includeInactive);
		}

		public override string ToString() { return name; }
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				MonoBehaviour mono = this as MonoBehaviour;
				if (mono != null && mono.awoken && gameObject.activeInHierarchy)
				{
					if (value) { Engine.Call(mono, "OnEnable"); Engine.QueueStart(mono); }
					else Engine.Call(mono, "OnDisable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitingFor;
		internal float resumeTime;
		internal int yieldFrame;
		internal bool done;
		internal bool stopped;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public abstract class PropertyAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : PropertyAttribute
	{
		/// <summary>
		/// The bounds are dropped here; Unity's RangeAttribute keeps them in its min and max
		/// fields.
		/// </summary>
		public RangeAttribute(float min, float max) { }
	}

	public class Transform : Component
	{
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		internal Vector3 localPos = Vector3.zero;
		internal Quaternion localRot = Quaternion.identity;
		internal Vector3 localScl = new Vector3(1, 1, 1);

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }

		internal Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		internal Vector3 lossyScale { get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); } }

		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : parentTransform.rotation.Inverse() * value; }
		}

		internal Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, local = rotation.Inverse() * (p - position);
			return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
		}

		internal void CopyPlacement(Transform other)
		{
			localPos = other.localPos; localRot = other.localRot; localScl = other.localScl;
			parentTransform = other.parentTransform; children = other.children;
		}

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 worldPos = position, worldScale = lossyScale;
			Quaternion worldRot = rotation;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = parent;
			if (parent != null) parent.children.Add(this);
			if (worldPositionStays)
			{
				position = worldPos;
				rotation = worldRot;
				Vector3 ps = parent == null ? new Vector3(1, 1, 1) : parent.lossyScale;
				localScl = new Vector3(ps.x == 0 ? 0 : worldScale.x / ps.x, ps.y == 0 ? 0 : worldScale.y / ps.y, ps.z == 0 ? 0 : worldScale.z / ps.z);
			}
			Engine.RefreshActive(gameObject);
		}

		/// <summary>
		/// Looks only at direct children by exact name; Unity's Transform.Find also follows a path
		/// such as "a/b".
		/// </summary>
		public Transform Find(string name)
		{
			foreach (Transform child in children)
				if (child.gameObject.name == name) return child;
			return null;
		}

		public Transform FindChild(string name) { return Find(name); }

		public Transform GetChild(int index) { return children[index]; }

		internal int childCount { get { return children.Count; } }

		public void Rotate(float xAngle, float yAngle, float zAngle) { localRot = localRot * Quaternion.Euler(xAngle, yAngle, zAngle); }

		public void Translate(Vector3 translation) { position = position + rotation * translation; }

		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		public void SetAsFirstSibling()
		{
			if (parentTransform == null) return;
			parentTransform.children.Remove(this);
			parentTransform.children.Insert(0, this);
		}
	}

	public class RectTransform : Transform
	{
		public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }

		Vector2 size = new Vector2(100, 100);

		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPos.x, localPos.y); }
			set { localPos = new Vector3(value.x, value.y, localPos.z); }
		}

		public Vector2 sizeDelta { get { return size; } set { size = value; } }

		/// <summary>
		/// Pivot and anchors stay fixed at the centre here, so sizeDelta is the whole size and rect
		/// is centred on the position; in Unity both depend on the pivot and anchors.
		/// </summary>
		public Rect rect { get { return new Rect(-size.x / 2, -size.y / 2, size.x, size.y); } }

		// places the rectangle at an inset from one edge of its parent, with the given size along that axis
		public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
		{
			RectTransform parentRect = parentTransform as RectTransform;
			Vector2 parentSize = parentRect == null ? new Vector2(Screen.width, Screen.height) : parentRect.size;
			Vector2 pos = anchoredPosition;
			if (edge == Edge.Left || edge == Edge.Right)
			{
				float center = -parentSize.x / 2 + inset + size / 2;
				pos.x = edge == Edge.Left ? center : -center;
				this.size.x = size;
			}
			else
			{
				float center = parentSize.y / 2 - inset - size / 2;
				pos.y = edge == Edge.Top ? center : -center;
				this.size.y = size;
			}
			anchoredPosition = pos;
		}
	}
}
