/*
 * Turns each text command into scene work: finger commands set Input.touches and run frames, set
 * changes a toggle or slider, show and balls print objects through Describe, and any other word
 * goes to Scene.Press as a button name.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part: builds the scene (screen size from the arguments, 1048 x 622 by default),
/// calls Start, then reads one command a line from standard input and shows what is on screen as
/// text. It ends at the end of its input or on Application.Quit.
/// </summary>
public static class Program
{
	/// <summary>
	/// The simulated finger's screen position, kept between commands so that drag, hold and lift
	/// continue from where the last touch left it.
	/// </summary>
	static Vector2 finger;

	public static void Main(string[] args)
	{
		// Makes float parsing, and the numbers that Describe prints, use a dot whatever the
		// machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		var scene = args.Length == 2 ? new Scene(int.Parse(args[0]), int.Parse(args[1])) : new Scene();
		bool quit = false;
		Application.quitting += () => quit = true;
		scene.Start();
		string line;
		while (!quit && (line = Console.ReadLine()) != null)
		{
			var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// Blank lines, and lines whose first word starts with #, are skipped without an echo.
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			try
			{
				Run(scene, w);
			}
			catch (Exception e)
			{
				// Reflection calls such as Press wrap a script's exception, so the inner message
				// is shown instead. A missing argument also ends up here, and the loop goes on.
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
		}
		if (quit) Console.WriteLine("Application.Quit: the program ends");
	}

	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	static void Run(Scene scene, string[] w)
	{
		switch (w[0])
		{
		case "frames": scene.Frames(int.Parse(w[1])); break;
		case "down": Touch(scene, TouchPhase.Began, new Vector2(F(w[1]), F(w[2])), 1); break;
		case "drag": Touch(scene, TouchPhase.Moved, new Vector2(F(w[1]), F(w[2])), 1); break;
		case "hold": Touch(scene, TouchPhase.Stationary, new Vector2(0, 0), int.Parse(w[1])); break;
		case "lift":
			Touch(scene, TouchPhase.Ended, new Vector2(0, 0), 1);
			// Clearing the touches after the Ended frame means later frames see no finger.
			Input.touches = new Touch[0];
			break;
		case "set":
			var o = scene[w[1]];
			// Any word other than on or true turns a toggle off. An object without a toggle is
			// treated as a slider, which Get adds if it is missing.
			if (o.GetComponent<Toggle>() is Toggle t) t.isOn = w[2] == "on" || w[2] == "true";
			else scene.Get<Slider>(w[1]).value = F(w[2]);
			break;
		case "show":
			foreach (var name in w.Skip(1)) Console.WriteLine(Describe(scene[name]));
			break;
		case "balls":
			foreach (var name in new[] { "CueBall", "stecca", "camera1" }.Concat(Enumerable.Range(1, 15).Select(i => "Ball" + i)))
				Console.WriteLine(Describe(scene[name]));
			break;
		case "volume": Console.WriteLine("AudioListener.volume " + AudioListener.volume); break;
		default: scene.Press(w[0], w.Length > 1 ? w[1] : null); break;
		}
	}

	/// <summary>Feeds one finger for n frames: deltaPosition is the move, position follows it.</summary>
	public static void Touch(Scene scene, TouchPhase phase, Vector2 at, int frames)
	{
		Vector2 delta = phase == TouchPhase.Moved ? at : new Vector2(0, 0);
		// Began sets the position and other phases add delta. For example, down 100 200 gives
		// (100, 200); then drag 10 -5 gives delta (10, -5) and position (110, 195). Hold and lift
		// leave the position unchanged.
		finger = phase == TouchPhase.Began ? at : finger + delta;
		Input.touches = new[] { new Touch { phase = phase, position = finger, deltaPosition = delta } };
		scene.Frames(frames);
	}

	/// <summary>One line: what an object shows, and where it is.</summary>
	public static string Describe(GameObject o)
	{
		var s = o.name + (o.activeSelf ? "" : " (inactive)");
		if (o.GetComponent<Text>() is Text t) s += $" text{(t.enabled ? "" : " (hidden)")} \"{t.text.Replace("\n", "\\n")}\"";
		if (o.GetComponent<Image>() is Image i) s += $" image {(i.enabled ? "shown" : "hidden")}{(i.sprite != null ? " " + i.sprite.name : "")}";
		if (o.GetComponent<Toggle>() is Toggle g) s += " toggle " + (g.isOn ? "on" : "off");
		if (o.GetComponent<Slider>() is Slider sl) s += " value " + sl.value;
		if (o.GetComponent<Camera>() is Camera c) s += $" camera {(c.enabled ? "on" : "off")} fov {c.fieldOfView}";
		if (o.GetComponent<Renderer>() is Renderer r) s += $" {(r.enabled ? "shown" : "hidden")}{(r.material != null ? " " + r.material.name : "")}";
		if (o.GetComponent<LineRenderer>() is LineRenderer l) s += $" from {l.positions[0]} to {l.positions[1]}";
		if (o.GetComponent<Rigidbody>() is Rigidbody b) s += $" speed {b.velocity.magnitude:0.##}";
		// Only objects with a collider get a screen point, and only while an enabled main camera
		// exists. The cast drops the depth.
		if (Camera.main is Camera main && o.GetComponent<Collider>() != null) s += $" on screen {(Vector2)main.WorldToScreenPoint(o.transform.position)}";
		return s + $" at {o.transform.position} scale {o.transform.localScale}";
	}
}
