using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Unity's part: builds the game's scene in code, calls each script's Start once and Update every
/// frame after a physics step.
/// </summary>
public class Scene
{
	readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
	readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
	readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
	readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

	public Scene(int width = 1048, int height = 622)
	{
		foreach (var old in Object.FindObjectsOfType<GameObject>()) Object.Destroy(old);
		Screen.SetResolution(width, height, true);
		// One unit is about 3.6 cm (a ball's 0.8 radius), so gravity in these units is 275.
		Physics.gravity = new Vector3(0, -275, 0);
		Time.timeScale = 1;
		Input.touches = new Touch[0];
		BuildTable();
		BuildCueAndCameras();
		foreach (var panel in new[] { "settForm", "statTable", "dosa", "zoomer", "mirino" }) Panel(panel);
		Add<SettingsPos>("settForm"); Add<StatsPos>("statTable"); Add<SliderPos>("dosa"); Add<ZoomerPos>("zoomer"); Add<MirinoPos>("mirino");
		Panel("impatto");
		Add<GControl>("GControl");
		Add<MenuScript>("Menu");
		foreach (var script in scripts.ToList()) Wire(script);
		Get<Slider>("dosa").value = 0.5f;
		Get<Slider>("zoomer").value = 60;
		foreach (var off in new[] { "MenuStop", "StatoP", "questionDialog" }) this[off].SetActive(false);
		Get<Image>("GameOver").enabled = false;
	}

	public GameObject this[string name] => objects.TryGetValue(name, out var o) ? o : objects[name] = new GameObject(name);

	public T Get<T>(string name) where T : Component => (T)Component(this[name], typeof(T));

	static Component Component(GameObject o, Type type) => o.GetComponent(type) ?? o.AddComponent(type);

	GameObject Obj(string name, Vector3 position, Vector3 scale, params Type[] components)
	{
		var o = this[name];
		o.transform.position = position;
		o.transform.localScale = scale;
		foreach (var t in components) Component(o, t);
		return o;
	}

	T Add<T>(string name) where T : MonoBehaviour
	{
		var script = Get<T>(name);
		scripts.Add(script);
		return script;
	}

	void Alias(string name, params string[] aliases)
	{
		foreach (var a in aliases) objects[a] = this[name];
	}

	void Panel(string name) => Obj(name, new Vector3(Screen.width / 2f, Screen.height / 2f, 0), new Vector3(1, 1, 1), typeof(RectTransform), typeof(Image));

