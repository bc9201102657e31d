// The start. It does the engine's part for the scripts of src/, with the stand-ins of stubs/: it builds
// the three scenes in code (no scene files), runs the frame loop, turns the input lines read from
// standard input into touches, keys, taps, moves and hits, and prints what the scripts did.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the scenes, runs the frames and plays the player's input lines.
/// </summary>
public static class Host
{
	public const string Usage = "usage: touch X Y [X Y] | space | lift | tap X Y | frames N | move NAME X Y Z | speed NAME V | hit NAME OTHER | pref KEY N | load N";

	public static void Main()
	{
		// Main loads scene 0 before it reads any input, so the first line already acts on a built
		// scene. Reading stops at end of input, when ReadLine returns null.
		Load(0);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Run(line);
		}
	}

	/// <summary>
	/// Builds scene level as the inspector would wire it, then calls Awake and Start.
	/// </summary>
	public static void Load(int level)
	{
		// Only the object list is cleared. Input, GUI.tap, AudioSource.played, PlayerPrefs and
		// Time.timeScale are static and carry over from the previous scene. Each Make below adds
		// its object back to the list through the GameObject constructor.
		GameObject.scene.Clear();
		Application.loadedLevel = level;
		Application.levelCount = 3;
		// The box is centred at y -0.5 with height 1, so it spans -1 to 0 and its top is at y 0.
		Box(Make("ground", "Untagged", null, 0, -0.5f, 0), 200, 1, 200);
		Box(Make("cone", "cone", null, 4, 0.5f, 10), 0.5f, 1, 0.5f);
		Box(Make("wall", "wall", null, -6, 1, 0), 1, 2, 40);
		Box(Make("garadge", "garadge", null, 8, 1.5f, 20), 4, 3, 6);
		game theGame = Make("game", "game", null, 0, 0, 0).AddComponent<game>();
		theGame.timeLeft = 60;
		theGame.timerDelay = 3;
		theGame.skin = new GUISkin();
		// The first AudioSource added is the one that GetComponent<AudioSource> and
		// Component.audio return. Report tells the crash from the click by this order.
		theGame.gameObject.AddComponent<AudioSource>();
		theGame.buttonclicksound = theGame.gameObject.AddComponent<AudioSource>();
		theGame.pausebutton = "pause";
		theGame.playagainbutton = "playagain";
		theGame.homebutton = "home";
		theGame.moregamesbutton = "moregames";
		theGame.camscript = Make("camera", "MainCamera", null, 0, 5, -10).AddComponent<MouseOrbit>();
		GameObject body = Box(Make("car", "car", null, 0, 0.6f, 0), 2, 1, 4);
		body.AddComponent<Rigidbody>();
		Car car = body.AddComponent<Car>();
		car.maxAngle = 30;
		car.maxTorque = 3000;
		car.brakeTorque = 1000;
		car.turnSpeed = 60;
		car.Hookbutton = "hook";
		car.frontLeft = WheelAt(body, "frontLeft", -0.9f, 1.5f);
		car.frontRight = WheelAt(body, "frontRight", 0.9f, 1.5f);
		car.backLeft = WheelAt(body, "backLeft", -0.9f, -1.5f);
		car.backRight = WheelAt(body, "backRight", 0.9f, -1.5f);
		car.leftbtnTexture = Make("left button", "Untagged", null, 0.5f, 0.5f, 0).AddComponent<GUITexture>();
		car.rightbtnTexture = Make("right button", "Untagged", null, 0.5f, 0.5f, 0).AddComponent<GUITexture>();
		car.forwardbtnTexture = Make("forward button", "Untagged", null, 0.5f, 0.5f, 0).AddComponent<GUITexture>();
		car.backwardbtnTexture = Make("backward button", "Untagged", null, 0.5f, 0.5f, 0).AddComponent<GUITexture>();
		// The four sensors sit at the corners of the car's 2 by 4 box, at x ±1 and z ±2 from its
		// centre and at its height. Each sensor's name equals its tag.
		Sensors("carsensor", body.transform, new[] { -1f, 1f, -1f, 1f }, new[] { 2f, 2f, -2f, -2f });
		// The hook sits 2.5 behind the car's centre, which is half a unit past the box's rear face
		// at z -2.
		Make("hook", "hook", body.transform, 0, 0, -2.5f);
		// Scene 0 has the car alone and one Garage zone. Scenes 1 and 2 add a trailer with a crate
		// and give the car and the trailer a zone each.
		if (level == 0)
		{
			Zone<Garage>("car zone", 20).parkCar = true;
		}
		else
		{
			GameObject trailer = Box(Make("trailer", "trailer", null, 0, 0.6f, -3.5f), 2, 1.5f, 1);
			trailer.AddComponent<Rigidbody>();
			trailer.AddComponent<Trailer>();
			trailer.AddComponent<Guide>().connectSpeed = 2;
			// The trailer is centred at z -3.5, so its sensors land at world z -4.5, -8.5 and
			// -6.5.
			Sensors("sensor", trailer.transform, new[] { -1f, 1f, -1f, 1f, 0f }, new[] { -1f, -1f, -5f, -5f, -3f });
			// The crate is a child of the trailer at world (0, 1.6, -6.5). It has no Collider, so
			// Physics.Raycast never meets it.
			GameObject crate = Make("crate", "crate", trailer.transform, 0, 1, -3);
			crate.AddComponent<Rigidbody>();
			crate.AddComponent<Cargo>();
			if (level == 1)
			{
				Zone<CarParkingSpot>("car zone", 20);
				Zone<parkingspot>("trailer zone", 14.5f);
			}
			else
			{
				Zone<Garage>("car zone", 20).parkCar = true;
				Zone<Garage>("trailer zone", 14.5f).parkTrailer = true;
			}
		}
		// The scene is printed before Awake and Start, so the listing shows it as it was built.
		Console.WriteLine("scene " + level + ":");
		foreach (GameObject o in GameObject.scene)
		{
			Console.WriteLine("  " + o.name + " (" + o.tag + ") at " + Show(o.transform.position) + (o.collider ? ", box " + Show(o.collider.bounds.size) : string.Empty));
		}
		// Every Awake in the scene runs before any Start. Each pass goes through the objects in
		// the order they were made.
		Call(GameObject.scene, "Awake");
		Call(GameObject.scene, "Start");
	}

	/// <summary>
	/// One frame: FixedUpdate, Update and OnGUI of every script, then the scene that LoadLevel asked for.
	/// </summary>
	public static void Frame()
	{
		// Each method runs over the whole scene before the next one starts. GUI.drawn is emptied
		// just before OnGUI, so Report shows only the last frame's drawing. GUI.tap is cleared
		// right after OnGUI, so one tap reaches the buttons of one frame only.
		Call(GameObject.scene, "FixedUpdate");
		Call(GameObject.scene, "Update");
		GUI.drawn.Clear();
		Call(GameObject.scene, "OnGUI");
		GUI.tap = null;
		if (Application.levelToLoad >= 0)
		{
			int level = Application.levelToLoad;
			// levelToLoad is reset before Load, because Load runs Awake and Start, and these may
			// call LoadLevel again. Resetting it afterwards would drop that request.
			Application.levelToLoad = -1;
			Load(level);
		}
	}

	/// <summary>
	/// Plays one input line; a line it does not know is answered with the usage.
	/// </summary>
	public static void Run(string line)
	{
		// An empty line leaves no words, so words[0] throws IndexOutOfRangeException and the usage
		// is printed.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (words[0])
			{
				case "touch":
					float[] xy = words.Skip(1).Select(Number).ToArray();
					// Only 2 or 4 numbers are accepted. For example, "touch 117 28 282 32" gives
					// two touches at (117, 28) and (282, 32), while three numbers throw. A touch
					// line replaces the earlier touches, and they stay until the next touch or
					// lift line.
					Input.touches = Enumerable.Range(0, xy.Length == 2 || xy.Length == 4 ? xy.Length / 2 : throw new FormatException()).Select(i => new Touch { position = new Vector2(xy[2 * i], xy[2 * i + 1]) }).ToArray();
					break;
				case "space":
					Input.held.Add(KeyCode.Space);
					break;
				case "lift":
					Input.touches = new Touch[0];
					Input.held.Clear();
					break;
				case "tap":
					// The tap is in pixels from the bottom left, and GUI.Button flips y itself.
					GUI.tap = new Vector2(Number(words[1]), Number(words[2]));
					break;
				case "frames":
					// Report runs once, after all N frames, so "frames 0" only reports.
					for (int n = int.Parse(words[1]); n > 0; n--)
					{
						Frame();
					}
					Report();
					break;
				case "move":
					// The world position is set, and children follow because their positions are
					// stored relative to the parent. For example, moving the car also moves its
					// wheels, sensors and hook.
					Find(words[1]).transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
					break;
				case "speed":
					GameObject moving = Find(words[1]);
					// Velocity is set along z only. For a Car, each wheel's rpm is set to roll
					// without slipping: rpm = v / (2πr) × 60. With v 2 and r 0.4 this gives about
					// 47.7.
					moving.rigidbody.velocity = new Vector3(0, 0, Number(words[2]));
					foreach (WheelCollider wheel in Wheels(moving.GetComponent<Car>()))
					{
						wheel.rpm = Number(words[2]) / (2 * (float)Math.PI * wheel.radius) * 60;
					}
					break;
				case "hit":
					GameObject one = Find(words[1]);
					GameObject other = Find(words[2]);
					// Both objects get OnCollisionEnter, each with a Collision naming the other.
					// Only their own components are called, not those of parents or children.
					Call(new[] { one }, "OnCollisionEnter", new Collision(other));
					Call(new[] { other }, "OnCollisionEnter", new Collision(one));
					break;
				case "pref":
					PlayerPrefs.SetInt(words[1], int.Parse(words[2]));
					break;
				case "load":
					Load(int.Parse(words[1]));
					break;
				default:
					throw new FormatException();
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
		{
			Console.WriteLine(Usage);
		}
	}

	/// <summary>
	/// What a player sees and what the scripts computed, after each frames line.
	/// </summary>
	public static void Report()
	{
		game theGame = GameObject.FindGameObjectWithTag("game").GetComponent<game>();
		Console.WriteLine("level " + Application.loadedLevel + ", time " + theGame.FormatTime());
		Console.WriteLine("screen: " + string.Join(", ", GUI.drawn));
		foreach (WheelCollider wheel in Wheels(GameObject.FindGameObjectWithTag("car").GetComponent<Car>()))
		{
			Console.WriteLine("  " + wheel.gameObject.name + ": motor " + Show(wheel.motorTorque) + ", brake " + Show(wheel.brakeTorque) + ", steer " + Show(wheel.steerAngle));
		}
		Console.WriteLine("carParked " + theGame.carParked + ", trailerParked " + theGame.trailerParked + ", connected " + theGame.connected + ", gameover " + theGame.gameover);
		// The first AudioSource of the game object is the crash sound, the second the click.
		Console.WriteLine("sounds: " + string.Join(" ", AudioSource.played.Select(s => s == s.gameObject.GetComponent<AudioSource>() ? "crash" : "click")) + "; interstitials: " + HZInterstitialAd.shown + "; Restart " + PlayerPrefs.GetInt("Restart") + ", sound " + PlayerPrefs.GetInt("sound"));
	}

	/// <summary>
	/// The ToArray copies let a script add objects or components during a pass without breaking the
	/// loops. Anything added during a pass is not called in that pass. GetMethod finds public
	/// methods only, and enabled is not checked.
	/// </summary>
	private static void Call(IEnumerable<GameObject> objects, string method, params object[] args)
	{
		foreach (GameObject o in objects.ToArray())
		{
			foreach (Component c in o.components.ToArray())
			{
				if (c is MonoBehaviour)
				{
					c.GetType().GetMethod(method)?.Invoke(c, args);
				}
			}
		}
	}

	/// <summary>
	/// x, y and z are offsets from the parent's world position and are not rotated. The parent is
	/// set first, so the position is stored relative to it.
	/// </summary>
	private static GameObject Make(string name, string tag, Transform parent, float x, float y, float z)
	{
		GameObject o = new GameObject(name);
		o.tag = tag;
		o.transform.parent = parent;
		o.transform.position = (parent ? parent.position : Vector3.zero) + new Vector3(x, y, z);
		return o;
	}

	private static GameObject Box(GameObject o, float x, float y, float z)
	{
		o.AddComponent<Collider>().size = new Vector3(x, y, z);
		return o;
	}

	private static WheelCollider WheelAt(GameObject body, string name, float x, float z)
	{
		// The wheel sits 0.1 below the body's centre, at world y 0.5. A separate mesh object at
		// the same spot gets the Wheel script linked to this collider.
		WheelCollider wheel = Make(name, "Untagged", body.transform, x, -0.1f, z).AddComponent<WheelCollider>();
		wheel.radius = 0.4f;
		wheel.suspensionDistance = 0.2f;
		Make(name + " mesh", "Untagged", body.transform, x, -0.1f, z).AddComponent<Wheel>().wCollider = wheel;
		return wheel;
	}

	private static void Sensors(string tag, Transform parent, float[] xs, float[] zs)
	{
		for (int i = 0; i < xs.Length; i++)
		{
			Make(tag, tag, parent, xs[i], 0, zs[i]);
		}
	}

	/// <summary>
	/// A zone is a 4 by 2 by 6 box centred at x 0 and at the given z. A zone at 20 spans x -2 to 2
	/// and z 17 to 23.
	/// </summary>
	private static T Zone<T>(string name, float z) where T : MonoBehaviour, new()
	{
		return Box(Make(name, "Untagged", null, 0, 0.5f, z), 4, 2, 6).AddComponent<T>();
	}

	private static WheelCollider[] Wheels(Car car) => car ? new[] { car.frontLeft, car.frontRight, car.backLeft, car.backRight } : new WheelCollider[0];

	/// <summary>
	/// Names can repeat: every car sensor is named "carsensor". Find returns the first one made,
	/// the sensor at x -1, z 2.
	/// </summary>
	private static GameObject Find(string name) => GameObject.scene.Find(o => o.name == name) ?? throw new FormatException();

	/// <summary>
	/// The invariant culture makes "0.6" parse the same way in any locale.
	/// </summary>
	private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

	/// <summary>
	/// At most two decimals, with trailing zeros dropped: 0.6 prints as "0.6" and 3000 as "3000".
	/// </summary>
	private static string Show(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);

	private static string Show(Vector3 v) => Show(v.x) + " " + Show(v.y) + " " + Show(v.z);
}
