// The start: plays the Unity engine's part for PlayerCar. It builds the objects the scene would hold, runs the
// frame loop and the coroutines, turns typed lines into touches, taps, keys and collisions, and prints the state.
using System; using System.Collections; using System.Collections.Generic; using System.Linq; using UnityEngine;

/// <summary>
/// Keeps the one car and its suspended coroutines in static fields, so Build must clear them before
/// each new car, and every command goes through Run.
/// </summary>
public static class Host {
	public static PlayerCar car;
	/// <summary>
	/// Each suspended coroutine paired with the game time at which it may resume. Step adds entries
	/// and Frame takes out and resumes those that are due.
	/// </summary>
	static List<(IEnumerator routine, float until)> waits = new();
	public static void Main() {
		Build(); Console.WriteLine(State());
		// Stops at the end of input or as soon as Application.quitting is set.
		for (string line; !Application.quitting && (line = Console.ReadLine()) != null;) Console.WriteLine(Run(line));
	}
	public static PlayerCar Build() {
		// Resets clock, touches, pending coroutines and ad counters so that repeated Build calls
		// start fresh. PlayerPrefs is left alone, so a saved level survives into the next car.
		Time.time = 0; Time.timeScale = 1; Input.touches = new Touch[0]; waits.Clear(); Singletone<AndroidAdMobController>.instance = new();
		var body = new GameObject("car"); body.AddComponent<Rigidbody>(); body.AddComponent<AudioSource>();
		car = body.AddComponent<PlayerCar>();
		car.FrontLeftWheel = new GameObject("FrontLeftWheel").AddComponent<WheelCollider>();
		car.FrontRightWheel = new GameObject("FrontRightWheel").AddComponent<WheelCollider>();
		car.GearRatio = new float[] { 4, 2.5f, 1.8f, 1.3f, 1 };
		car.levelsammlung = new GameObject("levelsammlung");
		car.explosion = new GameObject("explosion"); car.explosion.AddComponent<ParticleEmitter>();
		car.impact = new AudioClip { name = "impact" };
		car.lenkpfeil = new Texture2D { name = "lenkpfeil" }; car.gaspfeil = new Texture2D { name = "gaspfeil" };
		car.but = new GUIStyle(); car.but2 = new GUIStyle();
		// Start runs only after every field above is assigned, as the engine would do after
		// loading the scene.
		car.Start(); return car;
	}
	/// <summary>
	/// Invariant culture makes "0.1" parse the same under any system locale. A missing or malformed
	/// argument throws, which Run reports as an unknown command.
	/// </summary>
	static float F(string[] a, int i) => float.Parse(a[i], System.Globalization.CultureInfo.InvariantCulture);
	// Runs one command and its frames, and returns the state line.
	public static string Run(string line) {
		// By default a command advances one frame. The collider from "hit" is handed only to that
		// first frame.
		var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries); int frames = 1; Collider hit = null;
		try {
			switch (a[0]) {
			case "tap": GUI.tap = new Vector2(F(a, 1), F(a, 2)); break;
			// Reads coordinate pairs after the command word: "touch 300 100 100 400" has five
			// parts, giving two touches at (300,100) and (100,400). "touch 1 2 3" reads past the
			// end, throws, and is rejected. Touches persist across frames until replaced or
			// released.
			case "touch": Input.touches = Enumerable.Range(0, a.Length / 2).Select(i => new Touch { position = new Vector2(F(a, 2 * i + 1), F(a, 2 * i + 2)), phase = TouchPhase.Stationary }).ToArray(); break;
			case "release": Input.touches = new Touch[0]; Input.mouseUp = true; break;
			case "escape": Input.keyDown = KeyCode.Escape; break;
			case "rpm": car.FrontLeftWheel.rpm = car.FrontRightWheel.rpm = F(a, 1); break;
			case "hit": var other = new GameObject(a[1]) { tag = a.Length > 2 ? a[2] : "" }; hit = other.AddComponent<Collider>(); break;
			// Converts seconds to 0.02 s frames: "wait 2" runs 100 frames and "wait 0" runs none,
			// only printing the state.
			case "wait": frames = (int)Math.Round(F(a, 1) / 0.02f); break;
			default: throw new FormatException();
			}
		} catch (Exception) { return "unknown command: " + line; }
		// Clearing hit after the first iteration makes the trigger fire once, not once per waited
		// frame.
		for (int i = 0; i < frames; i++, hit = null) Frame(hit);
		return State();
	}
	static void Frame(Collider hit) {
		// A timeScale of 0 gives a zero delta, so the clock stops and WaitForSeconds waits never
		// come due while paused.
		Time.deltaTime = 0.02f * Time.timeScale; Time.time += Time.deltaTime; GUI.drawn.Clear();
		// A sum of float frame times falls just short of the exact time, hence the tolerance.
		foreach (var w in waits.Where(w => Time.time + 0.001f >= w.until).ToList()) { waits.Remove(w); Step(w.routine); }
		// The collision coroutine takes its first step at once, before Update in the same frame.
		if (hit != null) Step(car.OnTriggerEnter(hit));
		car.Update(); car.OnGUI();
		// Tap, key and mouse-up last one frame; touches are not cleared here.
		GUI.tap = null; Input.keyDown = null; Input.mouseUp = false;
	}
	static void Step(IEnumerator routine) {
		// A WaitForSeconds(0.8) yielded at time 2.0 resumes at 2.8. Any other yield gets the
		// current time and resumes on the next frame. A finished routine is dropped.
		if (routine.MoveNext()) waits.Add((routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
	}
	static string State() {
		var ads = Singletone<AndroidAdMobController>.instance; var wheel = car.FrontLeftWheel;
		return $"menu={car.menu} level={car.aktuelleslevel} levelziel={car.levelziel} set.x={car.levelsammlung.transform.position.x} gear={car.CurrentGear}" +
			$" torque={wheel.motorTorque} brake={wheel.brakeTorque} steer={wheel.steerAngle} pitch={car.audio.pitch}" +
			$" explosion={(car.explosion.transform.particleEmitter.active ? "on" : "off")} sound={car.audio.played?.name ?? "-"} ads={ads.loaded}/{ads.shown}" +
			$" pos={car.transform.position} drawn=[{string.Join(", ", GUI.drawn)}]" + (Application.quitting ? " quit" : "");
	}
}
