// Stand-in for the Unity engine: the built-in components, plain (no rendering, no audio output,
// box-shaped colliders over a flat floor at y = 0). Engine's physics step moves and checks them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
	}

	public abstract class Collider : Component
	{
		bool enabledField = true;
		public bool isTrigger;

		public bool enabled { get { return enabledField; } set { enabledField = value; } }

		internal abstract Vector3 HalfSize { get; }

		internal abstract Vector3 Center { get; }

		internal Vector3 WorldCenter { get { return transform.position + transform.rotation * Vector3.Scale(transform.lossyScale, Center); } }

		/// <summary>
		/// Half sizes are scaled by lossyScale but rotation is ignored, so every collider here is
		/// an axis-aligned box, while Unity's colliders turn with their transform.
		/// </summary>
		internal Vector3 WorldHalfSize
		{
			get { Vector3 s = Vector3.Scale(HalfSize, transform.lossyScale); return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); }
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Vector3 HalfSize { get { return size * 0.5f; } }

		internal override Vector3 Center { get { return center; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		/// <summary>
		/// A sphere counts as a cube whose half side is the radius, so overlaps near its corners
		/// count too; Unity tests the true sphere.
		/// </summary>
		internal override Vector3 HalfSize { get { return Vector3.one * radius; } }

		internal override Vector3 Center { get { return center; } }
	}

	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }
		const float Contact = 0.001f;

		internal override Vector3 HalfSize { get { return new Vector3(radius, Math.Max(height * 0.5f, radius), radius); } }

		internal override Vector3 Center { get { return center; } }

		/// <summary>
		/// Moves by motion over the floor at y = 0, on which it is grounded, and stops against the boxes of
		/// other objects that are not triggers, a hair inside them so that touching still counts as contact.
		/// </summary>
		public void Move(Vector3 motion)
		{
			// Returns nothing where Unity's Move returns CollisionFlags, and only enabled
			// non-trigger BoxColliders block it, pushing it out along x or z; in Unity every
			// non-trigger collider stops it.
			if (!enabled) return;
			Vector3 start = transform.position;
			Vector3 end = start + motion;
			isGrounded = end.y <= 0f;
			if (isGrounded) end.y = 0f;
			transform.position = end;
			foreach (GameObject other in Engine.Live()) {
				if (other == gameObject || !other.activeInHierarchy) continue;
				foreach (BoxCollider box in other.GetComponents<BoxCollider>()) {
					if (!box.enabled || box.isTrigger) continue;
					Vector3 d = WorldCenter - box.WorldCenter, reach = WorldHalfSize + box.WorldHalfSize;
					float inX = reach.x - Math.Abs(d.x), inZ = reach.z - Math.Abs(d.z);
					if (inX <= Contact || inZ <= Contact || Math.Abs(d.y) >= reach.y) continue;
					if (inX < inZ) end.x += Math.Sign(d.x) * (inX - Contact); else end.z += Math.Sign(d.z) * (inZ - Contact);
					transform.position = end;
				}
			}
			velocity = Time.deltaTime > 0f ? (end - start) / Time.deltaTime : Vector3.zero;
		}
	}

	/// <summary>
	/// Holds only the other collider; Unity's Collision also carries contact points, impulse and
	/// relative velocity.
	/// </summary>
	public class Collision
	{
		public Collision(Collider other) { collider = other; }

		public Collider collider { get; private set; }

		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class Rigidbody : Component
	{
		Vector3 velocityField;
		bool sleeping;
		public Vector3 angularVelocity;
		public bool isKinematic;

		public Vector3 velocity { get { return velocityField; } set { velocityField = value; sleeping = false; } }

		public void Sleep() { sleeping = true; velocityField = Vector3.zero; angularVelocity = Vector3.zero; }

		public void WakeUp() { sleeping = false; }

		public bool IsSleeping() { return sleeping; }

		/// <summary>
		/// Only velocity moves the body: no gravity, drag or angular motion is applied, whereas
		/// Unity pulls a non-kinematic body down by gravity unless useGravity is off.
		/// </summary>
		internal void Step(float dt)
		{
			if (!isKinematic && !sleeping) transform.position += velocityField * dt;
		}
	}

	public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

	/// <summary>Walks straight to its destination at speed, on the object's own height.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public bool updateRotation = true;
		public bool isStopped;
		public Vector3 destination;
		public bool hasPath;

		public NavMeshPathStatus pathStatus { get { return hasPath ? NavMeshPathStatus.PathComplete : NavMeshPathStatus.PathInvalid; } }

		/// <summary>
		/// Always accepts the target and returns true; Unity returns false when no path can be
		/// requested.
		/// </summary>
		public bool SetDestination(Vector3 target)
		{
			destination = target;
			hasPath = true;
			return true;
		}

		public void Stop() { isStopped = true; }

		public void Resume() { isStopped = false; }

		internal override void OnEnabledChanged() { isStopped = false; hasPath = false; }

		internal void Step(float dt)
		{
			if (!enabled || isStopped || !hasPath) return;
			Vector3 position = transform.position;
			Vector3 way = destination - position;
			way.y = 0f;
			float distance = way.magnitude;
			if (distance < 1e-4f) return;
			float step = Math.Min(distance, speed * dt);
			transform.position = position + way / distance * step;
			if (updateRotation) transform.eulerAngles = new Vector3(0f, Mathf.Atan2(way.x, way.z) * Mathf.Rad2Deg, 0f);
		}
	}

	public struct AnimatorStateInfo
	{
		public int fullPathHash;
		public float normalizedTime;
	}

	/// <summary>
	/// The current state is "Base Layer." plus the bool last set true; its normalized time counts the
	/// seconds since then times speed, as if every clip lasted one second.
	/// </summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public float speed = 1f;
		public string state = "";
		public float stateTime;

		public void SetBool(string name, bool value)
		{
			bool was = GetBool(name);
			bools[name] = value;
			if (value && (!was || state != name)) {
				state = name;
				stateTime = 0f;
			}
		}

		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }

		/// <summary>
		/// layerIndex is ignored, so every layer reports the same state.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { fullPathHash = StringToHash("Base Layer." + state), normalizedTime = stateTime };
		}

		public static int StringToHash(string name)
		{
			uint hash = 2166136261;
			foreach (char c in name.ToLowerInvariant()) hash = (hash ^ c) * 16777619;
			return (int)hash;
		}

		internal void Step(float dt) { if (enabled) stateTime += dt * speed; }
	}

	public class AnimationClip : Object { }

	public class AnimationState
	{
		public float time;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;
		public bool isPlaying { get; private set; }

		public AnimationState this[string name]
		{
			get { AnimationState s; if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState(); return s; }
		}

		/// <summary>
		/// Nothing is animated, and isPlaying stays true until Stop, while Unity clears it once a
		/// non-looping clip ends.
		/// </summary>
		public bool Play() { isPlaying = clip != null; return isPlaying; }

		public void Stop() { isPlaying = false; }
	}

	public class AudioClip : Object { }

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	/// <summary>No sound comes out: Play prints the clip's and the object's names.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float volume = 1f;
		public float spatialBlend;
		public float maxDistance = 500f;
		public AudioRolloffMode rolloffMode;
		bool playing, paused;
		internal bool awoken;

		/// <summary>
		/// Stays true after Play until Stop or Pause, since no clip ever ends here; in Unity it
		/// turns false when a non-looping clip finishes.
		/// </summary>
		public bool isPlaying { get { return playing && !paused; } }

		public void Play()
		{
			playing = true;
			paused = false;
			Engine.Print("[sound] " + (clip == null ? "(no clip)" : clip.name) + " (" + gameObject.name + ")");
		}

		public void Stop()
		{
			if (playing) Engine.Print("[sound stop] " + clip?.name + " (" + gameObject.name + ")");
			playing = paused = false;
		}

		public void Pause()
		{
			if (isPlaying) Engine.Print("[sound pause] " + clip?.name + " (" + gameObject.name + ")");
			paused = playing;
		}

		public void UnPause()
		{
			if (paused) Engine.Print("[sound unpause] " + clip?.name + " (" + gameObject.name + ")");
			paused = false;
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; private set; }
	}

	public class Sprite : Object { }

	public class Font : Object { }

	public class Texture : Object { }

	public enum TextureFormat { Alpha8, ARGB4444, RGB24, RGBA32, ARGB32 }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		public int width { get; private set; }
		public int height { get; private set; }

		/// <summary>
		/// ReadPixels, SetPixel and Apply have empty bodies, so the texture never holds pixels; in
		/// Unity they copy from the render target, set one pixel and upload the changes.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }

		public void SetPixel(int x, int y, Color color) { }

		public void Apply() { }
	}
}
