// Stand-in for the Unity engine (UnityEngine), which cannot run here: not a rebuild, no renderer and
// no physics, only the members that src/ calls. The start (start/Host.cs) runs its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		
		/// <summary>
		/// Makes a live copy of a GameObject, named "NAME(Clone)", at the given place.
		/// </summary>
		static public Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var copy = new GameObject(original.name + "(Clone)");
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach(var c in ((GameObject)original).components.Where(c => !(c is Transform)))
			{
				var k = (Component)c.MemberwiseClone();
				k.gameObject = copy;
				copy.components.Add(k);
			}
			return copy;
		}
	}
	
	public class GameObject : Object
	{
		/// <summary>
		/// Every object of the loaded scene, in the order made.
		/// </summary>
		static public List<GameObject> live = new List<GameObject>();
		public List<Component> components = new List<Component>();
		public Transform transform;
		public bool started;
		
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			live.Add(this);
		}
		
		public Camera camera => GetComponent<Camera>();
		
		static public GameObject Find(string name) => live.Find(g => g.name == name);
		
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		
		public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);
		
		/// <summary>
		/// Calls the public method of that name on each component that has one.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach(var c in components.ToArray())
			{
				var m = c.GetType().GetMethod(methodName);
				if(m != null)
				{
					m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value });
				}
			}
		}
	}
	
	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.GetComponent<Rigidbody>();
		public Light light => gameObject.GetComponent<Light>();
		public AudioSource audio => gameObject.GetComponent<AudioSource>();
		public Camera camera => gameObject.camera;
	}
	
	public class Behaviour : Component
	{
		public bool enabled = true;
	}
	
	public class Coroutine
	{
		public IEnumerator routine;
		public float wait;
	}
	
	public class MonoBehaviour : Behaviour
	{
		static public List<Coroutine> running = new List<Coroutine>();
		
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { routine = routine };
			running.Add(c);
			Step(c);
			return c;
		}
		
		/// <summary>
		/// Runs a coroutine to its next yield, and ends it when it has none.
		/// </summary>
		static public void Step(Coroutine c)
		{
			if(c.routine.MoveNext())
			{
				c.wait = c.routine.Current is WaitForSeconds w ? w.seconds : 0;
			}
			else
			{
				running.Remove(c);
			}
		}
	}
	
	public class WaitForSeconds
	{
		public float seconds;
		
		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
	
	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
		
		public Quaternion localRotation
		{
			get => rotation;
			set => rotation = value;
		}
		
		/// <summary>
		/// Turns the position by angle degrees about the axis through point.
		/// </summary>
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var k = axis / (float)Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
			var v = position - point;
			var a = angle * Math.PI / 180;
			var c = (float)Math.Cos(a);
			var s = (float)Math.Sin(a);
			var across = new Vector3(k.y * v.z - k.z * v.y, k.z * v.x - k.x * v.z, k.x * v.y - k.y * v.x);
			var along = k * ((k.x * v.x + k.y * v.y + k.z * v.z) * (1 - c));
			position = point + v * c + across * s + along;
		}
	}
	
	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}
	
	public class Light : Behaviour
	{
		public float intensity = 1;
	}
	
	public class AudioSource : Behaviour
	{
		public float pitch = 1;
		public bool isPlaying;
		
		public void Play() => isPlaying = true;
		
		public void Pause() => isPlaying = false;
	}
	
	public class Camera : Behaviour
	{
	}
	
	public class Material : Object
	{
	}
	
	public class Collision
	{
		public GameObject gameObject;
	}
	
	public struct Vector2
	{
		public float x;
		public float y;
		
		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}
	
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;
		
		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
		
		static public Vector3 zero => new Vector3(0, 0, 0);
		
		static public Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		static public Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		static public Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		static public Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
	}
	
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;
	}
	
	public struct Touch
	{
		public Vector2 position;
	}
	
	/// <summary>
	/// The keys held and the fingers down, as the start sets them.
	/// </summary>
	public class Input
	{
		static public List<string> keys = new List<string>();
		static public List<Touch> touches = new List<Touch>();
		
		static public bool GetKey(string name) => keys.Contains(name);
		
		static public int touchCount => touches.Count;
		
		static public Touch GetTouch(int index) => touches[index];
	}
	
	public class Time
	{
		static public float frame = 0.02f;
		static public float timeScale = 1;
		
		static public float deltaTime => frame * timeScale;
	}
	
	public class Screen
	{
		static public int width = 800;
		static public int height = 480;
	}
	
	public class SystemInfo
	{
		static public string operatingSystem = Environment.OSVersion.ToString();
	}
	
	public class Random
	{
		static System.Random random = new System.Random();
		
		static public float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}
	
	/// <summary>
	/// Keeps each key as a line "key=value" in a plain text file in the working folder.
	/// </summary>
	public class PlayerPrefs
	{
		static public string file = "PlayerPrefs.txt";
		
		static public string[] Lines() => File.Exists(file) ? File.ReadAllLines(file) : new string[0];
		
		static public int GetInt(string key)
		{
			var line = Lines().FirstOrDefault(l => l.StartsWith(key + "="));
			return line == null ? 0 : int.Parse(line.Substring(key.Length + 1));
		}
		
		static public void SetInt(string key, int value)
		{
			File.WriteAllLines(file, Lines().Where(l => !l.StartsWith(key + "=")).Append(key + "=" + value).OrderBy(l => l));
		}
	}
	
	public class Application
	{
		/// <summary>
		/// The scene to load at the end of this frame, if any.
		/// </summary>
		static public string level;
		
		static public void LoadLevel(string name) => level = name;
	}
	
	public class GUIStyle
	{
		public int fontSize;
	}
	
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;
		
		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}
	
	/// <summary>
	/// Records what each frame draws. A Button is pressed when the pending click lies in its rect.
	/// </summary>
	public class GUI
	{
		static public List<string> drawn = new List<string>();
		static public Vector2? click;
		
		static public void Label(Rect position, string text, GUIStyle style) => Draw("Label", position, text);
		
		static public void Box(Rect position, string text, GUIStyle style) => Draw("Box", position, text);
		
		static public bool Button(Rect position, string text, GUIStyle style = null)
		{
			Draw("Button", position, text);
			return click is Vector2 p && p.x >= position.x && p.x < position.x + position.width
				&& p.y >= position.y && p.y < position.y + position.height;
		}
		
		static void Draw(string kind, Rect r, string text)
		{
			drawn.Add($"{kind} \"{text}\" at {r.x:0.#},{r.y:0.#} size {r.width:0.#}x{r.height:0.#}");
		}
	}
}
