// Stand-in for the Unity engine, which these machines lack: time, input, settings, resources, the
// console and the GUI. The start sets the screen width, each frame's input and the input settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>The frame time times timeScale.</summary>
		public static float deltaTime;
		/// <summary>Scaled seconds since the start.</summary>
		public static float time;
		public static float timeScale = 1;
	}

	public enum KeyCode
	{
		P
	}

	/// <summary>Keys by the engine's names ("a", "left shift", "space"). Axes and buttons read the
	/// project's input settings, Engine.axes.</summary>
	public static class Input
	{
		internal static HashSet<string> held = new HashSet<string>();
		internal static HashSet<string> last = new HashSet<string>();
		public static Touch[] touches = new Touch[0];

		/// <summary>No accelerometer here.</summary>
		public static Vector3 acceleration { get { return Vector3.zero; } }

		public static bool GetKey(string name)
		{
			return held.Contains(name);
		}

		public static bool GetKey(KeyCode key)
		{
			return GetKey(key.ToString().ToLowerInvariant());
		}

		public static bool GetKeyDown(string name)
		{
			return held.Contains(name) && !last.Contains(name);
		}

		public static bool GetKeyUp(string name)
		{
			return !held.Contains(name) && last.Contains(name);
		}

		/// <summary>-1, 0 or 1 from the axis' negative and positive keys.</summary>
		public static float GetAxis(string axisName)
		{
			string[] sides = Engine.axes[axisName].Split('/');
			return Held(sides[sides.Length - 1]) - (sides.Length > 1 ? Held(sides[0]) : 0);
		}

		public static bool GetButton(string buttonName)
		{
			string[] sides = Engine.axes[buttonName].Split('/');
			return Held(sides[sides.Length - 1]) == 1;
		}

		static int Held(string keys)
		{
			return keys.Split(',').Any(held.Contains) ? 1 : 0;
		}
	}

	public static class Application
	{
		/// <summary>Also sets the frame time; 60 frames a second while it is not set.</summary>
		public static int targetFrameRate = -1;

		/// <summary>Unloads the scene and loads scene index of the build list at the end of the frame.</summary>
		public static void LoadLevel(int index)
		{
			Engine.level = index;
		}
	}

	public static class QualitySettings
	{
		internal static int level = 5;

		public static string[] names
		{
			get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; }
		}

		/// <summary>0, 0, 1, 2, 3, 4 pixel lights from Fastest to Fantastic.</summary>
		public static int pixelLightCount { get { return Math.Max(0, level - 1); } }

		public static void SetQualityLevel(int index)
		{
			level = index;
		}
	}

	public static class Screen
	{
		public static int width = 1024;
	}

	public static class RenderSettings
	{
		public static bool fog;
	}

	public static class Resources
	{
		/// <summary>The asset at that path, without extension, under the Resources folder of the game's
		/// build output, or null. The game's only resources are sounds.</summary>
		public static Object Load(string path)
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			if(!Directory.Exists(folder) || Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Length == 0)
				return null;
			return new AudioClip { name = Path.GetFileName(path) };
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class GUI
	{
		public static GUISkin skin;

		/// <summary>Kept in Engine.labels until the next frame's OnGUI.</summary>
		public static void Label(Rect position, string text)
		{
			Engine.labels.Add(text);
		}
	}
}
