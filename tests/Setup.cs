using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Setup
{
	/// <summary>The tests keep their preferences in a file of their own, and share one scene at a time.</summary>
	[ModuleInitializer]
	internal static void Init() =>
		Environment.SetEnvironmentVariable("PLAYERPREFS", Path.Combine(Path.GetTempPath(), $"biliardo-tests-{Environment.ProcessId}.txt"));

	/// <summary>A new scene launched as the example launches it, with only what `stored` stores.</summary>
	public static Scene Launch(int width = 1048, int height = 622, params (string key, int value)[] stored)
	{
		PlayerPrefs.DeleteAll();
		foreach (var (key, value) in stored) PlayerPrefs.SetInt(key, value);
		var scene = new Scene(width, height);
		scene.Start();
		return scene;
	}

	/// <summary>A game started from the menu, with the cue given as the controller gives it.</summary>
	public static Scene Cue(int abilita)
	{
		var scene = Launch();
		scene.Press("Play");
		scene.Press("NewAbilitaStecca", abilita.ToString());
		scene.Frame();
		return scene;
	}

	/// <summary>Where the object is on the screen, seen by the camera in use.</summary>
	public static Vector2 OnScreen(Scene scene, string name, string camera = "MainCamera") =>
		scene.Get<Camera>(camera).WorldToScreenPoint(scene[name].transform.position);

	/// <summary>What the program prints while it runs.</summary>
	public static string Output(Action run)
	{
		var old = Console.Out;
		var text = new StringWriter();
		Console.SetOut(text);
		try { run(); } finally { Console.SetOut(old); }
		return text.ToString();
	}
}
