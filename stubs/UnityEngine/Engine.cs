// Stand-in for the Unity engine's player loop and services (frames, messages, triggers, coroutines,
// scene loading, Time, Input, Application, Debug, Gizmos). A host program registers the scene
// builders in Engine.scenes, sets Input and calls Engine.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static List<GameObject> objects = new List<GameObject>();
		internal static string pendingLevel;
		internal static float time;
		internal static List<(GameObject target, float due)> destroys = new List<(GameObject, float)>();
		static List<(MonoBehaviour owner, IEnumerator routine, float due)> coroutines = new List<(MonoBehaviour, IEnumerator, float)>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>Takes the object and its children out of the scene, to be copied by Instantiate.</summary>
		public static GameObject Prefab(GameObject g)
		{
			objects.Remove(g);
			foreach(Transform child in g.transform.children)
			{
				Prefab(child.gameObject);
			}
			return g;
		}

		public static void Frame(float deltaTime)
		{
			if(pendingLevel != null)
			{
				Load();
			}
			Time.deltaTime = deltaTime;
			time += deltaTime;
			// Awake reaches objects made since the last frame only at the start of this one,
			// unlike Unity, which calls it inside Instantiate or AddComponent on an active object.
			Send("Awake", b => !b.awoken && (b.awoken = true));
			Send("Start", b => b.enabled && !b.started && (b.started = true));
			Contacts();
			Send("Update", b => b.started && b.enabled);
			foreach(var c in coroutines.ToArray())
			{
				if(c.due <= time)
				{
					coroutines.Remove(c);
					if(c.owner.gameObject.activeInHierarchy) Resume(c.owner, c.routine);
				}
			}
			Send("LateUpdate", b => b.started && b.enabled);
			foreach(var d in destroys.ToArray())
			{
				if(d.due <= time)
				{
					destroys.Remove(d);
					Object.Destroy(d.target);
				}
			}
		}

		static void Load()
		{
			string level = pendingLevel;
			pendingLevel = null;
			for(GameObject g; (g = objects.FirstOrDefault(o => !o.kept && o.transform.parent == null)) != null;)
			{
				Object.Destroy(g);
			}
			Application.loadedLevelName = level;
			scenes[level]();
		}

		static void Send(string message, Func<MonoBehaviour, bool> when)
		{
			foreach(GameObject g in objects.ToArray())
			{
				foreach(MonoBehaviour b in g.GetComponents<MonoBehaviour>())
				{
					if(g.activeInHierarchy && when(b)) Call(b, message);
				}
			}
		}

		internal static void Call(MonoBehaviour b, string message, params object[] args)
		{
			MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(m != null) m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			if(routine.MoveNext())
			{
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				coroutines.Add((owner, routine, time + (wait == null ? 0 : wait.seconds)));
			}
		}

		/// <summary>Each pair of colliders that begins to overlap gets OnTriggerEnter2D on both sides.</summary>
		static void Contacts()
		{
			Collider2D[] all = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToArray();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for(int i = 0; i < all.Length; i++)
			{
				for(int j = i + 1; j < all.Length; j++)
				{
					Collider2D a = all[i], b = all[j];
					// Overlap is between circles of radius × localScale.x with no Rigidbody2D
					// needed, and no exit or stay messages follow, unlike Unity.
					if(Vector2.Distance(a.transform.position, b.transform.position) >= a.radius * a.transform.localScale.x + b.radius * b.transform.localScale.x) continue;
					now.Add((a, b));
					if(!touching.Contains((a, b)) && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
					{
						Enter(a, b);
						Enter(b, a);
					}
				}
			}
			touching = now;
		}

		static void Enter(Collider2D self, Collider2D other)
		{
			foreach(MonoBehaviour b in self.gameObject.GetComponents<MonoBehaviour>())
			{
				Call(b, "OnTriggerEnter2D", other);
			}
		}
	}

	public static class Time {
		public static float deltaTime;
	}

	public static class Input {
		/// <summary>Set by the host.</summary>
		public static bool leftButton;
		public static Vector3 mousePosition;

		/// <summary>
		/// Only button 0 can read as held, unlike Unity, which reports every mouse button.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && leftButton; }
	}

	public static class Application {
		public static string loadedLevelName;

		/// <summary>The scene is loaded at the start of the next frame.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	/// <summary>Only the editor draws gizmos, so nothing is drawn.</summary>
	public static class Gizmos {
		public static Color color;

		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
