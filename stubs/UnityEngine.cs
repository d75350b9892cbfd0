// Stand-in for the Unity engine: only the members the game's scripts call, plus the player loop
// (Player_loop) and the level builders (Application.levels) that the host registers. No rendering,
// no physics engine: colliders are spheres, a Rigidbody moves by its velocity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.UI { }

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		/// <summary>Clones the object's GameObject with its children; references inside the clone point at the clone's parts.</summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			var root = original as GameObject ?? (original as Component).gameObject;
			var map = new Dictionary<Object, Object>();
			// Every copy starts unawoken, so its Awake runs at the next Player_loop.frame rather
			// than inside Instantiate as in Unity.
			var copy = root.clone(map, null);
			foreach (var c in map.Values.OfType<Component>()) {
				for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(c) is Object o && map.TryGetValue(o, out var n)) { f.SetValue(c, n); }
			}
			copy.name = root.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return (T)map[original];
		}

		/// <summary>
		/// Destroys at once and takes the object out of the live list right away; Unity's Destroy
		/// waits until the end of the current frame.
		/// </summary>
		public static void Destroy(Object o)
		{
			var g = o as GameObject;
			if (g == null) { o.destroyed = true; return; }
			foreach (var child in g.transform.children.ToArray()) { Destroy(child.gameObject); }
			foreach (var c in g.components) { c.destroyed = true; }
			g.destroyed = true;
			g.transform.parent = null;
			Player_loop.objects.Remove(g);
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }
		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject()
		{
			name = "New Game Object";
			transform = AddComponent<Transform>();
			Player_loop.objects.Add(this);
		}

		public static GameObject Find(string name) { return Player_loop.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }

		/// <summary>
		/// Only sets the flag; unlike Unity, no OnEnable or OnDisable is sent.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T AddComponent<T>() where T : Component, new()
		{
			// Unity runs Awake inside AddComponent on an active object; here Awake waits for the
			// next Player_loop.frame.
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		/// <summary>Calls the named method on every component, as Unity does for active objects.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			if (!activeInHierarchy) { return; }
			bool received = false;
			foreach (var c in components.ToArray()) { received |= Player_loop.call(c, methodName, value); }
			if (!received) { Debug.Log("SendMessage " + methodName + " has no receiver!"); }
		}

		internal GameObject clone(Dictionary<Object, Object> map, Transform parent)
		{
			var g = new GameObject { name = name, tag = tag, activeSelf = activeSelf };
			map[this] = g;
			map[transform] = g.transform;
			g.transform.parent = parent;
			g.transform.localPosition = transform.localPosition;
			g.transform.localRotation = transform.localRotation;
			foreach (var c in components.Where(c => c != transform)) {
				var k = c.copy();
				k.gameObject = g;
				g.components.Add(k);
				map[c] = k;
			}
			foreach (var child in transform.children.ToArray()) { child.gameObject.clone(map, g.transform); }
			return g;
		}
	}

	public class Component : Object
	{
		internal bool awoken, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		internal Component copy()
		{
			var c = (Component)MemberwiseClone();
			c.awoken = c.started = false;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy && !destroyed; } }
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Returns nothing, unlike Unity's StartCoroutine, which returns a Coroutine handle.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) { Player_loop.resume(new Player_loop.Routine { owner = this, steps = routine }); }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		Transform parent_t;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent {
			get { return parent_t; }
			set { parent_t?.children.Remove(this); parent_t = value; value?.children.Add(this); }
		}
		/// <summary>
		/// Positions ignore scale, which this Transform lacks; Unity also applies the parent's
		/// scale to the local offset.
		/// </summary>
		public Vector3 position {
			get { return parent ? parent.position + parent.rotation * localPosition : localPosition; }
			set { localPosition = parent ? Quaternion.Inverse(parent.rotation) * (value - parent.position) : value; }
		}
		public Quaternion rotation {
			get { return parent ? parent.rotation * localRotation : localRotation; }
			set { localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value; }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void Translate(Vector3 translation) { position = position + rotation * translation; }
		public void Rotate(float xAngle, float yAngle, float zAngle) { localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }
		public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }
		public override string ToString() { return $"({x:F2}, {y:F2}, {z:F2})"; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var u = new Vector3(q.x, q.y, q.z);
			var t = 2 * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		/// <summary>Degrees; z first, then x, then y, as Unity applies them.</summary>
		public static Quaternion Euler(float x, float y, float z)
		{
			Func<float, float> h = a => a * (float)Math.PI / 360;
			return new Quaternion(0, MathF.Sin(h(y)), 0, MathF.Cos(h(y))) * new Quaternion(MathF.Sin(h(x)), 0, 0, MathF.Cos(h(x)))
				* new Quaternion(0, 0, MathF.Sin(h(z)), MathF.Cos(h(z)));
		}
		public static Quaternion LookRotation(Vector3 forward)
		{
			float deg = 180 / (float)Math.PI;
			return Euler(MathF.Atan2(-forward.y, MathF.Sqrt(forward.x * forward.x + forward.z * forward.z)) * deg, MathF.Atan2(forward.x, forward.z) * deg, 0);
		}
		public override string ToString() { return $"({x:F2}, {y:F2}, {z:F2}, {w:F2})"; }
	}

	public static class Mathf
	{
		/// <summary>NaN counts as 0.</summary>
		public static float Clamp01(float t) { return t >= 1 ? 1 : t > 0 ? t : 0; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
	}

	/// <summary>In memory only.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key) { return ints.TryGetValue(key, out var v) ? v : 0; }
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static void DeleteAll() { ints.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application
	{
		/// <summary>The host's builders, one a level, each building that level's scene.</summary>
		public static List<Action> levels = new List<Action>();
		public static int loadedLevel;

		public static void LoadLevel(int index)
		{
			// Runs at once within the caller, destroying everything and building the new scene;
			// Unity completes a load only after the current frame.
			foreach (var g in Player_loop.objects.ToArray()) { Object.Destroy(g); }
			Player_loop.routines.Clear();
			loadedLevel = index;
			levels[index]();
		}
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// Only this velocity moves the body: no gravity, drag or collision, unlike Unity, where a
		/// non-kinematic body falls by default.
		/// </summary>
		public Vector3 velocity;
		public bool isKinematic;
	}

	/// <summary>A sphere of radius around the transform's position, standing in for any shape.</summary>
	public class Collider : Component
	{
		public float radius = 0.5f;
	}

	public class Collision
	{
		public Transform transform;
	}

	public struct RaycastHit
	{
		public float distance;
		public Transform transform;
	}

	public static class Physics
	{
		/// <summary>The nearest collider that the swept sphere reaches; one that already overlaps the start is not hit.</summary>
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit { distance = float.MaxValue };
			direction = direction * (1 / direction.magnitude);
			foreach (var c in Player_loop.live().OfType<Collider>()) {
				var to = c.transform.position - origin;
				float reach = radius + c.radius, along = Vector3.Dot(to, direction), off = Vector3.Dot(to, to) - along * along;
				if (to.magnitude < reach || off > reach * reach) { continue; }
				float d = along - MathF.Sqrt(reach * reach - off);
				if (d >= 0 && d <= maxDistance && d < hitInfo.distance) { hitInfo = new RaycastHit { distance = d, transform = c.transform }; }
			}
			return hitInfo.transform != null;
		}
	}

	public class Animation : Behaviour
	{
		/// <summary>
		/// Plays nothing and returns nothing; Unity's Play starts the named clip and returns false
		/// when there is no such clip.
		/// </summary>
		public void Play(string animation) { }
	}

	/// <summary>Unity's frame: Awake and Start for new components, bodies, Update, coroutines, LateUpdate.</summary>
	public static class Player_loop
	{
		internal class Routine { public MonoBehaviour owner; public IEnumerator steps; public float wake; }
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();

		internal static IEnumerable<Component> live() { return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToArray(); }

		public static void frame(float delta = 1 / 60f)
		{
			Time.deltaTime = delta;
			Time.time += delta;
			foreach (var c in live().Where(c => !c.awoken)) { c.awoken = true; call(c, "Awake"); }
			each("Start");
			foreach (var r in live().OfType<Rigidbody>().Where(r => !r.isKinematic)) { r.transform.position += r.velocity * delta; }
			each("Update");
			foreach (var r in routines.ToArray()) {
				if (!r.owner.gameObject.activeInHierarchy) { routines.Remove(r); }
				else if (Time.time >= r.wake) { routines.Remove(r); resume(r); }
			}
			each("LateUpdate");
		}

		/// <summary>Start once for each behaviour not yet started; the other messages only after it.</summary>
		static void each(string message)
		{
			bool start = message == "Start";
			foreach (var b in live().OfType<MonoBehaviour>()) {
				if (b.isActiveAndEnabled && b.started != start) { b.started = true; call(b, message); }
			}
		}

		internal static void resume(Routine r)
		{
			if (!r.steps.MoveNext()) { return; }
			r.wake = r.steps.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
			routines.Add(r);
		}

		/// <summary>Calls the method by name, as Unity sends its messages; an exception is logged, as Unity does.</summary>
		internal static bool call(Component c, string method, params object[] args)
		{
			var m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			int n = m == null ? int.MaxValue : m.GetParameters().Length;
			if (n > args.Length) { return false; }
			try { m.Invoke(c, args.Take(n).ToArray()); }
			catch (TargetInvocationException e) { Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
			return true;
		}
	}
}
