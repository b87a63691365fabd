// Stand-in for the game engine (UnityEngine): the frame loop that the host runs, coroutines,
// input, time, the screen and the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The host's side of the stand-in: runs frames and empties the scene.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<Routine> routines = new List<Routine>();
		private static int frame;

		internal class Routine
		{
			public IEnumerator body;
			public int frame;
			public float resumeTime;
		}

		public static void Clear()
		{
			objects.Clear();
			routines.Clear();
			frame = 0;
			Time.time = 0;
			Input.held.Clear();
			Input.EndFrame();
		}

		/// <summary>
		/// Each frame: Awake then Start for what is new, a physics step, Update, coroutines, the end
		/// of the frame; then time moves on.
		/// </summary>
		public static void RunFrames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				List<Component> components = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();
				foreach (Component component in components.Where(c => !c.awoken))
				{
					component.awoken = true;
					Call(component, "Awake");
				}
				foreach (Component component in components.Where(c => !c.started))
				{
					component.started = true;
					Call(component, "Start");
				}
				foreach (Rigidbody2D body in components.OfType<Rigidbody2D>().Where(b => !b.isKinematic))
				{
					body.Step(Time.fixedDeltaTime);
				}
				foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().Where(b => b.gameObject.activeInHierarchy))
				{
					Call(behaviour, "Update");
				}
				foreach (Routine routine in routines.FindAll(r => !(r.body.Current is WaitForEndOfFrame) && r.frame < frame && Time.time >= r.resumeTime))
				{
					Resume(routine);
				}
				foreach (Routine routine in routines.FindAll(r => r.body.Current is WaitForEndOfFrame))
				{
					Resume(routine);
				}
				frame++;
				Time.time += Time.fixedDeltaTime;
				Input.EndFrame();
			}
		}

		internal static object Call(Component component, string methodName)
		{
			MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return method?.Invoke(component, null);
		}

		/// <summary>
		/// Runs a coroutine up to its next yield and keeps it while it has more to do.
		/// </summary>
		internal static void Resume(Routine routine)
		{
			routines.Remove(routine);
			if (routine.body.MoveNext())
			{
				routine.frame = frame;
				routine.resumeTime = Time.time + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
				routines.Add(routine);
			}
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame
	{
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float fixedDeltaTime => 0.02f;
	}

	public static class Input
	{
		/// <summary>
		/// The buttons that the host holds down, by name.
		/// </summary>
		public static readonly HashSet<string> held = new HashSet<string>();
		private static HashSet<string> heldLastFrame = new HashSet<string>();

		public static bool GetButton(string buttonName)
		{
			return held.Contains(buttonName);
		}

		public static bool GetButtonDown(string buttonName)
		{
			return held.Contains(buttonName) && !heldLastFrame.Contains(buttonName);
		}

		internal static void EndFrame()
		{
			heldLastFrame = new HashSet<string>(held);
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message, Object context)
		{
			Console.Error.WriteLine(message);
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 direction)
		{
		}
	}
}
