// The start: does the engine's part for one of the three scripts (FidgetCubeRotate, the default, IIFidgetCubeRotate or ObjectRotate).
// It builds the script's scene in the stand-in, fills the script's public fields, calls Start,
// then reads a line a frame: "touch X Y PHASE [DX DY]" runs Update with that touch, "click METHOD" is a UI button.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// With no argument the host runs FidgetCubeRotate.
var host = new Host(args.Length > 0 ? args[0] : "FidgetCubeRotate");
for (string line; (line = Console.ReadLine()) != null;)
	host.Line(line);

public class Host
{
	// The objects with a collider, for each name that the script's Update looks for.
	static readonly Dictionary<string, string> Colliders = new Dictionary<string, string>
	{
		["FidgetCubeRotate"] = "cube,sphere,spincircle,small spincircle,button1,button2,button3,button4,button5,rod,Torus0,Torus1,TorusCircle,gear1,gear2,gear3,switchclick",
		["IIFidgetCubeRotate"] = "cube,sphere,spincircle,button1,button2,button3,button4,button5",
		["ObjectRotate"] = "Sphere",
	};
	// The fields that hold an object under another name; ObjectRotate's sphere is Sphere, as names match in any case.
	static readonly Dictionary<string, string> Objects = new Dictionary<string, string> { ["fidgetcube"] = "cube", ["spin"] = "spincircle", ["joystick"] = "rod" };
	readonly MonoBehaviour script;
	readonly Dictionary<GameObject, string> states = new Dictionary<GameObject, string>();

	public Host(string name)
	{
		// The scene list is static, so without this a second host, as each test makes, would see
		// the objects of the one before.
		GameObject.scene.Clear();
		var camera = new GameObject("Main Camera");
		camera.transform.position = new Vector3(0, 0, -10);
		Camera.main = camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		int x = 0;
		foreach (var objectName in Colliders[name].Split(','))
		{
			var o = new GameObject(objectName);
			o.AddComponent<Collider>().radius = 0.5f;
			// Collider objects sit 2 apart from x = 2 with radius 0.5, so a touch at (x, 0) meets
			// only that object; rod sits straight ahead at (0, 0, 1), under screen point (0, 0),
			// and takes no slot.
			o.transform.position = objectName == "rod" ? Vector3.forward : new Vector3(x += 2, 0, 0);
			Console.WriteLine($"{objectName} at screen point ({o.transform.position.x}, 0)");
		}
		// An unknown name has already thrown KeyNotFoundException at Colliders[name], so the
		// default arm only ever gets ObjectRotate.
		script = name switch
		{
			"FidgetCubeRotate" => camera.AddComponent<FidgetCubeRotate>(),
			"IIFidgetCubeRotate" => camera.AddComponent<IIFidgetCubeRotate>(),
			_ => camera.AddComponent<ObjectRotate>(),
		};
		// Fields are filled by type name and every other type gets 1f; the audio array holds clip0
		// to clip8, each one second long.
		foreach (var field in script.GetType().GetFields())
			field.SetValue(script, field.FieldType.Name switch
			{
				"GameObject" => GameObject.scene.Find(o => o.name.Equals(Objects.GetValueOrDefault(field.Name, field.Name), StringComparison.OrdinalIgnoreCase)) ?? new GameObject(field.Name),
				"Button" => new GameObject(field.Name).AddComponent<Button>(),
				"Sprite" => new Sprite { name = field.Name },
				"AudioClip[]" => Enumerable.Range(0, 9).Select(i => new AudioClip { name = "clip" + i, length = 1 }).ToArray(),
				_ => 1f,
			});
		// This first report only records, as nothing was seen before; the second prints what Start
		// changed.
		Report();
		Call("Start");
		Report();
	}

	public void Line(string line)
	{
		// An empty line leaves words empty, so words[0] throws and the line is reported as
		// unreadable.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			if (words[0] == "touch" && (words.Length == 4 || words.Length == 6))
			{
				// One touch per frame: the array is replaced, not added to.
				Input.touches = new[] { new Touch
				{
					// Invariant culture parses "9.4" the same in every locale; an unknown phase
					// makes First throw.
					position = new Vector2(Number(words[1]), Number(words[2])),
					phase = Enum.GetValues<TouchPhase>().First(phase => phase.ToString() == words[3]),
					deltaPosition = words.Length == 6 ? new Vector2(Number(words[4]), Number(words[5])) : new Vector2(),
				} };
				Call("Update");
			}
			else if (words[0] == "click" && words.Length == 2)
				script.GetType().GetMethod(words[1], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Invoke(script, null);
			else
				throw new FormatException();
		}
		catch (TargetInvocationException e)
		{
			Console.WriteLine($"exception in the script: {e.InnerException.GetType().Name}: {e.InnerException.Message}");
		}
		catch (Exception)
		{
			Console.WriteLine("can't read: " + line);
		}
		Report();
	}

	/// <summary>
	/// TrimEnd drops the trailing space when the object has no button sprite.
	/// </summary>
	public static string State(GameObject o) =>
		$"{o.name} {o.transform.position} {o.transform.eulerAngles} {(o.activeSelf ? "active" : "inactive")} {o.GetComponent<Button>()?.image.overrideSprite?.name}".TrimEnd();

	/// <summary>
	/// Start and Update are looked up as non-public only, so a public one is not found.
	/// </summary>
	void Call(string method) => script.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(script, null);

	static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

	// Prints each object whose state changed since the last report.
	void Report()
	{
		foreach (var o in GameObject.scene)
		{
			var state = State(o);
			// An object seen for the first time is only recorded, not printed.
			if (states.TryGetValue(o, out var was) && was != state)
				Console.WriteLine(state);
			states[o] = state;
		}
	}
}
