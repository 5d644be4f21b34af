// A plain stand-in for the Unity engine: the rendering, physics, particle, audio and UI components that the
// game's scripts use, holding their values; Engine's plain physics moves the rigidbodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Material : Object {
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Material(string name) { this.name = name; }
		public void SetColor(string property, Color color) { colors[property] = color; }
		public Color GetColor(string property) { return colors.TryGetValue(property, out Color c) ? c : new Color(1, 1, 1); }
		internal Material Copy() { return new Material(name + " (Instance)") { colors = new Dictionary<string, Color>(colors) }; }
	}

	public class MeshRenderer : Component {
		Material shared;
		bool instanced;
		public Material sharedMaterial { get { return shared; } set { shared = value; instanced = false; } }
		// The first read makes the renderer's own copy, named "X (Instance)".
		public Material material {
			get {
				if (!instanced && shared != null) { shared = shared.Copy(); instanced = true; }
				return shared;
			}
			set { sharedMaterial = value; }
		}
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	public class Collision {
		public GameObject gameObject { get; }
		public Transform transform { get { return gameObject.transform; } }
		internal Collision(GameObject other) { gameObject = other; }
	}

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8 }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public RigidbodyConstraints constraints;
		List<Collider> contacts = new List<Collider>();

		// One physics step: gravity, then the move along the free axes. A collider that the moving box comes to
		// overlap gives OnCollisionEnter once, and while the contact lasts the body does not sink into it.
		internal void Step(float dt, List<Collider> colliders) {
			velocity.y -= 9.81f * dt;
			Vector3 from = transform.position, move = velocity * dt, size = transform.lossyScale;
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) move.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) move.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) move.z = 0;
			Vector3 to = from + move;
			List<Collider> touching = new List<Collider>();
			Collider own = GetComponent<Collider>();
			if (own != null && own.enabled) {
				foreach (Collider c in colliders) {
					Vector3 p = c.transform.position, s = c.transform.lossyScale;
					bool overlap = c != own && Near(to.x, size.x, p.x, s.x) && Near(to.z, size.z, p.z, s.z)
						&& Math.Min(from.y, to.y) - size.y / 2 < p.y + s.y / 2 - 1e-4f && Math.Max(from.y, to.y) + size.y / 2 > p.y - s.y / 2 + 1e-4f;
					if (!overlap) continue;
					touching.Add(c);
					if (velocity.y <= 0 && from.y >= p.y) { to.y = p.y + (s.y + size.y) / 2; velocity.y = 0; }
				}
			}
			transform.position = to;
			foreach (Collider c in touching) {
				if (contacts.Contains(c)) continue;
				foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour>().ToArray()) Engine.Call(b, "OnCollisionEnter", new Collision(c.gameObject));
			}
			contacts = touching;
		}

		static bool Near(float a, float aSize, float b, float bSize) { return Math.Abs(a - b) < (aSize + bSize) / 2 - 1e-4f; }
	}

	public class ParticleSystem : Component {
		internal Color color = new Color(1, 1, 1);
		internal int plays;
		public void Play() { plays++; }
		public MainModule main { get { return new MainModule(this); } }
		public struct MainModule {
			readonly ParticleSystem system;
			internal MainModule(ParticleSystem system) { this.system = system; }
			public Color startColor { get { return system.color; } set { system.color = value; } }
		}
	}

	public class AudioSource : Component {
		public float volume = 1;
		internal int plays;
		public void Play() { plays++; }
	}

	public class TextMesh : Component {
		public string text = "";
	}
}
