// Stand-in for the game engine (UnityEngine): the built-in components the game's scripts use.
// Plain fields and the calls the scripts make; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	// ---- assets -------------------------------------------------------------------------------
	public class Texture : Object { }
	public class Sprite : Object { }
	public class AudioClip : Object { public float length; }
	public class AnimationClip : Object { public float length; }
	/// <summary>
	/// Any name gives a new Shader in this stub, unlike Unity, where Shader.Find returns null when
	/// no shader of that name exists.
	/// </summary>
	public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }
	public class GUISkin : Object { }
	public class Material : Object
	{
		public Color color = Color.white;
		public Shader shader;
		public Texture mainTexture;
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Material() { }
		public Material(Material source) { color = source.color; shader = source.shader; mainTexture = source.mainTexture; name = source.name; }
		public Material(Shader shader) { this.shader = shader; }
		public void SetFloat(string prop, float value) { props[prop] = value; }
		public float GetFloat(string prop) { return props.TryGetValue(prop, out object v) ? (float)v : 0f; }
	}
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public int subMeshCount = 1;
		/// <summary>
		/// The submesh argument is ignored and the whole triangle list comes back, unlike Unity,
		/// which returns only that submesh's triangles.
		/// </summary>
		public int[] GetTriangles(int submesh) { return triangles; }
		public Bounds bounds
		{
			get
			{
				if (vertices.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
				Bounds b = new Bounds(vertices[0], Vector3.zero);
				foreach (Vector3 v in vertices) b.Encapsulate(v);
				return b;
			}
		}
	}

	// ---- rendering ----------------------------------------------------------------------------
	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] m_Materials = { new Material() };
		public Material material { get { return m_Materials[0]; } set { m_Materials[0] = value; } }
		public Material[] materials { get { return m_Materials; } set { m_Materials = value; } }
		/// <summary>
		/// A box at the object's position, sized by its scale, in this stub, unlike Unity, where a
		/// renderer's bounds enclose its mesh in world space.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
	}
	public class Camera : Behaviour
	{
		static Camera s_Main;
		public static Camera main
		{
			get { return s_Main ? s_Main : (Camera)Object.FindObjectsOfType(typeof(Camera)).FirstOrDefault(c => ((Camera)c).gameObject.tag == "MainCamera"); }
			internal set { s_Main = value; }
		}
		/// <summary>Screen pixels: one world unit a pixel from the screen's centre, in the camera's own axes.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(Screen.width / 2f + local.x, Screen.height / 2f + local.y, local.z);
		}
	}
	public class Light : Behaviour
	{
		public Color color = Color.white;
	}
	public class AudioListener : Behaviour { public static float volume = 1f; }
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, mute, playOnAwake = true;
		public bool isPlaying { get; private set; }
		public int playCount;
		public void Play() { isPlaying = true; playCount++; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { playCount++; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { playCount++; }
		void Awake() { if (playOnAwake && clip != null) Play(); }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool loop;
		public float startSpeed = 1f, startLifetime = 1f, duration = 1f;
		public Color startColor = Color.white;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	// ---- animation ----------------------------------------------------------------------------
	public struct AnimatorStateInfo
	{
		public float length;
	}
	/// <summary>Keeps its parameters, speed and current state; nothing is animated.</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed = 1f;
		internal string state = "";
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) ? (float)v : 0f; }
		public void Play(string stateName) { state = stateName; }
		public void Play(string stateName, int layer) { state = stateName; }
	}
	public class StateMachineBehaviour : Object
	{
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool isPlaying { get; private set; }
		public string playing;
		public bool Play() { isPlaying = true; return true; }
		public bool Play(string name) { isPlaying = true; playing = name; return true; }
		public void Stop() { isPlaying = false; }
	}

	// ---- navigation ---------------------------------------------------------------------------
	public struct NavMeshHit { public Vector3 position; public bool hit; public float distance; }
	public static class NavMesh
	{
		/// <summary>The navmesh is the whole ground, the plane y = 0: the nearest point on it lies straight below or above.</summary>
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			float distance = Mathf.Abs(sourcePosition.y);
			hit = new NavMeshHit { position = OnGround(sourcePosition), hit = distance <= maxDistance, distance = distance };
			return hit.hit;
		}
		internal static Vector3 OnGround(Vector3 point) { return new Vector3(point.x, 0f, point.z); }
	}
	public class NavMeshObstacle : Behaviour { }
	/// <summary>Walks its object straight toward its destination at its speed, frame by frame, on the navmesh's ground.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, stoppingDistance, radius = 0.5f, height = 2f, angularSpeed = 120f, acceleration = 8f;
		public bool updateRotation = true, autoBraking = true;
		bool m_HasPath, m_Stopped;
		Vector3 m_Destination;
		public Vector3 velocity { get; set; }
		public Vector3 destination { get { return m_HasPath ? m_Destination : transform.position; } set { SetDestination(value); } }
		public bool SetDestination(Vector3 target) { m_Destination = NavMesh.OnGround(target); m_HasPath = true; return true; }
		public bool hasPath { get { return m_HasPath; } }
		/// <summary>
		/// Always false in this stub, as the destination is set at once; in Unity a path can still
		/// be pending for some frames after SetDestination.
		/// </summary>
		public bool pathPending { get { return false; } }
		public float remainingDistance { get { return m_HasPath ? Vector3.Distance(NavMesh.OnGround(transform.position), m_Destination) : 0f; } }
		public void Stop() { m_Stopped = true; velocity = Vector3.zero; }
		public void Resume() { m_Stopped = false; }
		internal override void EngineUpdate()
		{
			if (!m_HasPath || m_Stopped || !enabled) { velocity = Vector3.zero; return; }
			Vector3 from = NavMesh.OnGround(transform.position), to = m_Destination;
			float dist = Vector3.Distance(from, to);
			if (dist <= stoppingDistance) { velocity = Vector3.zero; return; }
			// Speeds up, turns and brakes at its acceleration, as the engine's agent does.
			float want = autoBraking ? Mathf.Min(speed, Mathf.Sqrt(2f * acceleration * dist)) : speed;
			velocity = Vector3.MoveTowards(velocity, (to - from) / dist * want, acceleration * Time.deltaTime);
			Vector3 next = velocity.magnitude * Time.deltaTime >= dist ? to : from + velocity * Time.deltaTime;
			transform.position = next;
			Vector3 flat = new Vector3(to.x - from.x, 0, to.z - from.z);
			if (updateRotation && flat.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(flat);
		}
	}

	// ---- physics ------------------------------------------------------------------------------
	public class Rigidbody : Component
	{
		public bool isKinematic, useGravity = true, detectCollisions = true;
		public float mass = 1f, drag, angularDrag = 0.05f;
		public Vector3 velocity, angularVelocity;
		/// <summary>
		/// The whole force divided by mass is added to the velocity at once, unlike Unity's default
		/// force mode, which applies it over a physics step (force × fixedDeltaTime / mass).
		/// </summary>
		public void AddForce(Vector3 force) { if (!isKinematic) velocity += force / mass; }
		public void AddExplosionForce(float force, Vector3 position, float radius)
		{
			Vector3 d = transform.position - position;
			// Every body within the radius gets the full force here; in Unity the force falls off
			// with distance from the explosion's centre.
			if (!isKinematic && (radius == 0f || d.magnitude <= radius)) velocity += d.normalized * force / mass;
		}
		/// <summary>
		/// The upwards modifier is ignored in this stub, unlike Unity, which lifts the explosion's
		/// apparent position by it.
		/// </summary>
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwards) { AddExplosionForce(force, position, radius); }
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force); }
		public bool IsSleeping() { return isKinematic || velocity.sqrMagnitude < 0.005f && angularVelocity.sqrMagnitude < 0.005f; }
	}
	public class CharacterJoint : Component { }

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		public Bounds bounds { get { return new Bounds(transform.TransformPoint(LocalCenter), Vector3.Scale(transform.lossyScale, LocalSize)); } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
		internal override Vector3 LocalSize { get { return size; } }
		internal override Vector3 LocalCenter { get { return center; } }
	}
	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		internal override Vector3 LocalSize { get { return Vector3.one * radius * 2f; } }
		internal override Vector3 LocalCenter { get { return center; } }
	}
	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f, height = 2f;
		public int direction = 1;
		internal override Vector3 LocalSize { get { return new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f); } }
		internal override Vector3 LocalCenter { get { return center; } }
	}
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		internal override Vector3 LocalSize { get { return sharedMesh != null && sharedMesh.vertices.Length > 0 ? sharedMesh.bounds.size : Vector3.one; } }
		internal override Vector3 LocalCenter { get { return sharedMesh != null && sharedMesh.vertices.Length > 0 ? sharedMesh.bounds.center : Vector3.zero; } }
	}
	public class CharacterController : Collider
	{
		public float radius = 0.5f, height = 2f;
		public Vector3 center = Vector3.zero;
		internal override Vector3 LocalSize { get { return new Vector3(radius * 2f, height, radius * 2f); } }
		internal override Vector3 LocalCenter { get { return center; } }
	}

	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}
	public struct RaycastHit
	{
		public Collider collider;
		public Transform transform { get { return collider?.transform; } }
	}

	/// <summary>Queries answered from the colliders' bounds in the scene.</summary>
	public static class Physics
	{
		static IEnumerable<Collider> Colliders()
		{
			return Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>().Where(c => c.enabled);
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			// A collider is tested by its axis-aligned bounds box rather than its true shape, as
			// Unity does.
			return Colliders().Where(c => Vector3.Distance(c.bounds.ClosestPoint(position), position) <= radius).ToArray();
		}
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			// Hits are tested against the colliders' bounds boxes and the nearest is picked by its
			// bounds' closest point to start, not by where the line first enters a shape, as in
			// Unity.
			Collider nearest = Colliders().Where(c => c.bounds.Crosses(start, end))
				.OrderBy(c => Vector3.Distance(start, c.bounds.ClosestPoint(start))).FirstOrDefault();
			if (nearest == null) return false;
			hitInfo = new RaycastHit { collider = nearest };
			return true;
		}
	}

	// ---- immediate-mode GUI -------------------------------------------------------------------
	public static class GUI
	{
		public static GUISkin skin;
		/// <summary>A button under the host's mouse press of this GUI event is clicked.</summary>
		public static bool Button(Rect position, string text)
		{
			Event e = Event.current;
			Vector3 m = Input.mousePosition;
			m.y = Screen.height - m.y; // GUI space: y down from the top
			// The button counts as clicked on the mouse press itself, unlike Unity's GUI.Button,
			// which returns true when the mouse is released over a button it was pressed on.
			return e.type == EventType.MouseDown && m.x >= position.x && m.x <= position.x + position.width && m.y >= position.y && m.y <= position.y + position.height;
		}
	}
}
