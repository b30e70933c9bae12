// A plain stand-in for Unity's rendering, physics, audio and particle API; not Unity.
// These classes keep the values the game sets and give them back: nothing is drawn or played (a sound that doesn't
// loop still ends once its clip's length has passed). The one exception is
// Rigidbody.step, a crude stand-in for PhysX's step after each round of FixedUpdates, not a simulation of collisions:
// a body moves with a horizontal velocity and keeps its height above the ground under it, the highest triangle of the
// live, non-trigger MeshColliders up to 2 m above it (where there is none, its height stays; no gravity, spin or
// collisions; its wheels are taken to stand on the track). The forces added that step and each enabled child
// WheelCollider change its velocity. A wheel pushes as Unity 4's wheels do, whose motor or brake torque makes the tyre
// slip and push with its friction curve's force: here forwardFriction's extremumValue times its stiffness,
// along the wheel's heading (steerAngle turning it) in the torque's direction, or against the motion when braked
// (never past a stop). Steered wheels yaw the body as a gripping car turns about its unsteered wheels
// (rate = speed * tan(steer) / wheelbase), turning its velocity with it; velocity moves it. When its position comes into
// a live trigger BoxCollider, its scripts get OnTriggerEnter with that collider, once until it leaves.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PrimitiveType
	{
		Cube = 3
	}

	public enum Space
	{
		World = 0,
		Self = 1
	}

	#region rendering

	public class Material : Object
	{
		private Dictionary<string, Color> mColors = new Dictionary<string, Color>();

		public Material() { }

		/// The main colour ("_Color").
		public Color color
		{
			get { Color c; return mColors.TryGetValue("_Color", out c) ? c : Color.white; }
			set { mColors["_Color"] = value; }
		}

		public void SetColor(string propertyName, Color color)
		{
			mColors[propertyName] = color;
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];

		public Mesh() { }
	}

	public class Sprite : Object
	{
		public Rect rect;

		public Sprite() { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;

		/// The same material as sharedMaterial (the stand-in makes no per-renderer copy).
		public Material material
		{
			get { return sharedMaterial; }
			set { sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		/// The same mesh as sharedMesh (the stand-in makes no per-filter copy).
		public Mesh mesh
		{
			get { return sharedMesh; }
			set { sharedMesh = value; }
		}
	}

	public class Camera : Behaviour
	{
		// Vertical field of view the viewport conversions assume (Unity's default).
		private const float fFieldOfView = 60f;

		public float farClipPlane = 1000f;

		public float pixelHeight { get { return Screen.height; } }

		/// Viewport (0..1 across the screen, z = distance ahead) to a world point, through a
		/// perspective view from the camera's transform.
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float half_h = position.z * (float)Math.Tan(fFieldOfView * 0.5f * Mathf.Deg2Rad);
			float half_w = half_h * aspect();
			Vector3 local = new Vector3((position.x * 2f - 1f) * half_w, (position.y * 2f - 1f) * half_h, position.z);
			return transform.position + transform.rotation * local;
		}

		/// World point to viewport (0..1 across the screen, z = distance ahead).
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float half_h = local.z * (float)Math.Tan(fFieldOfView * 0.5f * Mathf.Deg2Rad);
			float half_w = half_h * aspect();
			if (Math.Abs(half_h) < 1e-6f)
				return new Vector3(0.5f, 0.5f, local.z);
			return new Vector3((local.x / half_w + 1f) * 0.5f, (local.y / half_h + 1f) * 0.5f, local.z);
		}

		/// The ray from the camera's position through a screen pixel.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 p = ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, 1f));
			return new Ray(transform.position, p - transform.position);
		}

		private static float aspect()
		{
			return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
		}
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
	}

	public class Projector : Behaviour
	{
	}

	public static class RenderSettings
	{
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static Material skybox;
	}

	#endregion

	#region physics

	public class PhysicMaterial : Object
	{
		public PhysicMaterial() { }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { }
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public Vector3 centerOfMass;

		/// The body's position is its transform's.
		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		private Vector3 vForce;
		[NonSerialized] private HashSet<Collider> mTriggersInside = new HashSet<Collider>();

		public void AddForce(Vector3 force) { vForce += force; }
		/// The force's turning effect is not simulated.
		public void AddForceAtPosition(Vector3 force, Vector3 position) { vForce += force; }
		public void AddTorque(Vector3 torque) { }

		/// One physics step (see the top of the file).
		internal void step(float dt)
		{
			Vector3 forward = transform.forward; forward.y = 0; forward.Normalize();
			Vector3 force = vForce;
			float fBrake = 0, fTan = 0, fSteered = 0, fFixed = 0;
			int nSteered = 0, nFixed = 0;
			vForce = Vector3.zero;
			foreach (WheelCollider w in gameObject.GetComponentsInChildren<WheelCollider>())
			{
				if (!w.enabled) continue;
				float fGrip = w.forwardFriction.extremumValue * w.forwardFriction.stiffness;
				force += w.transform.rotation * Quaternion.Euler(0, w.steerAngle, 0) * Vector3.forward * (Math.Sign(w.motorTorque) * fGrip);
				if (w.brakeTorque > 0) fBrake += fGrip;
				float z = Vector3.Dot(w.transform.position - position, forward);
				if (w.steerAngle != 0) { nSteered++; fSteered += z; fTan += (float)Math.Tan(w.steerAngle * Mathf.Deg2Rad); }
				else { nFixed++; fFixed += z; }
			}
			velocity += force * (dt / mass);
			velocity.y = 0;
			velocity -= velocity.normalized * Math.Min(velocity.magnitude, fBrake * dt / mass);
			if (nSteered > 0 && nFixed > 0 && fSteered / nSteered != fFixed / nFixed)
			{
				float fYaw = Vector3.Dot(velocity, forward) * (fTan / nSteered) / (fSteered / nSteered - fFixed / nFixed);
				Quaternion turn = Quaternion.Euler(0, fYaw * dt * Mathf.Rad2Deg, 0);
				transform.rotation = turn * transform.rotation;
				velocity = turn * velocity;
			}
			float fGround = groundUnder(position);
			transform.position += velocity * dt;
			float fGroundAfter = groundUnder(position);
			if (!float.IsNaN(fGround) && !float.IsNaN(fGroundAfter))
				transform.position += new Vector3(0, fGroundAfter - fGround, 0);
			foreach (GameObject go in StandIn.lObjects.ToArray())
			{
				BoxCollider box = go.GetComponent<BoxCollider>();
				if (box == null || !box.isTrigger) continue;
				Vector3 p = box.transform.InverseTransformPoint(position);
				if (!box.enabled || !go.isLive() || Math.Abs(p.x) > box.size.x / 2 || Math.Abs(p.y) > box.size.y / 2 || Math.Abs(p.z) > box.size.z / 2)
					mTriggersInside.Remove(box);
				else if (mTriggersInside.Add(box))
					foreach (Component c in gameObject.lComponents.ToArray())
						if (c is MonoBehaviour) StandIn.send((MonoBehaviour)c, "OnTriggerEnter", box);
			}
		}

		/// The height of the highest triangle of the live, non-trigger MeshColliders under p's x/z, up to 2 m above p;
		/// NaN where there is none.
		static float groundUnder(Vector3 p)
		{
			float fGround = float.NaN;
			foreach (GameObject go in StandIn.lObjects)
			{
				MeshCollider mc = go.GetComponent<MeshCollider>();
				if (mc == null || !mc.enabled || mc.isTrigger || mc.sharedMesh == null || !go.isLive()) continue;
				Vector3[] v = Array.ConvertAll(mc.sharedMesh.vertices, mc.transform.transformPoint);
				int[] t = mc.sharedMesh.triangles;
				for (int i = 0; i + 2 < t.Length; i += 3)
				{
					Vector3 a = v[t[i]], b = v[t[i + 1]], c = v[t[i + 2]];
					float d = (b.x - a.x) * (c.z - a.z) - (c.x - a.x) * (b.z - a.z);
					float u = ((p.x - a.x) * (c.z - a.z) - (c.x - a.x) * (p.z - a.z)) / d;
					float w = ((b.x - a.x) * (p.z - a.z) - (p.x - a.x) * (b.z - a.z)) / d;
					if (d == 0 || u < 0 || w < 0 || u + w > 1) continue;
					float y = a.y + u * (b.y - a.y) + w * (c.y - a.y);
					if (y <= p.y + 2 && (float.IsNaN(fGround) || y > fGround)) fGround = y;
				}
			}
			return fGround;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
	}

	public struct JointSpring
	{
		public float spring;
		public float damper;
		public float targetPosition;
	}

	public struct WheelFrictionCurve
	{
		public float extremumValue;
		public float stiffness;
	}

	public struct WheelHit
	{
		public Vector3 point;
		public float forwardSlip;
		public float sidewaysSlip;
	}

	public class WheelCollider : Collider
	{
		public float radius = 0.5f;
		public float suspensionDistance = 0.1f;
		public JointSpring suspensionSpring;
		public WheelFrictionCurve forwardFriction = new WheelFrictionCurve { extremumValue = 20000f, stiffness = 1f };
		public WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve { extremumValue = 20000f, stiffness = 1f };
		public float motorTorque;
		public float brakeTorque;
		public float steerAngle;

		/// Rigidbody.step drives its body with this wheel, but reports no ground contact or spin.
		public bool isGrounded { get { return false; } }
		public float rpm { get { return 0f; } }

		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			return false;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts = new ContactPoint[0];
	}

	#endregion

	#region audio

	/// A placeholder clip: no samples, a plain length.
	public class AudioClip : Object
	{
		internal float fLength = 1f;

		public AudioClip() { }
	}

	/// Keeps the play state: Play starts, Pause and Stop end it (Stop also rewinds). A clip that doesn't loop ends
	/// once its length from time on has passed at the pitch, in real time (audio runs on while the time scale is 0).
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float pitch = 1f;
		public float time;

		private bool bPlaying;
		private double dEnd;

		public bool isPlaying { get { return bPlaying && (loop || Time.dRealtime < dEnd); } }

		public void Play()
		{
			bPlaying = true;
			dEnd = Time.dRealtime + (clip == null ? 0 : (clip.fLength - time) / pitch);
		}

		public void Pause() { bPlaying = false; }

		public void Stop()
		{
			bPlaying = false;
			time = 0f;
		}
	}

	#endregion

	#region particles

	public class ParticleSystem : Component
	{
		/// One particle handed to Emit.
		public struct Particle
		{
			public Vector3 position;
			public Vector3 velocity;
			public float size;
			public float lifetime;
			public Color32 color;
		}

		public bool enableEmission = true;
		public float emissionRate = 10f;
		public Color startColor = Color.white;

		public void Play() { }
		public void Clear() { }
		public void Emit(int count) { }
		public void Emit(Particle particle) { }

		public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color)
		{
			Particle p = new Particle();
			p.position = position;
			p.velocity = velocity;
			p.size = size;
			p.lifetime = lifetime;
			p.color = color;
			Emit(p);
		}
	}

	#endregion
}
