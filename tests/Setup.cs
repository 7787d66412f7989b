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

	/// <summary>A new scene with nothing stored, launched as the example launches it.</summary>
	public static Scene Launch(int width = 1048, int height = 622)
	{
		PlayerPrefs.DeleteAll();
		var scene = new Scene(width, height);
		scene.Start();
		return scene;
	}
}
