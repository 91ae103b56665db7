// The engine's part for the race: builds the scene in code, runs the frames and hands on the
// player's keys, the hoop hits and the button clicks, read one a line from standard input.
using System.Globalization;
using UnityEngine;

// The constructor builds the whole scene and sends Start before any line is read.
var host = new Host();
// Reading stops when standard input ends or after a command sets the quit flag; the flag is tested
// first, so no further line is read.
for (string line; !Application.quit && (line = Console.ReadLine()) != null;)
{
	host.Command(line);
	Console.WriteLine(host.Screen());
}

public class Host
{
	public RaceControl Race;
	public DroneControl Drone;
	public Rigidbody Body;
	public GameObject[] Hoops;
	/// <summary>
	/// Only the race and drone objects, in that order, get Start and Update; the hoops, texts and
	/// button get no messages of their own.
	/// </summary>
	GameObject[] behaviours;

	public Host() { Build(); }

	// The race scene: three hoops with a ring and a ball, the drone, the texts and the restart button.
	void Build()
	{
		var race = new GameObject("Race");
		Race = race.AddComponent<RaceControl>();
		Race.HoopActive = new Material { name = "HoopActive" };
		Race.BallActive = new Material { name = "BallActive" };
		Race.HoopPassive = new Material { name = "HoopPassive" };
		Race.BallPassive = new Material { name = "BallPassive" };
		Hoops = new GameObject[3];
		for (int i = 0; i < Hoops.Length; i++)
		{
			Hoops[i] = new GameObject("Hoop " + i);
			// The collider sits on the hoop object itself, and the hit command hands it to the
			// drone.
			Hoops[i].AddComponent<Collider>();
			// Child order fixes the print order: each hoop lists its ring material, then its ball
			// material.
			foreach (var part in new[] { "Hoop", "Ball" })
			{
				var child = new GameObject(part);
				child.transform.parent = Hoops[i].transform;
				child.AddComponent<MeshRenderer>().material = new Material { name = part };
			}
		}
		Race.Checkpoints = Hoops;
		var drone = new GameObject("Drone");
		Body = drone.AddComponent<Rigidbody>();
		Drone = drone.AddComponent<DroneControl>();
		Drone.iRaceControl = Race;
		Race.Drone = drone;
		Race.StartCount = new GameObject("StartCount").AddComponent<UnityEngine.UI.Text>();
		Race.InfoScreen = new GameObject("InfoScreen").AddComponent<UnityEngine.UI.Text>();
		Race.RestartButton = new GameObject("RestartButton");
		Race.RestartButton.SetActive(false);
		// The race comes first, so in each frame the race script updates before the drone script.
		behaviours = new[] { race, drone };
		foreach (var behaviour in behaviours)
			behaviour.SendMessage("Start");
	}

	public void Command(string line)
	{
		// Repeated spaces give no empty words; a blank line has no words and falls to the default
		// case.
		var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (word.Length > 0 ? word[0] : "")
			{
				// Invariant culture makes the dot the decimal point whatever the system locale.
				case "axis": Input.axes[word[1]] = float.Parse(word[2], CultureInfo.InvariantCulture); break;
				case "frames": Frames(int.Parse(word[1]), float.Parse(word[2], CultureInfo.InvariantCulture)); break;
				case "key": Input.keysDown.Add(Enum.Parse<KeyCode>(word[1])); break;
				// A hoop index outside 0 to 2 throws IndexOutOfRangeException, which the catch
				// below turns into a skip message.
				case "hit": Drone.gameObject.SendMessage("OnTriggerEnter", Hoops[int.Parse(word[1])].GetComponent<Collider>()); break;
				case "bump": Drone.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = Hoops[int.Parse(word[1])] }); break;
				// A click with no button name throws IndexOutOfRangeException; an unknown name
				// matches no case and reaches the default.
				case "click" when word[1] == "Restart": Race.LoadScene("Race"); break;
				case "click" when word[1] == "Easy": Drone.SetEasyMode(); break;
				case "click" when word[1] == "Physics": Drone.SetPhysicMode(); break;
				default: throw new FormatException();
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
			Console.WriteLine("Unknown command, skipped: " + line);
		}
		// A level load asked for by any command, even a failed one, rebuilds the scene with new
		// Race, Drone, Body and Hoops, while the static Input axes carry over.
		if (Application.levelToLoad != null)
		{
			Application.levelToLoad = null;
			Build();
		}
	}

	void Frames(int count, float seconds)
	{
		Time.deltaTime = seconds;
		for (int i = 0; i < count; i++)
		{
			// Shows the forces that the frame adds for the physics steps, one every Time.fixedDeltaTime.
			Body.force = Body.torque = default;
			foreach (var behaviour in behaviours)
				behaviour.SendMessage("Update");
			// A key counts only in the first frame after it is given.
			Input.keysDown.Clear();
		}
	}

	public string Screen()
	{
		// The countdown text is printed only while its object is active.
		var screen = Race.StartCount.gameObject.activeSelf ? Race.StartCount.text + "\n" : "";
		screen += Race.InfoScreen.text + "\nRestart button " + (Race.RestartButton.activeSelf ? "shown" : "hidden") + "\n";
		foreach (var hoop in Hoops)
			screen += hoop.name + ": " + string.Join(", ", hoop.GetComponentsInChildren<MeshRenderer>().Select(r => r.material.name)) + "\n";
		return screen + $"Drone: position {Drone.transform.position}, angles {Drone.transform.localEulerAngles}, rotation {Body.rotation}, "
			+ $"gravity {(Body.useGravity ? "on" : "off")}, force {Body.force}, torque {Body.torque}";
	}
}
