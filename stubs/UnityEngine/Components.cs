// Plain stand-in for the Unity engine's built-in components (cameras, physics, audio, animation,
// lights, renderers, navigation); not Unity's code. Nothing is simulated or rendered: components
// keep what the scripts set, raycasts test colliders' bounds and a nav agent walks straight.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				return UnityHost.components.OfType<Camera>()
					.FirstOrDefault(c => c.enabled && c.gameObject.activeInHierarchy && c.tag == "MainCamera");
			}
		}

		float tanHalf { get { return Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>Camera-space offset of a screen point (pixels, origin bottom left) at a depth.</summary>
		Vector3 ViewPoint(Vector3 screen, float depth)
		{
			float nx = 2f * screen.x / Screen.width - 1f, ny = 2f * screen.y / Screen.height - 1f;
			return new Vector3(nx * tanHalf * aspect * depth, ny * tanHalf * depth, depth);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(transform.position, transform.rotation * ViewPoint(position, 1f));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((v.x / (v.z * tanHalf * aspect) + 1f) * 0.5f * Screen.width,
				(v.y / (v.z * tanHalf) + 1f) * 0.5f * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + transform.rotation * ViewPoint(position, position.z);
		}
	}

	public sealed class GUILayer : Behaviour { }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>World bounds: those of a unit box unless a subclass says otherwise.</summary>
		public virtual Bounds bounds { get { return WorldBounds(Vector3.zero, Vector3.one); } }

		protected Bounds WorldBounds(Vector3 center, Vector3 size)
		{
			Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = center + new Vector3((i & 1) == 0 ? -size.x : size.x, (i & 2) == 0 ? -size.y : size.y, (i & 4) == 0 ? -size.z : size.z) * 0.5f;
				Vector3 p = transform.TransformPoint(corner);
				min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
				max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
			}
			return new Bounds((min + max) * 0.5f, max - min);
		}

		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody>() is Rigidbody rb && rb) return rb;
				return null;
			}
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds { get { return WorldBounds(center, size); } }
	}

	public sealed class WheelCollider : Collider
	{
		public float motorTorque, brakeTorque, steerAngle;
		public float radius = 0.5f;
		/// <summary>Read by the scripts; the host sets it, as the physics engine would.</summary>
		public float rpm { get; set; }
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 centerOfMass;
		public bool isKinematic;
		public bool freezeRotation;
	}

	/// <summary>A contact, as the physics engine hands it to OnCollisionEnter and OnCollisionExit.</summary>
	public sealed class Collision
	{
		public Collision(Collider other) { collider = other; }

		public Collider collider { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		/// <summary>The transform of the rigidbody hit, else of the collider, as Unity documents.</summary>
		public Transform transform { get { return rigidbody ? rigidbody.transform : collider ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider ? collider.attachedRigidbody : null; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, -1); }

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
		{
			return Raycast(new Ray(origin, direction), out RaycastHit hit, maxDistance, -1);
		}

		/// <summary>The nearest enabled collider of an active object on the mask whose bounds the ray meets.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (Collider c in UnityHost.components.OfType<Collider>().ToList())
			{
				if (!c.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (c.bounds.IntersectRay(ray, out float d) && d <= maxDistance && d < best)
				{
					best = d;
					hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(d), distance = d };
				}
			}
			return hitInfo.collider != null;
		}
	}

	public sealed class AudioClip : Object { }

	public sealed class AudioSource : Behaviour
	{
		public float pitch = 1f;
		public bool isPlaying { get; private set; }
		/// <summary>Kept for the host: how often Play or PlayOneShot was called.</summary>
		public int timesPlayed { get; private set; }

		public void Play() { isPlaying = true; timesPlayed++; }
		public void PlayOneShot(AudioClip clip) { isPlaying = true; timesPlayed++; }
	}

	public sealed class AnimationState
	{
		/// <summary>No art is provided, so a clip lasts 0 seconds.</summary>
		public float length { get { return 0f; } }
	}

	public sealed class Animation : Behaviour
	{
		/// <summary>Kept for the host: the clip last played, empty for the default one.</summary>
		public string playing { get; private set; }

		public AnimationState this[string name] { get { return new AnimationState(); } }
		public bool Play() { playing = ""; return true; }
		public bool Play(string animation) { playing = animation; return true; }
		public void Stop(string name) { if (playing == name) playing = null; }
	}

	public sealed class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
	}

	public sealed class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public sealed class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
		public Vector2 GetTextureOffset(string name) { return offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero; }
	}

	public sealed class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = { new Material() };

		public Material material { get { return materials[0]; } set { materials[0] = value; } }
	}

	public sealed class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
	}

	public sealed class TextMesh : Component
	{
		public string text;
	}

	public sealed class GUIText : Behaviour { }

	/// <summary>A screen-space button: its rect is transform.position in viewport units plus pixelInset.</summary>
	public sealed class GUITexture : Behaviour
	{
		public Rect pixelInset;

		public bool HitTest(Vector3 screenPosition)
		{
			Vector3 p = transform.position;
			Rect r = new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
			return enabled && gameObject.activeInHierarchy && r.Contains(screenPosition);
		}
	}

	/// <summary>Walks straight toward its destination at its speed; there is no nav mesh.</summary>
	public sealed class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public Vector3 destination { get; set; }
		bool hasPath;

		public bool SetDestination(Vector3 target) { destination = target; hasPath = true; return true; }

		internal void Move()
		{
			if (!hasPath) return;
			Vector3 to = destination - transform.position;
			float step = speed * Time.deltaTime;
			transform.position = to.magnitude <= step ? destination : transform.position + to.normalized * step;
		}
	}
}
