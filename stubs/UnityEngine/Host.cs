// A plain stand-in for Unity (UnityEngine): the screen, time, touches, the log, saved
// preferences and quitting, as the host program sets and reads them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Resolution
	{
		public int width, height;
		public override string ToString() => $"{width} x {height} @ 60Hz";
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1048;
		public static int height { get; private set; } = 622;
		public static Resolution currentResolution => new Resolution { width = width, height = height };
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		/// <summary>One physics step a frame, so a frame lasts fixedDeltaTime, scaled.</summary>
		public static float deltaTime => fixedDeltaTime * timeScale;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
		public Vector2 deltaPosition;
	}

	public static class Input
	{
		/// <summary>The fingers on the screen this frame, as the host feeds them.</summary>
		public static Touch[] touches = new Touch[0];
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	/// <summary>Kept in a file of key=value lines: PLAYERPREFS names it, else PlayerPrefs.txt in
	/// the working folder, so preferences survive a restart.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;
		static string Path => Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt";

		static Dictionary<string, int> Values => values ??= File.Exists(Path)
			? File.ReadAllLines(Path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) => Values[key] = value;
		public static void Save() => File.WriteAllLines(Path, Values.Select(p => p.Key + "=" + p.Value));
		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}
	}

	public static class Application
	{
		public static event Action quitting;
		public static void Quit() => quitting?.Invoke();
	}
}
