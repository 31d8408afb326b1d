// Stand-in of the Unity engine, written from what the three scripts and the example call.
// It is not the engine: no rendering, no physics engine, no audio; colliders are spheres, a screen pixel is a world unit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
		public static Vector3 operator -(Vector3 a) => -1 * a;
		public static Vector3 operator *(float f, Vector3 a) => new Vector3(f * a.x, f * a.y, f * a.z);
		public static Vector3 operator *(Vector3 a, float f) => f * a;
		public static float Distance(Vector3 a, Vector3 b) => (a - b).ToNumerics().Length();
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + Math.Clamp(t, 0, 1) * (b - a);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
		internal N.Vector3 ToNumerics() => new N.Vector3(x, y, z);
		internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
	}

	public enum Space { World, Self }

	public class Transform
	{
		N.Quaternion rotation = N.Quaternion.Identity;
		public Vector3 position;
		public Vector3 forward => Turn(Vector3.forward);

		// Euler angles in degrees, applied z, then x, then y.
		public Vector3 eulerAngles
		{
			get
			{
				Vector3 f = forward, r = Turn(Vector3.right), u = Turn(Vector3.up);
				return new Vector3(Degrees(MathF.Asin(Math.Clamp(-f.y, -1, 1))), Degrees(MathF.Atan2(f.x, f.z)), Degrees(MathF.Atan2(r.y, u.y)));
			}
			set { rotation = Euler(value); }
		}

		public void Rotate(float x, float y, float z, Space space) => Rotate(new Vector3(x, y, z), space);
		public void Rotate(Vector3 euler, Space space) => rotation = space == Space.World ? Euler(euler) * rotation : rotation * Euler(euler);
		public void Translate(Vector3 v, Space space = Space.Self) => position += space == Space.Self ? Turn(v) : v;
		public void Translate(float x, float y, float z, Space space) => Translate(new Vector3(x, y, z), space);

		Vector3 Turn(Vector3 v) => Vector3.From(N.Vector3.Transform(v.ToNumerics(), rotation));
		static N.Quaternion Euler(Vector3 e) => N.Quaternion.CreateFromYawPitchRoll(e.y * MathF.PI / 180, e.x * MathF.PI / 180, e.z * MathF.PI / 180);
		static float Degrees(float radians) => (MathF.Round(radians * 180 / MathF.PI, 3) + 360) % 360;
	}

	public class Component
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string name => gameObject.name;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		// Runs the routine to its first yield.
		public void StartCoroutine(IEnumerator routine) => routine.MoveNext();
	}

	public class GameObject
	{
		// The scene's objects; a host clears it when it builds a new scene.
		public static readonly List<GameObject> scene = new List<GameObject>();
		readonly List<Component> components = new List<Component>();
		public string name;
		public readonly Transform transform = new Transform();
		public bool activeSelf { get; private set; } = true;
		public GameObject gameObject => this;

		public GameObject(string name)
		{
			this.name = name;
			scene.Add(this);
		}

		public void SetActive(bool value) => activeSelf = value;

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public static GameObject Find(string name) => scene.Find(o => o.activeSelf && o.name == name);
	}

	public class Collider : Component
	{
		public float radius;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		// The nearest active collider that the ray meets.
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = default;
			float nearest = float.MaxValue;
			var direction = N.Vector3.Normalize(ray.direction.ToNumerics());
			foreach (var o in GameObject.scene)
			{
				var collider = o.GetComponent<Collider>();
				if (collider == null || !o.activeSelf)
					continue;
				var toCentre = (o.transform.position - ray.origin).ToNumerics();
				float along = N.Vector3.Dot(toCentre, direction);
				float inside = collider.radius * collider.radius - toCentre.LengthSquared() + along * along;
				if (inside < 0)
					continue;
				float half = MathF.Sqrt(inside);
				if (along + half >= 0 && along - half < nearest)
				{
					nearest = along - half;
					hit.collider = collider;
				}
			}
			return hit.collider != null;
		}
	}

	public class Camera : Component
	{
		/// <summary>
		/// Here this is a plain field that the host sets, while in Unity Camera.main is a read-only
		/// property giving the enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main;
		/// <summary>
		/// This adds the screen point to the camera's position, so a touch at (2, 0) with the
		/// host's camera at (0, 0, -10) becomes (2, 0, -10); Unity instead maps pixels through the
		/// camera's projection.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 point) => transform.position + point;
		public Ray ScreenPointToRay(Vector3 point) => new Ray(ScreenToWorldPoint(point), transform.forward);
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		// The touches of this frame, set by the host.
		public static Touch[] touches = new Touch[0];
		public static int touchCount => touches.Length;
	}

	public static class Mathf
	{
		public static float Sqrt(float f) => MathF.Sqrt(f);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public class WaitForSecondsRealtime
	{
		/// <summary>
		/// The seconds are ignored here; in Unity, a coroutine that yields this resumes after that
		/// much real time, but this StartCoroutine never resumes it.
		/// </summary>
		public WaitForSecondsRealtime(float seconds) { }
	}

	public class Sprite
	{
		public string name;
	}

	public class AudioClip
	{
		public string name;
		public float length;
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		long end;
		public bool isPlaying => Environment.TickCount64 < end;

		public void Play()
		{
			end = Environment.TickCount64 + (long)(clip.length * 1000);
			Console.WriteLine("play " + clip.name);
		}

		/// <summary>
		/// This ends the play outright, and no position is kept; Unity's Pause keeps the position
		/// so UnPause can continue the clip.
		/// </summary>
		public void Pause() => end = 0;
	}

	public static class Application
	{
		public static void OpenURL(string url) => Console.WriteLine("open " + url);
		public static void Quit() => Console.WriteLine("quit");
	}

	public static class Handheld
	{
		public static void Vibrate() => Console.WriteLine("vibrate");
	}
}
