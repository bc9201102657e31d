// A plain stand-in for the parts of the Unity engine that the scripts of src/ call, and those the host
// (example/) needs to build scenes and play the engine's part. It is not Unity: it simulates no physics
// and no collisions, renders nothing, plays no sound and loads no scene files. Objects keep their
// components and a transform hierarchy; the host moves them, sets touches, keys and taps, runs the
// frames, and reads what the GUI drew, which sounds played and which scene was asked for.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static implicit operator bool(Object o) => o != null;
	}

	public class GameObject : Object
	{
		/// <summary>The live objects of the loaded scene, in the order they were made.</summary>
		public static List<GameObject> scene = new List<GameObject>();
		public string tag = "Untagged";
		public Transform transform;
		public List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			this.transform = this.AddComponent<Transform>();
			scene.Add(this);
		}

		public Rigidbody rigidbody => this.GetComponent<Rigidbody>();
		public Collider collider => this.GetComponent<Collider>();

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			this.components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => (T)this.components.Find(c => c is T);

		public static GameObject FindGameObjectWithTag(string tag) => scene.Find(o => o.tag == tag);

		public static GameObject[] FindGameObjectsWithTag(string tag) => scene.FindAll(o => o.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform => this.gameObject.transform;
		public Rigidbody rigidbody => this.gameObject.rigidbody;
		public Collider collider => this.gameObject.collider;
		public AudioSource audio => this.gameObject.GetComponent<AudioSource>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class Transform : Component
	{
		private Transform parentTransform;
		private Vector3 localPosition;
		private Quaternion localRotation = Quaternion.identity;

		/// <summary>Setting a parent keeps the world position and rotation.</summary>
		public Transform parent
		{
			get => this.parentTransform;
			set
			{
				Vector3 p = this.position;
				Quaternion r = this.rotation;
				this.parentTransform = value;
				this.position = p;
				this.rotation = r;
			}
		}

		public Vector3 position
		{
			get => this.parentTransform ? this.parentTransform.position + this.parentTransform.rotation * this.localPosition : this.localPosition;
			set => this.localPosition = this.parentTransform ? Quaternion.Inverse(this.parentTransform.rotation) * (value - this.parentTransform.position) : value;
		}

		public Quaternion rotation
		{
			get => this.parentTransform ? this.parentTransform.rotation * this.localRotation : this.localRotation;
			set => this.localRotation = this.parentTransform ? Quaternion.Inverse(this.parentTransform.rotation) * value : value;
		}

		public Vector3 up => this.rotation * new Vector3(0, 1, 0);
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 centerOfMass;
		public bool isKinematic;
	}

	public class Collider : Component
	{
		/// <summary>The size of the box around the object's position, set by the scene.</summary>
		public Vector3 size;

		public Bounds bounds => new Bounds(this.transform.position, this.size);
	}

	/// <summary>Plain values: no wheel physics is simulated.</summary>
	public class WheelCollider : Collider
	{
		public float motorTorque;
		public float brakeTorque;
		public float steerAngle;
		public float radius;
		public float suspensionDistance;
		public float rpm;
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;

		public bool HitTest(Vector2 screenPosition)
		{
			Vector3 p = this.transform.position;
			return this.enabled && new Rect(p.x * Screen.width + this.pixelInset.x, p.y * Screen.height + this.pixelInset.y, this.pixelInset.width, this.pixelInset.height).Contains(screenPosition);
		}
	}

	public class AudioSource : Behaviour
	{
		/// <summary>Every source that played, in order, for the host to print.</summary>
		public static List<AudioSource> played = new List<AudioSource>();

		public void Play() => played.Add(this);
	}

	public class HideInInspector : Attribute
	{
	}

	public class Collision
	{
		public GameObject gameObject;

		public Collision(GameObject other) => this.gameObject = other;
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	public static class Physics
	{
		/// <summary>The nearest collider box that the ray meets within maxDistance; a box holding the origin is left out.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			bool found = false;
			foreach (GameObject o in GameObject.scene)
			{
				foreach (Component c in o.components)
				{
					if (!(c is Collider collider) || collider.bounds.Contains(origin))
					{
						continue;
					}
					Bounds box = collider.bounds;
					float near = 0;
					float far = maxDistance;
					for (int axis = 0; axis < 3 && near <= far; axis++)
					{
						float low = box.center[axis] - box.size[axis] / 2 - origin[axis];
						float high = box.center[axis] + box.size[axis] / 2 - origin[axis];
						if (direction[axis] == 0)
						{
							far = low <= 0 && high >= 0 ? far : -1;
							continue;
						}
						near = Math.Max(near, Math.Min(low / direction[axis], high / direction[axis]));
						far = Math.Min(far, Math.Max(low / direction[axis], high / direction[axis]));
					}
					if (near <= far)
					{
						maxDistance = near;
						hitInfo.point = origin + direction * near;
						found = true;
					}
				}
			}
			return found;
		}
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		public bool Contains(Vector3 point) => Math.Abs(point.x - this.center.x) <= this.size.x / 2 && Math.Abs(point.y - this.center.y) <= this.size.y / 2 && Math.Abs(point.z - this.center.z) <= this.size.z / 2;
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

		public static Vector3 zero => new Vector3(0, 0, 0);
		public float magnitude => (float)Math.Sqrt(this.x * this.x + this.y * this.y + this.z * this.z);
		public float this[int axis] => axis == 0 ? this.x : axis == 1 ? this.y : this.z;

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		/// <summary>Degrees about z, then x, then y, as Unity turns them.</summary>
		public static Quaternion Euler(float x, float y, float z) => Turn(0, 1, 0, y) * Turn(1, 0, 0, x) * Turn(0, 0, 1, z);

		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		private static Quaternion Turn(float x, float y, float z, float degrees)
		{
			float half = degrees * (float)Math.PI / 360;
			float sin = (float)Math.Sin(half);
			return new Quaternion(x * sin, y * sin, z * sin, (float)Math.Cos(half));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
			return new Vector3(r.x, r.y, r.z);
		}
	}

	public struct Matrix4x4
	{
		private Vector3 translation;
		private Quaternion rotation;
		private Vector3 scale;

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => new Matrix4x4 { translation = pos, rotation = q, scale = s };

		public Vector3 MultiplyPoint3x4(Vector3 p) => this.translation + this.rotation * new Vector3(p.x * this.scale.x, p.y * this.scale.y, p.z * this.scale.z);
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

		public bool Contains(Vector2 point) => point.x >= this.x && point.x < this.x + this.width && point.y >= this.y && point.y < this.y + this.height;
	}

	public enum KeyCode
	{
		Space = 32
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		/// <summary>The fingers on the screen and the keys held, as the host sets them.</summary>
		public static Touch[] touches = new Touch[0];
		public static List<KeyCode> held = new List<KeyCode>();

		public static int touchCount => touches.Length;

		public static Touch GetTouch(int index) => touches[index];

		public static bool GetKey(KeyCode key) => held.Contains(key);
	}

	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>The host's frame step.</summary>
		public static float fixedDeltaTime = 0.02f;

		public static float deltaTime => fixedDeltaTime * timeScale;
	}

	public static class Screen
	{
		public static int width = 320;
		public static int height = 480;
	}

	public static class Application
	{
		public static int loadedLevel;
		public static int levelCount = 1;
		/// <summary>The scene asked for by LoadLevel, or -1; the host loads it once the frame ends.</summary>
		public static int levelToLoad = -1;

		public static void LoadLevel(int index) => levelToLoad = index;
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;

		public static void SetInt(string key, int value) => values[key] = value;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
	}

	public class GUISkin
	{
	}

	public class GUIStyle
	{
		public string name;

		public static implicit operator GUIStyle(string name) => new GUIStyle { name = name };
	}

	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, 1));
		public static GUISkin skin;
		/// <summary>What the GUI drew this frame: style name, text and screen rect, as the host prints it.</summary>
		public static List<string> drawn = new List<string>();
		/// <summary>The host's tap of this frame, in screen pixels from the bottom left, or null.</summary>
		public static Vector2? tap;

		public static void Label(Rect position, string text, GUIStyle style) => Draw(position, text, style);

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Rect screen = Draw(position, text, style);
			return tap.HasValue && screen.Contains(new Vector2(tap.Value.x, Screen.height - tap.Value.y));
		}

		private static Rect Draw(Rect position, string text, GUIStyle style)
		{
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(position.x, position.y, 0));
			Vector3 b = matrix.MultiplyPoint3x4(new Vector3(position.x + position.width, position.y + position.height, 0));
			Rect screen = new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
			drawn.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1} [{2:0.#},{3:0.#} {4:0.#}x{5:0.#}]", style.name, text == string.Empty ? string.Empty : " " + text, screen.x, screen.y, screen.width, screen.height));
			return screen;
		}
	}
}
