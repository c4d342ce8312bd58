// Stand-in for the Unity engine (namespace UnityEngine), which no registry serves: only the members PlayerCar
// uses, with no physics, sound or drawing. What the engine would measure or receive (wheel rpm, touches, keys,
// the tap, time) are fields the host program sets; what PlayerCar sets is read back from fields.
using System; using System.Collections.Generic; using System.IO; using System.Linq;
namespace UnityEngine {
public class RequireComponent : Attribute { public RequireComponent(Type type) {} }
public class GameObject {
	public string name, tag = ""; public Transform transform; public List<Component> components = new();
	public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); }
	public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this }; components.Add(c); return c; }
}
public class Component {
	public GameObject gameObject;
	public string name => gameObject.name;
	public Transform transform => gameObject.transform;
	public Rigidbody rigidbody => Get<Rigidbody>();
	public AudioSource audio => Get<AudioSource>();
	public ParticleEmitter particleEmitter => Get<ParticleEmitter>();
	T Get<T>() => gameObject.components.OfType<T>().FirstOrDefault();
}
public class MonoBehaviour : Component {}
public class Transform : Component { public Vector3 position; public Quaternion rotation; }
public class Rigidbody : Component { public Vector3 centerOfMass, velocity; }
/// <summary>
/// Plays nothing and ignores volume, where Unity plays the clip; it only records it.
/// </summary>
public class AudioSource : Component { public float pitch = 1; public AudioClip played; public void PlayOneShot(AudioClip clip, float volume) { played = clip; } }
public class ParticleEmitter : Component { public bool active = true; }
public class Collider : Component {}
public class WheelCollider : Collider { public float rpm, motorTorque, brakeTorque, steerAngle; }
public class AudioClip { public string name; }
public class Texture2D { public string name; }
public class GUIStyle {}
public struct Vector2 { public float x, y; public Vector2(float x, float y) { this.x = x; this.y = y; } }
public struct Vector3 {
	public float x, y, z; public static Vector3 zero => new Vector3(0, 0, 0);
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public override string ToString() => $"({x}, {y}, {z})";
}
public struct Quaternion { public Vector3 eulerAngles; public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
public static class Mathf {
	public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
	public static float Abs(float f) => Math.Abs(f);
}
public struct Rect {
	public float x, y, width, height;
	public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
}
public enum KeyCode { Escape }
public enum TouchPhase { Began, Moved, Stationary }
public struct Touch { public Vector2 position; public TouchPhase phase; }
public static class Input {
	public static KeyCode? keyDown; public static bool mouseUp; public static Vector3 acceleration; public static Touch[] touches = new Touch[0];
	public static bool GetKeyDown(KeyCode key) => keyDown == key;
	/// <summary>
	/// The button number is ignored, unlike Unity, which reports only the given button.
	/// </summary>
	public static bool GetMouseButtonUp(int button) => mouseUp;
}
public static class Screen { public static int width = 1000, height = 600; }
public static class Time { public static float time, deltaTime, timeScale = 1; }
public static class Application { public static bool quitting; public static void Quit() { quitting = true; } }
// Keeps its ints in a small file in the working folder, so progress stands at the next start.
public static class PlayerPrefs {
	const string file = "playerprefs.txt";
	static Dictionary<string, int> Load() => File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new();
	public static int GetInt(string key) => Load().GetValueOrDefault(key);
	/// <summary>
	/// Rewrites the file on every call, whereas Unity holds changes until PlayerPrefs.Save or
	/// quitting.
	/// </summary>
	public static void SetInt(string key, int value) { var d = Load(); d[key] = value; File.WriteAllLines(file, d.Select(p => p.Key + "=" + p.Value)); }
}
// A button is hit when this frame's tap (GUI coordinates) lies in its Rect; the first hit uses the tap up.
public static class GUI {
	public static Vector2? tap; public static List<string> drawn = new();
	public static bool Button(Rect r, string text, GUIStyle style) { drawn.Add(text); if (tap is Vector2 p && r.Contains(p)) { tap = null; return true; } return false; }
	/// <summary>
	/// Unlike Unity's RepeatButton, true on each frame it is held, this is Button: true once, for
	/// the tap that hits it.
	/// </summary>
	public static bool RepeatButton(Rect r, string text, GUIStyle style) => Button(r, text, style);
	public static void Label(Rect r, string text, GUIStyle style) { drawn.Add(text); }
	public static void Label(Rect r, Texture2D image) { drawn.Add(image.name); }
}
public class WaitForSeconds { public float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
}
