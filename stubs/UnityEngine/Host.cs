// Plain stand-in for the Unity engine: what the engine itself does around the scripts, called by the host
// (the example and the tests): run frames, give mouse clicks and keys, report the contacts that the physics
// engine would detect, and start afresh.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<(GameObject gameObject, float time)> destroys = new List<(GameObject, float)>();

		// Each frame: Start for new behaviours, FixedUpdate, bodies move by their velocity, Update, due destroys.
		public static void Frame(int count = 1)
		{
			for (int i = 0; i < count; i++)
			{
				Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
				var behaviours = Object.FindObjectsOfType<MonoBehaviour>();
				foreach (var behaviour in behaviours.Where(b => b.isActiveAndEnabled && !b.started))
				{
					behaviour.started = true;
					behaviour.Send("Start");
				}
				foreach (var behaviour in behaviours.Where(b => b.isActiveAndEnabled))
					behaviour.Send("FixedUpdate");
				foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
					body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
				foreach (var behaviour in behaviours.Where(b => b.isActiveAndEnabled))
					behaviour.Send("Update");
				Input.clicked = false;
				Time.time += Time.deltaTime;
				foreach (var due in destroys.Where(d => d.time <= Time.time).ToArray())
				{
					destroys.Remove(due);
					due.gameObject.DestroyNow();
				}
			}
		}

		public static void Click()
		{
			Input.clicked = true;
		}

		public static void Key(KeyCode key, bool down)
		{
			if (down)
				Input.held.Add(key);
			else
				Input.held.Remove(key);
		}

		// OnCollisionEnter2D on both objects, or OnTriggerEnter2D on both when either collider is a trigger.
		public static void Contact(GameObject a, GameObject b)
		{
			if (!a.activeInHierarchy || !b.activeInHierarchy)
				return;
			Collider2D colliderA = a.GetComponent<Collider2D>(), colliderB = b.GetComponent<Collider2D>();
			if (colliderA?.isTrigger == true || colliderB?.isTrigger == true)
			{
				a.Send("OnTriggerEnter2D", colliderB);
				b.Send("OnTriggerEnter2D", colliderA);
			}
			else
			{
				a.Send("OnCollisionEnter2D", new Collision2D { gameObject = b });
				b.Send("OnCollisionEnter2D", new Collision2D { gameObject = a });
			}
		}

		public static void Reset()
		{
			GameObject.world.Clear();
			destroys.Clear();
			SceneManager.Reset();
			Input.clicked = false;
			Input.held.Clear();
			Input.mousePosition = default;
			Time.time = 0;
			Time.timeScale = 1;
			Cursor.visible = true;
		}
	}
}
