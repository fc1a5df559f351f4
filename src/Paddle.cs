using System;
using UnityEngine;

/// <summary>
/// Follows the mouse, or the ball in autoplay. It holds at most one power-up, identified by its tag
/// in player1powerup and timed by timerpowerup.
/// </summary>
public class Paddle : MonoBehaviour
{
	[SerializeField] float screenWidthInUnits = 16f;
	[SerializeField] float minX = 1f;
	[SerializeField] float maxX = 15f;
	[SerializeField] int maxSecondsPowerUp = 10;
	[SerializeField] float growPaddle = 0.5f;
	[SerializeField] GameObject laserBeam;
	[SerializeField] float maxInstantiationTimerLaser = 1f;
	[SerializeField] float instantiationTimerLaser;
	[SerializeField] bool firstInstanceLaser = true;
	[SerializeField] bool shootLaser;
	[SerializeField] AudioClip[] powerUpClips;

	Vector3 originalLocalscale;
	GameSession theGameSession;
	Ball theBall;

	[SerializeField] string player1powerup;

	[SerializeField] float timerpowerup;
	[SerializeField] float seconds;

	// Start is called before the first frame update
	void Start()
	{
		player1powerup = null;
		theGameSession = FindObjectOfType<GameSession>();
		theBall = FindObjectOfType<Ball>();

		originalLocalscale = gameObject.transform.localScale;
	}

	// Update is called once per frame
	void Update()
	{		
		// The paddle stays frozen during the countdown.
		if (theGameSession.IsLevelPlaying())
        {
			// The ball is looked up again every frame, because balls are destroyed and cloned.
			// With several balls, it is whichever one FindObjectOfType returns.
			theBall = FindObjectOfType<Ball>();

			Vector2 paddlepos = new Vector2(transform.position.x, transform.position.y);

			// A grown paddle's range shrinks by growPaddle on each side, 1.5 to 14.5 with the
			// defaults.
			if (player1powerup == "Power UP E")
				paddlepos.x = Mathf.Clamp(GetXPos(), minX + growPaddle, maxX - growPaddle);
			else
				paddlepos.x = Mathf.Clamp(GetXPos(), minX, maxX);

			transform.position = paddlepos;


			if (player1powerup != null)
			{
				timerpowerup -= Time.deltaTime;
				// This turns negative only once timerpowerup drops below 0 (Floor of -0.1 is -1),
				// so a power-up lasts maxSecondsPowerUp seconds.
				seconds = (float)Math.Floor(timerpowerup % 60);

				// The laser needs a call every frame to count down its firing interval.
				if (player1powerup == "Power UP L")
					LaserShoot(player1powerup);

				if (seconds < 0f)
				{
					ResetPowerUP();
				}
			}

		}
	}

	private float GetXPos()
	{
		if (theGameSession.IsAutoPlayEnabled())
			return theBall.transform.position.x;
		else
			return Input.mousePosition.x / Screen.width * screenWidthInUnits;
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.gameObject.tag.Contains("Power UP"))
		{
			PowerUpSelector(collision.gameObject.tag);

			collision.gameObject.SetActive(false);
			Destroy(collision.gameObject);
		}
	}

	private void PowerUpSelector(string powerUp)
	{
		PlaySoundPowerUp();

		switch (powerUp)
		{
			case "Power UP E":
				{
					PaddleGrow(powerUp);
					break;
				}
			case "Power UP S":
				{
					SlowSpeed(powerUp);
					break;
				}
			case "Power UP T":
				{
					TripleBall(powerUp);
					break;
				}
			case "Power UP L":
				{
					// Picking up the laser again restarts its duration and fires at once.
					firstInstanceLaser = true;
					LaserShoot(powerUp);
					break;
				}
			default:
				break;
		}
	}

	private void PaddleGrow(string powerUp)
	{ //qui gestiamo l'allungamento
		
		 // Picking up the same grow power-up again leaves the scale alone and only restarts the
		 // timer.
		 if (player1powerup == null)
				gameObject.transform.localScale += new Vector3(growPaddle, 0, 0);
		 else
			 if (player1powerup != "Power UP E") 
					{	//se è diverso da null e dal powerup che sto raccogliendo
						ResetPowerUP();	// resetto il modificatore prima della selezione
						gameObject.transform.localScale += new Vector3(growPaddle, 0, 0);
					}

		player1powerup = powerUp;
		ResetPowerUPTimer(); 
	}

	private void SlowSpeed(string powerUp)
	{ //qui gestiamo la diminuzione di velocità
		// Repeated slow pickups stack, each one lowering the speed one more step.
		if (player1powerup == null || player1powerup == "Power UP S") 
			{
				theBall.DecreaseSpeed();
			} 
		else 
			if (player1powerup != null)
			{	//se è diverso da null e dal powerup che sto raccogliendo
				ResetPowerUP();	// resetto il modificatore prima della selezione
				theBall.DecreaseSpeed();
			}

		player1powerup = powerUp;
		ResetPowerUPTimer();
	}

	private void TripleBall(string powerUp)
	{ //gestico la logica di presenza di 3 palle sullo schermo

		// This ends any other power-up first. The two clones start 0.2 units to either side with
		// the same velocity, and they remain after the timer expires.
		ResetPowerUP();
				
		//assumo che ci sia sempre piè di una palla stampata e clono la prima con una posizione uguale e con lo stesso tag
		Ball paddleBallClone = Instantiate(theBall, new Vector3(theBall.transform.position.x + 0.2f, theBall.transform.position.y, theBall.transform.position.z), theBall.transform.rotation);
		paddleBallClone.GetComponent<Rigidbody2D>().velocity = theBall.GetComponent<Rigidbody2D>().velocity;

		Ball paddleBallClone2 = Instantiate(theBall, new Vector3(theBall.transform.position.x - 0.2f, theBall.transform.position.y, theBall.transform.position.z), theBall.transform.rotation);
		paddleBallClone2.GetComponent<Rigidbody2D>().velocity = theBall.GetComponent<Rigidbody2D>().velocity;

		player1powerup = powerUp;
		ResetPowerUPTimer();
	}

	private void LaserShoot(string powerUp)
	{//instanzio (il powerUp Laser ci mette in condizione di presenza del laser per x secondi
		if (firstInstanceLaser == true)
		{
			ResetPowerUP();
			player1powerup = powerUp;
			ResetPowerUPTimer();

			LaserShootInstance();
		}

		firstInstanceLaser = false;

		instantiationTimerLaser -= Time.deltaTime;
		if (instantiationTimerLaser <= 0)
		{
			LaserShootInstance();
			instantiationTimerLaser = maxInstantiationTimerLaser;
		}
	}

	private void LaserShootInstance()
	{
		// z - 1 places the beam in front of the paddle.
		Instantiate(laserBeam, new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z - 1), transform.rotation); //creo le istanze del laser
	}

	private void ResetPowerUP()
	{
		// Only the ball referenced by theBall gets its speed and sprite back.
		theBall.DefaultSpeed();

		gameObject.transform.localScale = originalLocalscale;
		player1powerup = null;		
		firstInstanceLaser = true;
		instantiationTimerLaser = maxInstantiationTimerLaser;
		ResetPowerUPTimer();
	}

	private void ResetPowerUPTimer()
	{
		timerpowerup = maxSecondsPowerUp;
		seconds = maxSecondsPowerUp;
	}

	void PlaySoundPowerUp()
	{
		AudioSource.PlayClipAtPoint(powerUpClips[UnityEngine.Random.Range(0, powerUpClips.Length)], Camera.main.transform.position);
	}
}