	/// <summary>Sets every public field of a script to the scene object (or its component) of that
	/// name; sprites, materials and sounds are blank placeholders with names.</summary>
	void Wire(MonoBehaviour script)
	{
		foreach (var f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.FieldType == typeof(GameObject)) f.SetValue(script, this[f.Name]);
			else if (typeof(Component).IsAssignableFrom(f.FieldType)) f.SetValue(script, Component(this[f.Name], f.FieldType));
			else if (typeof(Object).IsAssignableFrom(f.FieldType))
			{
				if (!assets.TryGetValue(f.Name, out var asset))
				{
					asset = assets[f.Name] = (Object)Activator.CreateInstance(f.FieldType);
					asset.name = f.Name;
				}
				f.SetValue(script, asset);
			}
		}
	}

	// The table runs along x: the bed's top is at y -59.98, a ball's centre at -59.18; cushions stand
	// outside the bed's edges with mouths at the corners and the middles of the long sides, where a
	// ball rolls off the bed into a pocket and falls below -64.
	public const float Head = 11.3f, Foot = -40.1f, Near = -5.8f, Far = 19.8f, Mid = (Head + Foot) / 2, Side = (Near + Far) / 2, BallY = -59.18f;

	void BuildTable()
	{
		Obj("bed", new Vector3(Mid, BallY - 1.3f, Side), new Vector3(Head - Foot, 1, Far - Near), typeof(MeshRenderer), typeof(BoxCollider));
		float m = 2.4f, w = 1.5f;
		var cushions = new[]
		{
			(Head + w / 2, Side, w, Far - Near - 2 * m), (Foot - w / 2, Side, w, Far - Near - 2 * m),
			((Foot + m + Mid - m / 2) / 2, Near - w / 2, Mid - m / 2 - Foot - m, w), ((Mid + m / 2 + Head - m) / 2, Near - w / 2, Head - m - Mid - m / 2, w),
			((Foot + m + Mid - m / 2) / 2, Far + w / 2, Mid - m / 2 - Foot - m, w), ((Mid + m / 2 + Head - m) / 2, Far + w / 2, Head - m - Mid - m / 2, w),
		};
		for (int i = 0; i < cushions.Length; i++)
		{
			var (x, z, sx, sz) = cushions[i];
			Obj("cushion" + (i + 1), new Vector3(x, BallY, z), new Vector3(sx, 1.6f, sz), typeof(MeshRenderer), typeof(BoxCollider));
		}
		var pockets = new[] { (Head, Near), (Head, Far), (Foot, Near), (Foot, Far), (Mid, Near), (Mid, Far) };
		for (int i = 0; i < pockets.Length; i++)
		{
			var (x, z) = pockets[i];
			Obj("Pocket" + (i + 1), new Vector3(x == Mid ? x : x + Math.Sign(x - Mid) * 4, -62, z + Math.Sign(z - Side) * 4), new Vector3(3, 8, 3), typeof(BoxCollider));
		}
		// The frame round the table, beyond the pockets.
		float fx = Head - Foot + 16, fz = Far - Near + 16;
		Obj("frame1", new Vector3(Head + 8, BallY, Side), new Vector3(2, 10, fz), typeof(BoxCollider));
		Obj("frame2", new Vector3(Foot - 8, BallY, Side), new Vector3(2, 10, fz), typeof(BoxCollider));
		Obj("frame3", new Vector3(Mid, BallY, Near - 8), new Vector3(fx, 10, 2), typeof(BoxCollider));
		Obj("frame4", new Vector3(Mid, BallY, Far + 8), new Vector3(fx, 10, 2), typeof(BoxCollider));
		// The rack: apex on the foot spot, rows toward the foot, the 8 in the middle of the third row.
		int[] order = { 1, 9, 2, 10, 8, 3, 11, 4, 12, 5, 13, 6, 14, 7, 15 };
		float gap = 1.62f, apex = Foot + (Head - Foot) / 4;
		for (int row = 0, k = 0; row < 5; row++)
			for (int j = 0; j <= row; j++, k++)
				Ball("Ball" + order[k], order[k], new Vector3(apex - row * gap * 0.866f, BallY, Side + (j - row / 2f) * gap));
		Ball("CueBall", 0, new Vector3(5, BallY, Side));
		Alias("CueBall", "boccino", "CueBody");
	}

	void Ball(string name, int number, Vector3 position)
	{
		var ball = Obj(name, position, new Vector3(1.6f, 1.6f, 1.6f), typeof(MeshRenderer), typeof(SphereCollider), typeof(Rigidbody), typeof(AudioSource));
		ball.GetComponent<MeshRenderer>().material = new Material { name = number.ToString("00") };
		ball.GetComponent<Rigidbody>().drag = 0.7f;
		ball.GetComponent<AudioSource>().clip = new AudioClip { name = "click" };
		Add<SleepAngolar>(name);
	}

	void BuildCueAndCameras()
	{
		var ball = this["CueBall"].transform.position;
		Obj("stecca", ball + new Vector3(1.6f, 0, 0), new Vector3(1, 1, 1), typeof(MeshRenderer));
		Add<Tiro>("stecca");
		foreach (var line in new[] { "raggio", "AimLine", "TrajectoryLine", "SecondaryLine" }) Obj(line, Vector3.zero, new Vector3(1, 1, 1), typeof(LineRenderer));
		Obj("circle", Vector3.zero, new Vector3(1.6f, 1.6f, 1.6f), typeof(MeshRenderer));
		// Dx (main) from the head's near corner, Sx from the foot's far corner, Top straight down,
		// and the close-up on camera1, which Tiro keeps behind the cue ball.
		Camera(Obj("MainCamera", new Vector3(Head + 14, -40, Near - 14), new Vector3(1, 1, 1)), new Vector3(Mid + 10, -60, Far - 4), Vector3.up, true).gameObject.tag = "MainCamera";
		Camera(Obj("SideCamera", new Vector3(Foot - 14, -40, Far + 14), new Vector3(1, 1, 1)), new Vector3(Mid - 10, -60, Near + 4), Vector3.up, false);
		Camera(Obj("FollowCamera", new Vector3(Mid, 0, Side), new Vector3(1, 1, 1)), new Vector3(Mid, -60, Side), new Vector3(0, 0, 1), false);
		Camera(Obj("camera1", ball + new Vector3(1.6f, 0, 0), new Vector3(1, 1, 1)), ball, Vector3.up, false);
		Alias("camera1", "viewcam");
	}

	Camera Camera(GameObject o, Vector3 target, Vector3 up, bool enabled)
	{
		o.transform.rotation = Quaternion.LookRotation(target - o.transform.position, up);
		var cam = (Camera)Component(o, typeof(Camera));
		cam.enabled = enabled;
		return cam;
	}

	static void Call(MonoBehaviour script, string method) =>
		script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);

	/// <summary>Start, once, for the scripts of active objects, in the order the scene was built.</summary>
	public void Start()
	{
		foreach (var s in scripts.Where(s => s.isActiveAndEnabled && started.Add(s)).ToList()) Call(s, "Start");
	}

	/// <summary>One frame: a physics step (none while paused), then Update on every active script.</summary>
	public void Frame()
	{
		if (Time.timeScale > 0) Physics.Simulate(Time.fixedDeltaTime);
		Start();
		foreach (var s in scripts.Where(s => s.isActiveAndEnabled).ToList()) Call(s, "Update");
	}

	public void Frames(int n)
	{
		for (int i = 0; i < n; i++) Frame();
	}

	/// <summary>Presses a button: calls the public method of that name on the script that has it.</summary>
	public void Press(string method, string argument = null)
	{
		foreach (var s in scripts)
		{
			var m = s.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (m == null) continue;
			var p = m.GetParameters();
			m.Invoke(s, p.Length == 0 ? null : new[] { Convert.ChangeType(argument, p[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) });
			return;
		}
		throw new ArgumentException("no button calls " + method);
	}
}
