// Plain stand-in for the Unity engine: values, input, time, sound (printed), sprites and 2D physics bodies
// (a body moves by its velocity; contacts are reported by the host, not detected).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public float magnitude => MathF.Sqrt(x * x + y * y);
		public Vector2 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector2(0, 0);

		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3(0, 0, 0);
		public void Normalize() => this = normalized;

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion();
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
		public static float Round(float f) => MathF.Round(f);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
		/// <summary>
		/// Here the maximum is never returned, since NextDouble stays below 1; Unity's float Range
		/// can return it.
		/// </summary>
		public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
	}

	// A frame lasts fixedDeltaTime; deltaTime is that, scaled by timeScale.
	public static class Time
	{
		public const float fixedDeltaTime = 0.02f;
		public static float timeScale = 1, deltaTime, time;
	}

	public enum KeyCode { Return = 13 }

	// The host sets mousePosition and gives clicks and keys through Host.
	public static class Input
	{
		internal static bool clicked;
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; set; }
		/// <summary>
		/// Only button 0 can read as pressed in this stub; Unity reports each mouse button.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && clicked;
		public static bool GetKey(KeyCode key) => held.Contains(key);
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 800 here; in Unity it is the current screen or window width in pixels.
		/// </summary>
		public static int width = 800;
	}

	public static class Cursor
	{
		public static bool visible = true;
	}

	public static class Debug
	{
		public static void LogError(object message) => Console.WriteLine(message);
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	// No sound device: each sound played prints "[sound] <clip name>".
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool playOnAwake;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			PlayClipAtPoint(clip, transform.position);
		}

		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip clip) => PlayClipAtPoint(clip, transform.position);
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Console.WriteLine("[sound] " + clip.name);
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;

		// Mass 1: the force changes the velocity over one fixed time step.
		public void AddForce(Vector2 force) => velocity += force * Time.fixedDeltaTime;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
	}
}
