// Stand-in for Unity's built-in components and assets with plain state (camera, light, audio,
// rendering, physics), and for Physics.Raycast against the active colliders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin, direction;
	}

	/// <summary>A perspective camera with a 60 degree field of view on a 1280 by 720 screen.</summary>
	public class Camera : Behaviour
	{
		const float FieldOfView = 60f, ScreenWidth = 1280f, ScreenHeight = 720f;

		/// <summary>The ray from the camera through that pixel; the screen's centre looks straight ahead.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float halfHeight = (float)System.Math.Tan(FieldOfView * System.Math.PI / 360);
			var view = new Vector3((position.x / ScreenWidth * 2 - 1) * halfHeight * ScreenWidth / ScreenHeight, (position.y / ScreenHeight * 2 - 1) * halfHeight, 1);
			return new Ray { origin = transform.position, direction = (transform.rotation * view).normalized };
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public float spatialBlend;
		public AudioClip clip;

		public void Play() { }
	}

	public class Shader : Object { }

	public class Material : Object
	{
		public Shader shader;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out Color c) ? c : new Color(1, 1, 1); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = new Material[0];
	}

	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		public void RecalculateBounds() { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) { bools[name] = value; }
	}

	public enum ForceMode { Force, Impulse }

	/// <summary>Mass 1, no gravity: the host moves a non-kinematic body by its velocity.</summary>
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			velocity += mode == ForceMode.Impulse ? force : force * Engine.FrameTime;
		}

		/// <summary>Pushes away from the explosion, less with distance, nothing beyond the radius.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			float distance = (transform.position - explosionPosition).magnitude;
			if (explosionRadius > 0f && distance > explosionRadius)
				return;
			float force = explosionRadius > 0f ? explosionForce * (1f - distance / explosionRadius) : explosionForce;
			Vector3 direction = (transform.position - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
			AddForce(direction * force, mode);
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public ContactPoint[] contacts;
		public Vector3 relativeVelocity;

		internal Collision(Vector3 point, Vector3 velocity)
		{
			contacts = new[] { new ContactPoint { point = point } };
			relativeVelocity = velocity;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		// Each collider is taken as a sphere of this radius around its object's position.
		const float Radius = 1f;

		/// <summary>The nearest active collider along the ray; one around the origin is not hit.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = float.MaxValue;
			foreach (Collider c in Engine.Live().SelectMany(g => g.components).OfType<Collider>())
			{
				Vector3 toCentre = c.transform.position - origin;
				float along = Vector3.Dot(toCentre, d);
				float offAxis = (toCentre - d * along).sqrMagnitude;
				if (!c.enabled || toCentre.sqrMagnitude <= Radius * Radius || along <= 0f || offAxis > Radius * Radius)
					continue;
				float hit = along - (float)System.Math.Sqrt(Radius * Radius - offAxis);
				if (hit <= maxDistance && hit < best)
				{
					best = hit;
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider != null;
		}
	}
}
