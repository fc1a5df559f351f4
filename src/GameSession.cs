/*
 * Holds score, lives and game speed for the whole run as one persistent object, and runs a short
 * countdown whenever a scene whose name starts with "Level" loads. OnSceneLoaded starts the
 * countdown, Update ticks it once a second with sound and text and then marks the level as
 * playing. LostLives respawns a ball until no lives remain, when IsGameOverCheck loads the game
 * over scene.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameSession : MonoBehaviour
{
	[Range(0.1f, 10f)]
	[SerializeField] float gameSpeed = 0.85f;
	[SerializeField] TextMeshProUGUI livesText;
	[SerializeField] TextMeshProUGUI scoreText;
	[SerializeField] TextMeshProUGUI levelStartText;
	[SerializeField] bool isAutoPlayEnabled;
	[SerializeField] AudioClip[] levelCountDownClips;
	[SerializeField] float levelStartDelayMax = 3;
	[SerializeField] float levelStartDelay = 3;
	[SerializeField] int bonusPoints = 200;
	[SerializeField] int playerLives;
	[SerializeField] AudioClip loseLife;
	float oldGameSpeed;
	[SerializeField] int currentScore;
	[SerializeField] bool isLevelPlaying;
	[SerializeField] string levelName;
	GameObject[] startLevelObjects;

	private void OnEnable()
	{
		SceneManager.sceneLoaded += OnSceneLoaded;
	}
	private void OnDisable()
	{
		SceneManager.sceneLoaded -= OnSceneLoaded;
	}

	private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		// Without the start text the scene never counts as a playing level, and the cursor is left
		// as it was.
		isLevelPlaying = false;

		if (levelStartText != null)
		{
			if (scene.name.StartsWith("Level"))
			{
				isLevelPlaying = true;
				Cursor.visible = false;
				levelName = scene.name;

				ShowStartingLevelWithDelay(true);
			}
			else
				Cursor.visible = true;
		}
	}

	void Awake()
	{
		if (FindObjectsOfType<GameSession>().Length > 1)
		{
			gameObject.SetActive(false);
			Destroy(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
		}

		// Tagged objects are gathered once here; each countdown shows them and hides them again
		// when it ends.
		startLevelObjects = GameObject.FindGameObjectsWithTag("ShowOnStartLevel");
	}

	private void ShowStartingLevelWithDelay(bool showLevelStart)
	{
		// The level counts as playing only after the countdown, which Update runs while this flag
		// is false.
		isLevelPlaying = !showLevelStart;

		foreach (var item in startLevelObjects)
			item.SetActive(showLevelStart);

		if (showLevelStart)
		{
			levelStartDelay = levelStartDelayMax;

			elapsed = 0;
			partialelapsed = 0;

			levelStartText.text = levelName + " Get Ready ";
			AudioSource.PlayClipAtPoint(levelCountDownClips[0], Camera.main.transform.position);
		}
	}

	// Start is called before the first frame update
	void Start()
	{
		currentScore = 0;
		scoreText.text = "SCORE: " + currentScore.ToString();
		playerLives = 3;
		livesText.text = "LIVES: " + playerLives.ToString();
	}

	float elapsed = 0f;
	float partialelapsed = 0f;

	// Update is called once per frame
	void Update()
	{
		// Time scale is reapplied every frame, so gameSpeed also scales the countdown timers,
		// which read Time.deltaTime.
		Time.timeScale = gameSpeed;

		scoreText.text = "SCORE: " + currentScore.ToString();
		livesText.text = "LIVES: " + playerLives.ToString();

		if (!isLevelPlaying)
		{
			elapsed += Time.deltaTime;
			partialelapsed += Time.deltaTime;

			// With the default delay of 3, a tick sound plays near one second; near two seconds
			// the elapsed time rounds to 2, so the go sound and "Let's go" text replace it; once
			// elapsed passes 3 the countdown closes.
			if (partialelapsed >= 1 && elapsed < levelStartDelayMax)
			{
				// The modulo keeps the fraction past one second, so later ticks don't drift.
				partialelapsed %= 1;

				if (Mathf.Round(elapsed) == levelStartDelayMax - 1)
				{
					AudioSource.PlayClipAtPoint(levelCountDownClips[1], Camera.main.transform.position);
					levelStartText.text = levelName + " Let's go !";
				}
				else
					AudioSource.PlayClipAtPoint(levelCountDownClips[0], Camera.main.transform.position);


			}
			else
			if (elapsed > levelStartDelayMax)
				ShowStartingLevelWithDelay(false);
		}
	}

	public void IsGameOverCheck()
	{
		// Acts only while a level is playing, so repeated calls load the game over scene once.
		if (playerLives == 0 && IsLevelPlaying())
		{
			isLevelPlaying = false;
			Cursor.visible = true;
			SceneManager.LoadScene("Game Over");
		}
	}

	public void AddBonusScore()
	{
		// The bonus is lives times bonusPoints, e.g. 2 lives at the default 200 give 400.
		currentScore += playerLives * bonusPoints;
	}

	public void AddToScore(int pointsPerBlockDestroyed)
	{
		currentScore += pointsPerBlockDestroyed;
	}

	public int GetFinalScore()
	{
		return currentScore;
	}

	public void ResetGame()
	{
		gameObject.SetActive(false);
		Destroy(gameObject);
	}

	public bool IsAutoPlayEnabled()
	{
		return isAutoPlayEnabled;
	}

	public bool IsLevelPlaying()
	{
		return isLevelPlaying;
	}

	public void LostLives()
	{
		playerLives--;

		// A new ball is cloned from an existing one half a unit above the paddle; at zero lives
		// none is made.
		if (playerLives > 0)
		{//devo creare una nuova palla se ne perdo una
			Paddle paddle1 = FindObjectOfType<Paddle>();
			Ball paddleBall = FindObjectOfType<Ball>();

			float paddleBallx = paddle1.transform.position.x;
			float paddleBally = paddle1.transform.position.y;
			float paddleBallz = paddle1.transform.position.z;

			Instantiate(paddleBall, new Vector3(paddleBallx, paddleBally + 0.5f, paddleBallz), paddle1.transform.rotation);
			AudioSource.PlayClipAtPoint(loseLife, Camera.main.transform.position);
		}
	}
}
