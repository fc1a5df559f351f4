using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in's state is static: one test at a time, each from a fresh "Level 1".
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
	protected GameTest()
	{
		// Reset clears the build order too, so Register must follow it before LoadScene looks
		// "Level 1" up.
		Host.Reset();
		Scenes.Register();
		SceneManager.LoadScene("Level 1");
	}

	protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
	protected static GameObject Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag).First();
	protected static string Scene => SceneManager.GetActiveScene().name;
	protected static string Shown(string textName) => Object.FindObjectsOfType<TextMeshProUGUI>().Single(t => t.name == textName).text;
	protected static Vector2 Velocity(GameObject gameObject) => gameObject.GetComponent<Rigidbody2D>().velocity;

	protected static T Field<T>(object target, string name) =>
		(T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

	// Through the countdown, then a click launches the ball.
	protected static GameObject Launch()
	{
		// 240 frames are four 60-frame counts, as in the example's countdown.
		Host.Frame(240);
		Host.Click();
		Host.Frame();
		return Tagged("Player Ball");
	}

	protected static void BreakAllBlocks()
	{
		var ball = Tagged("Player Ball");
		// Two contacts per block; once a block is inactive, Contact ignores further hits.
		foreach (var block in GameObject.FindGameObjectsWithTag("Breakable"))
			for (int hit = 0; hit < 2; hit++)
				Host.Contact(ball, block);
	}

	// A power-up falling from a block.
	protected static GameObject Drop(string tag)
	{
		var prefab = Field<GameObject[]>(Find<Block>(), "powerUps").Single(p => p.tag == tag);
		// At x = 8, above the paddle at (8, 0.5).
		return Object.Instantiate(prefab, new Vector3(8, 2, -1), Quaternion.identity);
	}
}
