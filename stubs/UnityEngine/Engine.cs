// Stand-in for the Unity engine: the player loop and the host's entry points (not part of Unity's
// API). A host registers scene and prefab builders, loads the first scene and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static Action<string> Output = Console.WriteLine;
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static int building;
		static bool clickNext;
		static Touch[] touchesNext = new Touch[0];
		static bool touchesSet;
		internal static bool clicked;
		internal static Touch[] touches = new Touch[0];
		internal static string activeScene = "";
		internal static readonly List<string> gui = new List<string>();

		/// <summary>Progress a scene load makes each second: about two seconds to reach 0.9.</summary>
		const float LoadSpeed = 0.45f;

		public static bool QuitRequested { get; internal set; }

		public static IReadOnlyList<string> GuiLog { get { return gui; } }

		public static IEnumerable<GameObject> AllObjects { get { return Live(); } }

		public static void Print(string line) { Output?.Invoke(line); }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void RegisterPrefab(string path, Func<GameObject> build) { prefabs[path] = build; }

		public static void Click() { clickNext = true; }

		/// <summary>
		/// The touches of the next frame; a finger not ended stays down: the frame after repeats it (a tap
		/// typed right after is handled in its press frame, as the EventSystem runs first in Unity), then
		/// Stationary.
		/// </summary>
		public static void SetTouches(params Touch[] next) { touchesNext = next; touchesSet = true; }

		internal static GameObject[] Live() { return objects.Where(o => !o.destroyed).ToArray(); }

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static Object Prefab(string path)
		{
			Func<GameObject> build;
			if (!prefabs.TryGetValue(path, out build)) return null;
			return new GameObject(path.Substring(path.LastIndexOf('/') + 1), false) { prefabBuild = build };
		}

		internal static Object Instantiate(Object original)
		{
			GameObject prefab = original as GameObject;
			if (prefab == null || prefab.prefabBuild == null) throw new NotSupportedException("The stand-in instantiates registered prefabs only.");
			GameObject copy = Build(prefab.prefabBuild);
			copy.name = prefab.name + "(Clone)";
			return copy;
		}

		/// <summary>Runs a scene or prefab builder; Awake waits until the whole build is done.</summary>
		static T Build<T>(Func<T> build)
		{
			building++;
			T result;
			try {
				result = build();
			} finally {
				building--;
			}
			if (building == 0) {
				foreach (GameObject go in Live()) Awaken(go);
			}
			return result;
		}

		static void Awaken(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			// Only Awake is sent here; Unity also sends OnEnable to each enabled behaviour right
			// after its Awake.
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) {
				if (!mb.awoken && !mb.pendingDestroy) {
					mb.awoken = true;
					Send(mb, "Awake");
				}
			}
			foreach (AudioSource source in go.GetComponents<AudioSource>()) {
				if (source.awoken) continue;
				source.awoken = true;
				if (source.playOnAwake && source.clip != null) source.Play();
			}
		}

		internal static void ComponentAdded(Component c)
		{
			if (building == 0 && c is MonoBehaviour) Awaken(c.gameObject);
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now && !wasActive && building == 0) {
				foreach (Transform t in go.GetComponentsInChildren<Transform>()) Awaken(t.gameObject);
			} else if (!now && wasActive) {
				foreach (Coroutine co in coroutines) {
					if (!co.owner.gameObject.activeInHierarchy) co.done = true;
				}
			}
		}

		/// <summary>
		/// The old scene is destroyed and the new one built before this returns; Unity's LoadScene
		/// finishes the load in the next frame.
		/// </summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in Live().Where(o => o.transform.parent == null && !o.keptOnLoad)) DestroyNow(go);
			Action build;
			if (!scenes.TryGetValue(name, out build)) {
				Print("[error] no scene named " + name);
				return;
			}
			activeScene = name;
			Print("[scene] " + name);
			Build(() => { build(); return 0; });
		}

		internal static AsyncOperation QueueLoad(string name)
		{
			AsyncOperation op = new AsyncOperation { sceneName = name };
			loads.Add(op);
			return op;
		}

		public static void Run(float seconds)
		{
			for (float t = 0f; t < seconds - 1e-4f; t += 1f / 30f) Frame();
		}

		/// <summary>One frame: scene activation, Start, Update, physics, coroutines, OnGUI, end of frame, Destroy.</summary>
		public static void Frame(float deltaTime = 1f / 30f)
		{
			Time.frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			clicked = clickNext;
			touches = touchesNext;
			bool repeat = touchesSet;
			touchesSet = false;
			clickNext = false;

			foreach (AsyncOperation op in loads.ToArray()) {
				if (op.progress < 0.9f) {
					op.progress = Math.Min(0.9f, op.progress + deltaTime * LoadSpeed);
				} else if (op.allowSceneActivation) {
					loads.Remove(op);
					LoadScene(op.sceneName);
					// The build index is the scene's place among the registered ones.
					int level = scenes.Keys.ToList().IndexOf(op.sceneName);
					foreach (MonoBehaviour mb in Behaviours().ToArray()) {
						if (mb.isActiveAndEnabled && !mb.pendingDestroy) Send(mb, "OnLevelWasLoaded", level);
					}
					op.progress = 1f;
					op.isDone = true;
				}
			}
			foreach (MonoBehaviour mb in Behaviours().Where(b => !b.started).ToArray()) {
				if (mb.isActiveAndEnabled && !mb.pendingDestroy) {
					mb.started = true;
					Send(mb, "Start");
				}
			}
			// No FixedUpdate or LateUpdate is sent, and physics runs after Update once per frame
			// with the frame's deltaTime, whereas Unity runs FixedUpdate and physics on a fixed
			// timestep before Update.
			SendToStarted("Update");
			Physics(deltaTime);
			RunCoroutines(false);
			gui.Clear();
			GUI.color = Color.white;
			SendToStarted("OnGUI");
			RunCoroutines(true);
			foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
			destroyQueue.Clear();
			clicked = false;
			touchesNext = touches.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
				.Select(t => repeat ? t : new Touch { fingerId = t.fingerId, position = t.position, phase = TouchPhase.Stationary }).ToArray();
		}

		/// <summary>A message to every started behaviour that is still active, enabled and not being destroyed.</summary>
		static void SendToStarted(string message)
		{
			foreach (MonoBehaviour mb in Behaviours().Where(b => b.started).ToArray()) {
				if (mb.isActiveAndEnabled && !mb.pendingDestroy) Send(mb, message);
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return Live().Where(go => go.activeInHierarchy && !go.pendingDestroy).SelectMany(go => go.GetComponents<MonoBehaviour>()).Where(mb => mb.awoken);
		}

		static void Physics(float dt)
		{
			GameObject[] active = Live().Where(go => go.activeInHierarchy).ToArray();
			foreach (Rigidbody body in active.SelectMany(go => go.GetComponents<Rigidbody>())) body.Step(dt);
			foreach (NavMeshAgent agent in active.SelectMany(go => go.GetComponents<NavMeshAgent>())) agent.Step(dt);
			foreach (Animator animator in active.SelectMany(go => go.GetComponents<Animator>())) animator.Step(dt);

			// Any two enabled colliders that overlap get trigger or collision messages, with or
			// without a Rigidbody, and solid ones are never pushed apart; Unity needs a Rigidbody
			// or CharacterController on one of them and separates non-kinematic bodies.
			Collider[] colliders = active.SelectMany(go => go.GetComponents<Collider>()).Where(c => c.enabled).ToArray();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Length; i++) {
				for (int j = i + 1; j < colliders.Length; j++) {
					Collider a = colliders[i], b = colliders[j];
					if (a.transform.IsChildOf(b.transform) || b.transform.IsChildOf(a.transform) || !Overlap(a, b)) continue;
					now.Add((a, b));
					Contact(a, b, contacts.Contains((a, b)) || contacts.Contains((b, a)) ? "Stay" : "Enter");
				}
			}
			foreach ((Collider a, Collider b) in contacts) {
				if (!now.Contains((a, b)) && !now.Contains((b, a)) && colliders.Contains(a) && colliders.Contains(b)) Contact(a, b, "Exit");
			}
			contacts = now;
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 d = a.WorldCenter - b.WorldCenter, ha = a.WorldHalfSize, hb = b.WorldHalfSize;
			return Math.Abs(d.x) <= ha.x + hb.x && Math.Abs(d.y) <= ha.y + hb.y && Math.Abs(d.z) <= ha.z + hb.z;
		}

		/// <summary>Trigger messages when either is a trigger, else collision messages, to both objects.</summary>
		static void Contact(Collider a, Collider b, string phase)
		{
			bool trigger = a.isTrigger || b.isTrigger;
			foreach ((Collider self, Collider other) in new[] { (a, b), (b, a) }) {
				if (self.destroyed || self.gameObject.destroyed) continue;
				foreach (MonoBehaviour mb in self.gameObject.GetComponents<MonoBehaviour>()) {
					if (!mb.awoken || mb.pendingDestroy) continue;
					if (trigger) {
						Send(mb, "OnTrigger" + phase, other);
					} else {
						Send(mb, "OnCollision" + phase, new Collision(other));
					}
				}
			}
		}

		/// <summary>Calls a message by name whatever its access; an exception is printed and the frame goes on.</summary>
		internal static bool Send(MonoBehaviour target, string name, params object[] args)
		{
			MethodInfo method = Find(target.GetType(), name, args.Length);
			if (method == null && args.Length == 1) {
				method = Find(target.GetType(), name, 0);
				args = new object[0];
			}
			if (method == null) return false;
			try {
				object result = method.Invoke(target, args);
				if (result is IEnumerator routine) target.StartCoroutine(routine);
			} catch (TargetInvocationException e) {
				PrintError(target.GetType().Name + "." + name, e.InnerException);
			}
			return true;
		}

		static MethodInfo Find(Type type, string name, int parameters)
		{
			MethodInfo method;
			if (methods.TryGetValue((type, name, parameters), out method)) return method;
			for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
			}
			return methods[(type, name, parameters)] = method;
		}

		static void PrintError(string where, Exception e)
		{
			Print("[error] " + where + ": " + e.GetType().Name + ": " + e.Message);
			// Only the first line of the stack trace is printed, while Unity's log keeps the whole
			// trace.
			string frame = e.StackTrace?.Split('\n').FirstOrDefault();
			if (frame != null) Print("[error] " + frame.Trim());
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			if (!owner.gameObject.activeInHierarchy) {
				Print("[error] Coroutine couldn't be started because " + owner.name + " is inactive");
				co.done = true;
				return co;
			}
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines) {
				if (co.owner == owner) co.done = true;
			}
		}

		static void Step(Coroutine co)
		{
			try {
				if (!co.routine.MoveNext()) {
					co.done = true;
					return;
				}
			} catch (Exception e) {
				co.done = true;
				PrintError(co.owner.GetType().Name + " coroutine", e);
				return;
			}
			object wait = co.routine.Current;
			co.frame = Time.frameCount;
			co.atEndOfFrame = wait is WaitForEndOfFrame;
			co.until = wait is WaitForSeconds w ? Time.time + w.seconds : 0f;
			co.inner = wait as Coroutine ?? (wait is IEnumerator inner ? co.owner.StartCoroutine(inner) : null);
			co.operation = wait as AsyncOperation;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) {
					co.done = true;
					continue;
				}
				if (co.atEndOfFrame != endOfFrame) continue;
				bool ready = endOfFrame || (Time.frameCount > co.frame && Time.time >= co.until - 1e-5f
					&& (co.inner == null || co.inner.done) && (co.operation == null || co.operation.isDone));
				if (ready) Step(co);
			}
			coroutines.RemoveAll(co => co.done);
		}

		internal static void DestroyLater(Object obj)
		{
			// A Transform is skipped without any message, whereas Unity logs an error when asked
			// to destroy one.
			if (obj == null || obj is Transform) return;
			obj.pendingDestroy = true;
			if (obj is GameObject go) {
				foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) t.gameObject.pendingDestroy = true;
			}
			destroyQueue.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go) {
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				go.transform.Detach();
				foreach (Component c in go.components) c.destroyed = true;
				objects.Remove(go);
			} else if (obj is Component c) {
				c.gameObject.components.Remove(c);
			}
			obj.destroyed = true;
			foreach (Coroutine co in coroutines) {
				if (co.owner.destroyed) co.done = true;
			}
		}

		/// <summary>For tests: every object and all pending work go; registered builders stay.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Live()) DestroyNow(go);
			destroyQueue.Clear();
			coroutines.Clear();
			loads.Clear();
			contacts.Clear();
			gui.Clear();
			clickNext = clicked = false;
			touches = touchesNext = new Touch[0];
			touchesSet = false;
			activeScene = "";
			QuitRequested = false;
			Time.time = 0f;
			Time.frameCount = 0;
		}
	}
}
