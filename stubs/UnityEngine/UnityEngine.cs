// Stand-in for the Unity engine: no renderer and no physics engine, only the members that the
// scripts in src/ and the host in example/ call. Vector and rotation math is handed on to
// System.Numerics, in Unity's conventions (degrees; Euler turns about z, then x, then y).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 left => new Vector3(-1, 0, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public struct Quaternion
	{
		N.Quaternion q;
		Quaternion(N.Quaternion q) { this.q = q; }
		public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
		const float Radians = MathF.PI / 180;
		public static Quaternion Euler(float x, float y, float z) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Radians, x * Radians, z * Radians));
		public static Quaternion AngleAxis(float angle, Vector3 axis) => new Quaternion(N.Quaternion.CreateFromAxisAngle(new N.Vector3(axis.x, axis.y, axis.z), angle * Radians));
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
		public static Vector3 operator *(Quaternion a, Vector3 v) => new Vector3(N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), a.q));
		public override string ToString() => $"({q.X:0.00}, {q.Y:0.00}, {q.Z:0.00}, {q.W:0.00})";
	}

	public enum KeyCode { Escape }

	// What the host holds down; the host clears keys after the frame they were pressed in.
	public static class Input
	{
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static float GetAxis(string name) => axes.GetValueOrDefault(name);
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
	}

	// fixedDeltaTime is the physics step, the engine's default of 0.02 s.
	public static class Time { public static float deltaTime, fixedDeltaTime = 0.02f; }

	// Records what the scripts asked, for the host to act on.
	public static class Application
	{
		public static bool quit;
		public static string levelToLoad;
		public static void Quit() => quit = true;
		public static void LoadLevel(string name) => levelToLoad = name;
	}

	public class GameObject
	{
		public string name;
		public readonly Transform transform;
		public bool activeSelf = true;
		readonly List<Component> components = new List<Component>();
		public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); }
		public void SetActive(bool value) => activeSelf = value;
		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() =>
			components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		// Calls the method of that name, private or not, on every component that has it, as the engine
		// calls Start, Update and the hit callbacks.
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var component in components.ToArray())
			{
				var method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
			}
		}
	}

	public class Component
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		public Vector3 position, localEulerAngles;
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Transform parent
		{
			get => parentTransform;
			set { parentTransform = value; value.children.Add(this); }
		}
	}

	public class MonoBehaviour : Component { }
	public class Material { public string name; }
	public class MeshRenderer : Component { public Material material; }
	public class Collider : Component { }
	public class Collision { public GameObject gameObject; }

	// No physics: it sums the forces, turned into world space by its rotation, and the torques it is given.
	public class Rigidbody : Component
	{
		public Quaternion rotation = Quaternion.identity;
		public bool useGravity = true;
		public Vector3 force, torque;
		public void AddRelativeForce(Vector3 relativeForce) => force += rotation * relativeForce;
		public void AddTorque(Vector3 value) => torque += value;
	}
}

namespace UnityEngine.UI
{
	public class Text : Component { public string text; }
}
