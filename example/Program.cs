// The start: the host plays one scripted session, from the countdown of "Level 1" to the high-score table of
// "Game Over", moving the mouse, clicking, typing and reporting the contacts that the physics engine would
// detect, and prints what the player would see and hear.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

Scenes.Register();
SceneManager.LoadScene("Level 1");
Countdown();

Input.mousePosition = new Vector3(600, 0, 0);
Host.Frame(2);
Console.WriteLine($"mouse at x = 600 of {Screen.width}: paddle at x = {Object.FindObjectOfType<Paddle>().transform.position.x}, ball at x = {Ball().transform.position.x}");
Host.Click();
Host.Frame();
var ball = Ball().gameObject;
foreach (var tag in new[] { "Wall", "Player", "Unbreakable" })
	Host.Contact(ball, GameObject.FindGameObjectsWithTag(tag)[0]);
foreach (var block in GameObject.FindGameObjectsWithTag("Breakable"))
	while (block.activeInHierarchy)
	{
		Console.WriteLine($"the ball hits {block.name}");
		Host.Contact(ball, block);
		Host.Frame();
		Show();
	}

Countdown();
while (SceneManager.GetActiveScene().name != "Game Over")
{
	Host.Click();
	Host.Frame();
	Console.WriteLine("the ball falls past the paddle");
	Host.Contact(Ball().gameObject, Object.FindObjectOfType<LoseCollider>().gameObject);
	Host.Frame();
	Show();
}

var nameInput = Object.FindObjectOfType<TMP_InputField>();
if (nameInput != null)
{
	Console.WriteLine("typed: PLAYER, then Return");
	nameInput.text = "PLAYER";
	Host.Key(KeyCode.Return, true);
	Host.Frame();
	Host.Key(KeyCode.Return, false);
	Show();
}

static Ball Ball() => Object.FindObjectOfType<Ball>();

static void Countdown()
{
	for (int second = 0; second < 4; second++)
	{
		Host.Frame(60);
		Show();
	}
}

static void Show()
{
	Console.WriteLine($"[{SceneManager.GetActiveScene().name}]");
	foreach (var text in Object.FindObjectsOfType<TextMeshProUGUI>())
		Console.WriteLine($"  {text.name}: {text.text.Replace("\n", " | ")}");
}
