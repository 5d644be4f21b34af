// A plain stand-in for the Unity engine: objects, game objects, components and transforms as the game's scripts
// use them. Engine runs them in place of Unity's player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		string objectName;
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object compares equal to null and converts to false, as in Unity.
		public static bool operator ==(Object a, Object b) {
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static T Instantiate<T>(T original) where T : Object {
			// Casts the original to GameObject, so instantiating a component throws
			// InvalidCastException here. Unity instead clones the component's object and returns
			// the copied component.
			Transform t = ((GameObject)(Object)original).transform;
			return Instantiate(original, t.position, t.rotation);
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			GameObject clone = ((GameObject)(Object)original).Clone();
			clone.name += "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return (T)(Object)clone;
		}
		// Takes effect at the end of the frame, or after t seconds of game time.
		public static void Destroy(Object o) { Destroy(o, 0f); }
		public static void Destroy(Object o, float t) { Engine.destroys.Add((o, t)); }
		/// <summary>
		/// A destroyed component only gets the flag and stays in its object's list, so GetComponent
		/// still returns it, comparing equal to null; Unity removes it.
		/// </summary>
		internal virtual void Kill() { destroyed = true; }

		public static Object FindObjectOfType(Type type) {
			return Engine.Live().FirstOrDefault(type.IsInstanceOfType);
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object {
			return Engine.Live().OfType<T>().ToArray();
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		internal bool activeSelf = true;
		internal List<Component> components = new List<Component>();
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name, params Type[] types) {
			this.name = name;
			Engine.objects.Add(this);
			Attach(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
			foreach (Type t in types.Where(t => t != typeof(RectTransform))) Attach((Component)Activator.CreateInstance(t));
		}

		void Attach(Component c) {
			c.gameObject = this;
			if (c is Transform t) transform = t;
			components.Add(c);
		}

		internal GameObject Clone() {
			GameObject clone = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			clone.components.Clear();
			foreach (Component c in components) {
				Component copy = c.Copy();
				if (copy is Transform t) { t.children = new List<Transform>(); t.parentTransform = null; }
				clone.Attach(copy);
			}
			foreach (Transform child in transform) {
				Transform copy = child.gameObject.Clone().transform;
				copy.parentTransform = clone.transform;
				clone.transform.children.Add(copy);
			}
			return clone;
		}

		internal override void Kill() {
			if (destroyed) return;
			base.Kill();
			foreach (Component c in components) c.Kill();
			foreach (Transform child in transform) child.gameObject.Kill();
			transform.parent?.children.Remove(transform);
			Engine.objects.Remove(this);
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Only sets the flag; unlike Unity, no OnEnable or OnDisable is called.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T AddComponent<T>() where T : Component, new() { T c = new T(); Attach(c); return c; }
		// The object itself and all its descendants.
		public T[] GetComponentsInChildren<T>() {
			// Inactive descendants are included, unlike Unity's overload without arguments, which
			// skips them.
			return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		public static GameObject Find(string name) {
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			// An undefined tag gives an empty array here, unlike Unity, which throws; the tag
			// field also accepts any string.
			return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		internal virtual Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	// Start, FixedUpdate, Update and OnCollisionEnter are private methods of the scripts: Engine calls them by name.
	public class MonoBehaviour : Behaviour {
		internal bool started;
		internal bool Runs { get { return started && enabled && !destroyed && gameObject.activeInHierarchy; } }
		internal override Component Copy() { MonoBehaviour copy = (MonoBehaviour)base.Copy(); copy.started = false; return copy; }
	}

	public class Transform : Component, IEnumerable {
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		// Setting the parent keeps the world position, rotation and scale.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
				localScale = value == null ? s : Vector3.Divide(s, value.lossyScale);
			}
		}
		internal Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition); }
			set { localPosition = parent == null ? value : Vector3.Divide(Quaternion.Inverse(parent.rotation) * (value - parent.position), parent.lossyScale); }
		}
		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}
		public Vector3 up { get { return rotation * Vector3.up; } }
		public int childCount { get { return children.Count; } }
		// About the local axes.
		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class RectTransform : Transform {
		Vector3 eulerAngles;
		public Vector2 sizeDelta;
		// Read back between 0 and 360, as Unity gives it.
		public Vector3 localEulerAngles {
			get { return eulerAngles; }
			set {
				eulerAngles = new Vector3((value.x % 360 + 360) % 360, (value.y % 360 + 360) % 360, (value.z % 360 + 360) % 360);
				localRotation = Quaternion.Euler(eulerAngles);
			}
		}
		// The canvas is not laid out: the anchored position is the position.
		public Vector3 anchoredPosition3D { get { return position; } set { position = value; } }
	}
}
