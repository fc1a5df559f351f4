/*
 * Checks the play of Level 1, as Scenes builds it, one behaviour at a time: the ball waiting on
 * the paddle, the paddle following the mouse or the ball, blocks cracking and breaking for points,
 * the change of level, the power-ups, lives and the lose collider, the session's score across
 * scenes, and the music. The tests drive the stub host with frames, clicks and reported contacts,
 * then read positions, velocities, sprites and the texts shown.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BallTests : GameTest
{
	[Fact]
	public void StaysOnThePaddleAndLaunchesOnClickOnlyOnceTheLevelPlays()
	{
		var ball = Tagged("Player Ball");
		Host.Click();
		Host.Frame();
		// A click during the countdown does not launch the ball.
		Assert.Equal(0, Velocity(ball).magnitude);

		// 240 frames of 0.02 s is 4.8 s, past the countdown. Mouse x 200 of 800 puts the paddle at
		// 200 / 800 × 16 = 4, with the ball resting on it at y 1.
		Host.Frame(240);
		Input.mousePosition = new Vector3(200, 0, 0);
		Host.Frame(2);
		Assert.Equal(4, Tagged("Player").transform.position.x, 3);
		Assert.Equal(4, ball.transform.position.x, 3);
		Assert.Equal(1, ball.transform.position.y, 3);

		Host.Click();
		Host.Frame(2);
		// Launched at speed 15.
		Assert.Equal(15, Velocity(ball).magnitude, 3);
	}
}

public class PaddleTests : GameTest
{
	[Fact]
	public void FollowsTheMouseBetweenItsLimits()
	{
		Host.Frame(240);
		var paddle = Tagged("Player").transform;
		// 500 / 800 × 16 = 10; 2000 gives 40, held at 15; -300 gives -6, held at 1.
		foreach (var (mouseX, paddleX) in new[] { (500f, 10f), (2000f, 15f), (-300f, 1f) })
		{
			Input.mousePosition = new Vector3(mouseX, 0, 0);
			Host.Frame();
			Assert.Equal(paddleX, paddle.position.x, 3);
		}
	}

	[Fact]
	public void FollowsTheBallInAutoPlay()
	{
		// The autoplay flag is private, so it is set by reflection.
		typeof(GameSession).GetField("isAutoPlayEnabled", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Find<GameSession>(), true);
		var ball = Launch();
		ball.transform.position = new Vector3(5, 6, 0);
		Host.Frame();
		Assert.Equal(ball.transform.position.x, Tagged("Player").transform.position.x, 3);
	}
}

public class BlockTests : GameTest
{
	[Fact]
	public void ShowsItsHitSpriteThenBreaksForItsPoints()
	{
		var ball = Launch();
		var block = GameObject.FindGameObjectsWithTag("Breakable").Single(b => b.name == "Block 1");
		Host.Contact(ball, block);
		Host.Frame();
		// Block 1 is made to take 2 hits, so the first hit shows its one cracked sprite and scores
		// nothing, and the second breaks it for 50.
		Assert.Equal("cracked block", block.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("SCORE: 0", Shown("SCORE"));

		Host.Contact(ball, block);
		Host.Frame();
		Assert.False(block.activeInHierarchy);
		Assert.Equal("SCORE: 50", Shown("SCORE"));
	}

	[Fact]
	public void AnUnbreakableBlockIgnoresTheBallButNotTheLaser()
	{
		var ball = Launch();
		var block = Tagged("Unbreakable");
		for (int hit = 0; hit < 3; hit++)
			Host.Contact(ball, block);
		Host.Frame();
		Assert.True(block.activeInHierarchy);

		var laserBeam = Field<GameObject>(Find<Paddle>(), "laserBeam");
		var laser = Object.Instantiate(laserBeam, new Vector3(9, 3, 0), Quaternion.identity);
		Host.Contact(laser, block);
		Host.Frame();
		Assert.False(block.activeInHierarchy);
		Assert.False(laser.activeInHierarchy);

		// Two lasers on one block in the same frame break it once.
		var breakable = GameObject.FindGameObjectsWithTag("Breakable").Single(b => b.name == "Block 1");
		foreach (var x in new[] { 3f, 4f })
			Host.Contact(Object.Instantiate(laserBeam, new Vector3(x, 3, 0), Quaternion.identity), breakable);
		Host.Frame();
		// 50 for the unbreakable block plus 50 for Block 1; Block 2 is still there, so the level
		// goes on.
		Assert.Equal("SCORE: 100", Shown("SCORE"));
		Assert.Equal("Level 1", Scene);
	}
}

public class LevelTests : GameTest
{
	[Fact]
	public void BreakingTheLastBreakableBlockLoadsTheNextLevel()
	{
		Launch();
		Assert.Equal("Level 1", Find<Level>().GetLevelName());
		BreakAllBlocks();
		Host.Frame();
		Assert.Equal("Level 2", Scene);
		Assert.Equal("Level 2", Find<Level>().GetLevelName());
	}
}

public class PowerUpTests : GameTest
{
	[Fact]
	public void CaughtByThePaddleTheyChangeItAndTheBallUntilTheyEnd()
	{
		var ball = Launch();
		var paddle = Tagged("Player");
		var powerUp = Drop("Power UP E");
		Host.Contact(paddle, powerUp);
		Host.Frame();
		Assert.False(powerUp.activeInHierarchy);
		// E widens the paddle to 1.5 and moves its right limit from 15 to 14.5.
		Assert.Equal(1.5f, paddle.transform.localScale.x, 3);
		Input.mousePosition = new Vector3(2000, 0, 0);
		Host.Frame();
		Assert.Equal(14.5f, paddle.transform.position.x, 3);

		Host.Contact(paddle, Drop("Power UP S"));
		Host.Frame();
		Assert.Equal(1, paddle.transform.localScale.x, 3);
		Assert.Equal("slow ball", ball.GetComponent<SpriteRenderer>().sprite.name);
		// S brings back the normal width and slows the ball from 15 to 10; two more S bring it
		// down to 2.
		Assert.Equal(10, Velocity(ball).magnitude, 3);
		Host.Contact(paddle, Drop("Power UP S"));
		Host.Contact(paddle, Drop("Power UP S"));
		Host.Frame();
		Assert.Equal(2, Velocity(ball).magnitude, 3);

		// Within 600 frames (12 s) the slowing ends: speed 15 and the normal ball sprite again.
		Host.Frame(600);
		Assert.Equal("ball", ball.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(15, Velocity(ball).magnitude, 3);

		Host.Contact(paddle, Drop("Power UP L"));
		Host.Frame();
		Assert.Single(Object.FindObjectsOfType<LaserBeam>());
		Host.Frame(60);
		// L fires one beam at once and another within 60 frames (1.2 s).
		Assert.Equal(2, Object.FindObjectsOfType<LaserBeam>().Length);

		Host.Contact(paddle, Drop("Power UP T"));
		Host.Frame();
		Assert.Equal(3, Object.FindObjectsOfType<Ball>().Length);
	}
}

public class LivesTests : GameTest
{
	[Fact]
	public void LosingTheLastBallCostsALifeAndTheThirdLossEndsTheGame()
	{
		var loseCollider = Find<LoseCollider>().gameObject;
		var ball = Launch();
		Host.Contact(ball, loseCollider);
		Host.Frame();
		Assert.Equal("LIVES: 2", Shown("LIVES"));
		var newBall = Tagged("Player Ball");
		Assert.NotSame(ball, newBall);
		Assert.Equal(Tagged("Player").transform.position.x, newBall.transform.position.x, 3);

		Host.Contact(Launch(), loseCollider);
		Host.Contact(Launch(), loseCollider);
		// No frame runs after the third loss, so the scene changes during the contact itself.
		Assert.Equal("Game Over", Scene);
	}

	[Fact]
	public void NothingElseReachingTheLoseColliderCostsALife()
	{
		var loseCollider = Find<LoseCollider>().gameObject;
		Launch();
		Host.Contact(Tagged("Player"), Drop("Power UP T"));
		Host.Frame();
		Host.Contact(Tagged("Player Ball"), loseCollider);
		var powerUp = Drop("Power UP E");
		Host.Contact(powerUp, loseCollider);
		Host.Frame();
		// T gives three balls, so losing one leaves two and costs no life; a power-up that reaches
		// the lose collider is simply removed.
		Assert.Equal(2, Object.FindObjectsOfType<Ball>().Length);
		Assert.False(powerUp.activeInHierarchy);
		Assert.Equal("LIVES: 3", Shown("LIVES"));
	}
}

public class GameSessionTests : GameTest
{
	[Fact]
	public void CountsDownBeforeTheLevelPlays()
	{
		// After 120 frames (2.4 s) the text says go but play has not begun; by 180 frames (3.6 s)
		// it has, and the ShowOnStartLevel objects are gone.
		Assert.Equal("Level 1 Get Ready ", Shown("Level Start"));
		Host.Frame(120);
		Assert.Equal("Level 1 Let's go !", Shown("Level Start"));
		Assert.False(Find<GameSession>().IsLevelPlaying());
		Host.Frame(60);
		Assert.True(Find<GameSession>().IsLevelPlaying());
		Assert.Empty(GameObject.FindGameObjectsWithTag("ShowOnStartLevel"));
	}

	[Fact]
	public void OneSessionKeepsTheScoreAcrossScenesUntilReset()
	{
		var session = Find<GameSession>();
		Launch();
		BreakAllBlocks();
		Host.Frame();
		// The same session is carried into Level 2, with 100 from Level 1's two blocks at 50 each.
		Assert.Same(session, Assert.Single(Object.FindObjectsOfType<GameSession>()));
		Assert.Equal("SCORE: 100", Shown("SCORE"));

		session.AddBonusScore();
		// 100 plus three times 200 gives 700.
		Assert.Equal(100 + 3 * 200, session.GetFinalScore());
		session.ResetGame();
		Host.Frame();
		Assert.Null(Find<GameSession>());
	}
}

public class MusicTests : GameTest
{
	[Fact]
	public void OneGameMusicAcrossScenesStopsAndStartsAgain()
	{
		var music = Find<GameMusic>();
		SceneManager.LoadScene("Level 2");
		Host.Frame();
		Assert.Same(music, Assert.Single(Object.FindObjectsOfType<GameMusic>()));
		var source = music.GetComponent<AudioSource>();
		Assert.True(source.isPlaying);

		// ChangeMusicPlay toggles the music and returns whether it now plays.
		Assert.False(music.ChangeMusicPlay());
		Assert.False(source.isPlaying);
		Assert.True(music.ChangeMusicPlay());
		Assert.True(source.isPlaying);
	}
}
