// The host's part that the scene files would hold: the scenes in build order, each made in code with the
// scripts' serialized fields set by reflection, as Unity's serializer would set them, and the prefabs.
// Sprites and clips are blank placeholders, named for what they stand for.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
	// Where the high-score pages are: the HIGHSCORE_SERVER setting, else the server's default on this machine.
	public static string highScoreServer = Environment.GetEnvironmentVariable("HIGHSCORE_SERVER") ?? "http://127.0.0.1:8085";

	// Made outside a scene's loading, so they are prefabs.
	static GameObject sparkles, laserBeam;
	static GameObject[] powerUps;

	public static void Register()
	{
		sparkles = Make("Block Sparkles");
		laserBeam = Make("Laser Beam", "Laser");
		Add<Rigidbody2D>(laserBeam);
		Add<Collider2D>(laserBeam);
		Add<LaserBeam>(laserBeam, "laserSounds", Clips("laser"));
		powerUps = "ESTL".Select(letter =>
		{
			var powerUp = Make("Power UP " + letter, "Power UP " + letter);
			Add<PowerUp>(powerUp);
			Add<Rigidbody2D>(powerUp);
			Add<Collider2D>(powerUp, "isTrigger", true);
			return powerUp;
		}).ToArray();
		SceneManager.buildOrder.Add(("Level 1", () => Level(2, 1)));
		SceneManager.buildOrder.Add(("Level 2", () => Level(1, 2, 1)));
		SceneManager.buildOrder.Add(("Game Over", GameOver));
	}

	// A level: a breakable block for each number of hits given, and one unbreakable block.
	static void Level(params int[] blockHits)
	{
		Add<Camera>(Make("Main Camera"));
		var session = Make("Game Session");
		Add<GameSession>(session,
			"livesText", Text("LIVES", session),
			"scoreText", Text("SCORE", session),
			"levelStartText", Text("Level Start", session, "ShowOnStartLevel"),
			"levelCountDownClips", Clips("countdown beep", "countdown go"),
			"loseLife", Clips("lose life")[0]);
		var music = Make("Game Music");
		Add<GameMusic>(music);
		Add<AudioSource>(music, "clip", Clips("music")[0], "playOnAwake", true);
		Add<Level>(Make("Level"));
		Add<SceneLoader>(Make("Scene Loader"));

		var paddle = Make("Paddle", "Player", 8, 0.5f);
		Add<Collider2D>(paddle);
		Add<Paddle>(paddle, "powerUpClips", Clips("power up"), "laserBeam", laserBeam);
		var ball = Make("Ball", "Player Ball", 8, 1);
		Add<Rigidbody2D>(ball);
		Add<AudioSource>(ball);
		var ballSprite = Sprite("ball");
		Add<SpriteRenderer>(ball, "sprite", ballSprite);
		Add<Collider2D>(ball);
		Add<Ball>(ball, "paddle1", paddle.GetComponent<Paddle>(), "ballSounds", Clips("bounce 1", "bounce 2"),
			"originalSprite", ballSprite, "slowspeedSprite", Sprite("slow ball"));

		for (int i = 0; i <= blockHits.Length; i++)
		{
			bool breakable = i < blockHits.Length;
			var block = Make(breakable ? "Block " + (i + 1) : "Unbreakable Block", breakable ? "Breakable" : "Unbreakable", 3 + 3 * i, 8);
			Add<SpriteRenderer>(block, "sprite", Sprite("block"));
			Add<Collider2D>(block);
			Add<Block>(block, "breakSound", Clips("break")[0], "blockSparklesVFX", sparkles, "pointsPerBlockDestroyed", 50, "powerUps", powerUps,
				"hitSprites", Enumerable.Range(1, breakable ? blockHits[i] - 1 : 0).Select(hit => Sprite("cracked block")).ToArray());
		}

		foreach (var (x, y) in new[] { (0f, 6f), (16f, 6f), (8f, 12f) })
			Add<Collider2D>(Make("Wall", "Wall", x, y));
		var loseCollider = Make("Lose Collider", "Untagged", 8, -1);
		Add<Collider2D>(loseCollider, "isTrigger", true);
		Add<LoseCollider>(loseCollider);
	}

	static void GameOver()
	{
		Add<Camera>(Make("Main Camera"));
		var form = Make("Name Input");
		Add<TMP_InputField>(form);
		Add<HighScoreController>(Make("High Scores"),
			"highScoreColumn", Text("Scores", null),
			"playerNameColumn", Text("Names", null),
			"playerInputName", form.GetComponent<TMP_InputField>(),
			"playerInputForm", form,
			"playerInputText", Text("Message", form),
			"addScoreURL", highScoreServer + "/unity/da/addscore.php",
			"highscoreURL", highScoreServer + "/unity/da/display.php");
	}

	static GameObject Make(string name, string tag = "Untagged", float x = 0, float y = 0)
	{
		var gameObject = new GameObject(name) { tag = tag };
		gameObject.transform.position = new Vector3(x, y, 0);
		return gameObject;
	}

	// Adds the component and sets its fields: name, value, name, value...
	static T Add<T>(GameObject gameObject, params object[] fields) where T : Component, new()
	{
		var component = gameObject.AddComponent<T>();
		for (int i = 0; i < fields.Length; i += 2)
			typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
		return component;
	}

	// A text, the child of parent when one is given (kept and destroyed with it).
	static TextMeshProUGUI Text(string name, GameObject parent, string tag = "Untagged")
	{
		var text = Make(name, tag);
		text.transform.parent = parent?.transform;
		return Add<TextMeshProUGUI>(text);
	}

	static AudioClip[] Clips(params string[] names) => names.Select(name => new AudioClip { name = name }).ToArray();

	static Sprite Sprite(string name) => new Sprite { name = name };
}
