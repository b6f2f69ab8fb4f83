/*
 * Runs the game's scenes from typed commands: Main picks a scene from the arguments, Load builds
 * it, and each input line is carried out by Do and answered with Show's report or the usage text.
 * Load clears the shared static lists (GameObject.live, MonoBehaviour.running, Application.level)
 * first, so a scene change asked for inside a frame replaces every object. Frame sends messages in
 * a fixed order. Do sets Input keys, touches or GUI.click just before its frames run and clears
 * keys and touches after, and hit carries one collision into the next frame.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Does the host's part: builds each scene in code with the classes of src/, runs the frames, feeds
/// typed input and prints what the screen shows.
/// </summary>
public class Host
{
	const string usage = "usage: wait S | hold left|right|up... S | touch X Y S | click X Y | hit NAME";
	static public string scene;
	static public GameObject hit;
	
	static public void Main(string[] args)
	{
		if(args.Contains("android"))
		{
			SystemInfo.operatingSystem = "Android";
		}
		// The scene is the first argument that is not "android", so "android Menu" loads Menu and
		// no other argument loads Main; an unknown name prints the usage and ends.
		if(!Load(args.FirstOrDefault(a => a != "android") ?? "Main"))
		{
			Console.WriteLine("usage: Start [Main|Menu|Sample] [android]");
			return;
		}
		string line;
		while((line = Console.ReadLine()) != null)
		{
			Console.WriteLine(Do(line) ? Show() : usage);
		}
	}
	
	/// <summary>
	/// Replaces every live object with the named scene, as the scene would hold them.
	/// </summary>
	static public bool Load(string name)
	{
		GameObject.live.Clear();
		MonoBehaviour.running.Clear();
		Application.level = null;
		scene = name;
		if(name == "Main")
		{
			var gc = new GameObject("GameController").AddComponent<GameController>();
			gc.MainCame = new GameObject("MainCame");
			gc.MainCame.AddComponent<Camera>().enabled = false;
			gc.SabCame = new GameObject("SabCame");
			gc.SabCame.AddComponent<Camera>();
			// Gives each GUIStyle field of GameController a fresh style, so none of them is left
			// null.
			foreach(var f in typeof(GameController).GetFields().Where(f => f.FieldType == typeof(GUIStyle)))
			{
				f.SetValue(gc, new GUIStyle());
			}
			var car = new GameObject("Car");
			car.AddComponent<Car>();
			car.AddComponent<Rigidbody>();
			car.transform.position = new Vector3(0, 0.26f, 0);
			new GameObject("Road").AddComponent<Road>();
			var sun = new GameObject("Light");
			sun.AddComponent<Light>();
			sun.AddComponent<D_light>();
			Sound<SEcrash>("SEcrash");
			Sound<SEstart>("SEstart");
			Sound<SEengine>("SEengine").Play();
			Sound<SEpush>("SEpush");
			Sound<SEoinuki>("SEoinuki");
			var sign = new GameObject("Hyoushiki");
			// Taken out of live, so the sign gets no messages and is not reported; it serves only
			// as the value of the spawner's HyoushikiPf.
			GameObject.live.Remove(sign);
			new GameObject("Spawner").AddComponent<HyoushikiOnController>().HyoushikiPf = sign;
		}
		else if(name == "Menu")
		{
			var cam = new GameObject("MenuCamera");
			cam.AddComponent<Camera>();
			cam.AddComponent<MenuCamera>();
			cam.transform.position = new Vector3(0, 1.26f, -3.2f);
		}
		else if(name == "Sample")
		{
			new GameObject("Sample").AddComponent<Sample>();
		}
		else
		{
			return false;
		}
		return true;
	}
	
	static AudioSource Sound<T>(string name) where T : Component, new()
	{
		var g = new GameObject(name);
		g.AddComponent<T>();
		return g.AddComponent<AudioSource>();
	}
	
	/// <summary>
	/// One frame: Start where not yet run, FixedUpdate, the pending collision, Update, the coroutines
	/// whose wait is over, OnGUI, then the scene that LoadLevel asked for.
	/// </summary>
	static public void Frame()
	{
		// A snapshot: objects made during this frame get no calls until the next frame, which
		// starts with their Start.
		var all = GameObject.live.ToArray();
		foreach(var g in all.Where(g => !g.started))
		{
			g.started = true;
			g.SendMessage("Start");
		}
		Array.ForEach(all, g => g.SendMessage("FixedUpdate"));
		if(hit != null)
		{
			// The collision comes after FixedUpdate and before Update, and only to an object named
			// Car; hit is cleared even when none exists.
			GameObject.Find("Car")?.SendMessage("OnCollisionEnter", new Collision { gameObject = hit });
			hit = null;
		}
		Array.ForEach(all, g => g.SendMessage("Update"));
		foreach(var c in MonoBehaviour.running.ToArray())
		{
			c.wait -= Time.deltaTime;
			if(c.wait <= 0)
			{
				MonoBehaviour.Step(c);
			}
		}
		// Clearing before OnGUI leaves Show only the last frame's drawing; clearing click after
		// OnGUI makes a click count for one frame.
		GUI.drawn.Clear();
		Array.ForEach(all, g => g.SendMessage("OnGUI"));
		GUI.click = null;
		// The new scene is built after every call of this frame, so its objects start on the next
		// one.
		if(Application.level != null)
		{
			Load(Application.level);
		}
	}
	
	static public void Run(float seconds)
	{
		// Frames run are seconds / Time.frame rounded to even: wait 1 gives 50 frames, wait 0.01
		// gives round(0.5) = 0 and runs none.
		for(var i = 0; i < Math.Round(seconds / Time.frame); i++)
		{
			Frame();
		}
	}
	
	/// <summary>
	/// Carries out one typed command, or returns false when the line can't be read.
	/// </summary>
	static public bool Do(string line)
	{
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float s, x, y;
		// The words between the command and the last one; "hold left up 2" holds left and up for 2
		// seconds.
		var held = w.Skip(1).SkipLast(1).ToArray();
		if(w.Length == 2 && w[0] == "wait" && Number(w[1], out s))
		{
			Run(s);
		}
		else if(w.Length > 2 && w[0] == "hold" && held.All(new[] { "left", "right", "up" }.Contains) && Number(w[^1], out s))
		{
			Input.keys.AddRange(held);
			Run(s);
			Input.keys.Clear();
		}
		else if(w.Length == 4 && w[0] == "touch" && Number(w[1], out x) && Number(w[2], out y) && Number(w[3], out s))
		{
			Input.touches.Add(new Touch { position = new Vector2(x, y) });
			Run(s);
			Input.touches.Clear();
		}
		else if(w.Length == 3 && w[0] == "click" && Number(w[1], out x) && Number(w[2], out y))
		{
			GUI.click = new Vector2(x, y);
			Frame();
		}
		else if(w.Length == 2 && w[0] == "hit")
		{
			// An unknown name makes a new object of that name, which stays in the scene.
			hit = GameObject.Find(w[1]) ?? new GameObject(w[1]);
			Frame();
		}
		else
		{
			return false;
		}
		return true;
	}
	
	static bool Number(string text, out float value)
	{
		// Invariant culture makes "0.5" read the same under any locale.
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}
	
	/// <summary>
	/// What the screen shows: the GUI of the last frame, the scene, each live object and the stored
	/// PlayerPrefs.
	/// </summary>
	static public string Show()
	{
		var s = new StringBuilder();
		GUI.drawn.ForEach(d => s.AppendLine(d));
		s.AppendLine($"scene {scene}, Road.speed {Road.speed:0.00}");
		foreach(var g in GameObject.live)
		{
			var p = g.transform.position;
			s.Append($"  {g.name} at ({p.x:0.00}, {p.y:0.00}, {p.z:0.00})");
			if(g.camera != null)
			{
				s.Append(", camera " + (g.camera.enabled ? "on" : "off"));
			}
			if(g.GetComponent<Light>() is Light l)
			{
				s.Append($", light {l.intensity:0.00}");
			}
			if(g.GetComponent<AudioSource>() is AudioSource a)
			{
				s.Append(", sound " + (a.isPlaying ? "playing" : "stopped") + $" pitch {a.pitch:0.00}");
			}
			s.AppendLine();
		}
		if(scene == "Sample")
		{
			s.AppendLine("ad banner " + (AdMobManager.instance.shown ? "shown" : "hidden") + ", ads refreshed " + AdMobManager.instance.ads);
		}
		return s.Append("PlayerPrefs: " + string.Join(", ", PlayerPrefs.Lines())).ToString();
	}
}
