// A plain stand-in for Unity (UnityEngine): game objects, components, scripts and messages,
// renderers, assets, sound and cameras.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>Every live object of type T on an active game object (or every active game object).</summary>
		public static T[] FindObjectsOfType<T>() where T : Object =>
			GameObject.live.Where(g => g.activeSelf).SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();

		public static void Destroy(Object o) => GameObject.live.Remove(o as GameObject);
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object
	{
		internal static readonly List<GameObject> live = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();

		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			live.Add(this);
		}

		public void SetActive(bool value) => activeSelf = value;

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			if (c is Transform t && transform != null)
			{
				// A RectTransform takes the place of the plain Transform, as on a UI object.
				t.position = transform.position;
				t.rotation = transform.rotation;
				t.localScale = transform.localScale;
				components.Remove(transform);
				transform = t;
			}
			components.Add(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		/// <summary>Calls the method of that name, public or not, on every script of this object;
		/// a message that no script receives is reported, as Unity does, and the game goes on.</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (var script in components.OfType<MonoBehaviour>().ToList())
			{
				var m = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m == null || m.GetParameters().Length > 1) continue;
				received = true;
				try
				{
					m.Invoke(script, m.GetParameters().Length == 0 ? null : new[] { value });
				}
				catch (TargetInvocationException e)
				{
					throw e.InnerException;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Console.WriteLine($"SendMessage {methodName} has no receiver! (sent to {name})");
		}
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public void LookAt(Vector3 worldPosition)
		{
			if ((worldPosition - position).sqrMagnitude > 0)
				rotation = Quaternion.LookRotation(worldPosition - position);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}

	public class RectTransform : Transform { }

	public class Behaviour : Component
	{
		public bool enabled = true;
		public bool isActiveAndEnabled => enabled && gameObject.activeSelf;
	}

	public class MonoBehaviour : Behaviour { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public readonly Vector3[] positions = new Vector3[2];
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
	}

	/// <summary>Assets are placeholders that carry only their names.</summary>
	public class Material : Object { }
	public class Sprite : Object { }
	public class AudioClip : Object { }

	public static class AudioListener
	{
		public static float volume = 1;
	}

	/// <summary>The speaker: each sound is one printed line, at the volume it would be heard.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public void Play() => PlayOneShot(clip);
		public void PlayOneShot(AudioClip sound) =>
			Console.WriteLine($"sound {sound?.name} from {name} at volume {volume * AudioListener.volume:0.###}");
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");

		float Tan => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		float Aspect => (float)Screen.width / Screen.height;

		/// <summary>A perspective camera's ray from its position through a point in screen pixels.</summary>
		public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, transform.rotation * new Vector3(
			(2 * position.x / Screen.width - 1) * Tan * Aspect, (2 * position.y / Screen.height - 1) * Tan, 1));

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((p.x / p.z / (Tan * Aspect) + 1) * Screen.width / 2, (p.y / p.z / Tan + 1) * Screen.height / 2, p.z);
		}
	}
}
