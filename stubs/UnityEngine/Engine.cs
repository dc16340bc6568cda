// A plain stand-in for the Unity engine (not Unity): the host's frame loop, time, input, 2D physics, loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public double wake;
		}

		internal static double now;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(Object obj, double due)> destroys = new List<(Object, double)>();
		static List<Routine> routines = new List<Routine>();
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		// Builds the scene's objects; Application.LoadLevel calls it again.
		public static Action builder;

		public static void Load()
		{
			objects.Clear();
			destroys.Clear();
			routines.Clear();
			contacts.Clear();
			builder();
		}

		// Takes an object and its children out of the scene: only its copies are found, updated or hit.
		public static GameObject Prefab(GameObject go)
		{
			objects.RemoveAll(g => go.transform.Hierarchy().Contains(g.transform));
			return go;
		}

		internal static IEnumerable<GameObject> Live() => objects.Where(g => g.activeInHierarchy);

		static List<T> All<T>() => Live().SelectMany(g => g.components.OfType<T>()).ToList();

		// One frame: pending Starts, a fixed step of 0.02 s unless time is frozen, Update, coroutines, destroys.
		public static void Step()
		{
			Time.deltaTime = 0.02f * Time.timeScale;
			now += Time.deltaTime;
			foreach (MonoBehaviour b in All<MonoBehaviour>().Where(b => b.enabled && !b.started))
			{
				b.started = true;
				Send(b, "Start");
			}
			if (Time.timeScale > 0)
			{
				Call("FixedUpdate");
				All<Rigidbody2D>().ForEach(rb => rb.transform.position += (Vector3)(rb.velocity * 0.02f));
				Touch();
			}
			Call("Update");
			routines.Where(r => r.wake <= now + 1e-4).ToList().ForEach(Resume);
			foreach (var d in destroys.Where(d => d.due <= now + 1e-4).ToList())
			{
				destroys.Remove(d);
				Kill(d.obj);
			}
			Input.EndFrame();
		}

		static void Call(string message) => All<MonoBehaviour>().Where(b => b.enabled && b.started).ToList().ForEach(b => Send(b, message));

		// Every overlapping pair: trigger enter once, stay while they overlap, exit when they part; without a
		// trigger, collision enter once. Both objects' scripts are told.
		static void Touch()
		{
			List<Collider2D> colliders = All<Collider2D>();
			List<Vector2[]> boxes = colliders.Select(c => c.Corners()).ToList();
			var touching = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					if (!Overlap(boxes[i], boxes[j]))
					{
						continue;
					}
					bool trigger = a.isTrigger || b.isTrigger, was = contacts.Contains((a, b));
					touching.Add((a, b));
					Tell(a, b, trigger ? (was ? "OnTriggerStay2D" : "OnTriggerEnter2D") : (was ? null : "OnCollisionEnter2D"));
				}
			}
			foreach (var (a, b) in contacts.Except(touching).Where(p => p.Item1.isTrigger || p.Item2.isTrigger).ToList())
			{
				Tell(a, b, "OnTriggerExit2D");
			}
			contacts = touching;
		}

		// Boxes are tested on the separating axes of both boxes' edges.
		static bool Overlap(Vector2[] p, Vector2[] q) =>
			new[] { p[1] - p[0], p[2] - p[1], q[1] - q[0], q[2] - q[1] }.All(n => Span(p, n, q) && Span(q, n, p));

		static bool Span(Vector2[] corners, Vector2 n, Vector2[] other) =>
			corners.Max(c => c.x * n.x + c.y * n.y) >= other.Min(c => c.x * n.x + c.y * n.y);

		static void Tell(Collider2D a, Collider2D b, string message)
		{
			if (message != null)
			{
				bool collision = message == "OnCollisionEnter2D";
				a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => Send(s, message, collision ? new Collision2D() : b));
				b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => Send(s, message, collision ? new Collision2D() : a));
			}
		}

		// Calls a script's message by name, as Unity does; an exception is written to standard error.
		static void Send(MonoBehaviour script, string message, params object[] args)
		{
			MethodInfo m = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				m?.Invoke(script, args);
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine(e.InnerException);
			}
		}

		internal static void Resume(Routine r)
		{
			routines.Remove(r);
			try
			{
				if (r.steps.MoveNext())
				{
					r.wake = now + ((r.steps.Current as WaitForSeconds)?.seconds ?? 0);
					routines.Add(r);
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
			}
		}

		static void Kill(Object obj)
		{
			if (obj is Component c)
			{
				c.gameObject.components = c.gameObject.components.Where(x => x != c).ToArray();
				routines.RemoveAll(r => r.owner == c);
				return;
			}
			Transform t = ((GameObject)obj).transform;
			List<GameObject> gone = t.Hierarchy().Select(x => x.gameObject).ToList();
			objects.RemoveAll(gone.Contains);
			routines.RemoveAll(r => gone.Contains(r.owner.gameObject));
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime;
		public static float time => (float)Engine.now;
	}

	public enum KeyCode { Escape, P }

	// Set by the host: the axes held, the keys pressed this frame, the left button and the cursor.
	public static class Input
	{
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static bool mouseHeld;
		public static Vector3 mousePosition;
		static bool mouseWasHeld;

		public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		public static bool GetMouseButton(int button) => mouseHeld;
		public static bool GetMouseButtonDown(int button) => mouseHeld && !mouseWasHeld;
		public static bool GetMouseButtonUp(int button) => !mouseHeld && mouseWasHeld;

		internal static void EndFrame()
		{
			keysDown.Clear();
			mouseWasHeld = mouseHeld;
		}
	}

	public static class Application
	{
		// Set by Quit; the host ends its run.
		public static bool quitRequested;
		public static int loadedLevel => 0;
		public static void LoadLevel(int index) => Engine.Load();
		public static void Quit() => quitRequested = true;
	}

	public static class Physics2D
	{
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
		}
	}
}
