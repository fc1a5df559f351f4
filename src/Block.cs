using UnityEngine;

public class Block : MonoBehaviour
{

	[SerializeField] AudioClip breakSound;
	[SerializeField] GameObject blockSparklesVFX;
	[SerializeField] Sprite[] hitSprites;
	[SerializeField] int pointsPerBlockDestroyed;
	[SerializeField] int maxHits;
	[SerializeField] GameObject[] powerUps; //per lo spawn dei powerup

	Level level;
	[SerializeField] int timesHit;
	[SerializeField] bool toBeDestroyed;
	int numberRandomBlock;

	// Start is called before the first frame update
	void Start()
	{
		// This overrides the inspector value: one hit per damage sprite plus the breaking hit. For
		// example, 2 sprites give 3 hits.
		maxHits = hitSprites.Length + 1;
		// Each breakable block registers at Start, so Level's win counter matches the breakable
		// blocks present.
		CountBreakableBlocks();

		toBeDestroyed = false;
	}

	void CountBreakableBlocks()
	{
		level = FindObjectOfType<Level>();
		if (tag == "Breakable")
			level.CountBlocks();
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		string tagOfObject = collision.gameObject.tag;

		if (collision.gameObject.tag == "Player Ball") //oggetto colpito dalla palla
		{
			if (tag == "Breakable")
			{
				HandleHit(tagOfObject);
			}

		}
		else
		if (collision.gameObject.tag == "Laser") //oggetto colpito dal laser
		{
			collision.gameObject.SetActive(false);
			Destroy(collision.gameObject);

			if (tag == "Breakable" || tag == "Unbreakable")
			{
				HandleHit(tagOfObject);
			}
		}
	}

	void HandleHit(string tagObject)
	{
		if (tagObject != "Laser")
		{
			// Destroy is deferred, so a second collision in the same frame could otherwise count
			// this block twice.
			if (!toBeDestroyed)
			{
				timesHit++;
				if (timesHit >= maxHits)
				{
					toBeDestroyed = true;
					DestroyBlock(true);
				}
				else
				{
					ShowNextHitSprite();
				}
			}
		}
		else if (!toBeDestroyed)
		{
			toBeDestroyed = true;
			// Unbreakable blocks destroyed by a laser still score, but they never registered with
			// Level, so they must not decrement its counter.
			if (tag != "Breakable")
				DestroyBlock(false);
			else
				DestroyBlock(true);
		}
	}

	private void ShowNextHitSprite()
	{
		// The first hit shows sprite 0.
		int spriteIndex = timesHit - 1;
		if (hitSprites[spriteIndex] != null)
		{
			GetComponent<SpriteRenderer>().sprite = hitSprites[spriteIndex];
		}
		else
		{
			Debug.LogError(gameObject.name + " block sprite is missing from array");
		}
	}

	//This function is responsible for destroying the blocks
	/// <param name="isBlockToBeCount">This parameter is sent true when the block need to count in the win condition variable</param>
	private void DestroyBlock(bool isBlockToBeCount)
	{
		TriggerSparklesVFX();

		//This part is for playing the sound for the breaktrough of the block
		AudioSource.PlayClipAtPoint(breakSound, Camera.main.transform.position);

		//A random PowerUp can spawn if the blocks on the screen do not contain any power up
		SpawnPowerUp();

		Destroy(gameObject);

		// This still runs after Destroy, which only takes effect at the end of the frame.
		FindObjectOfType<GameSession>().AddToScore(pointsPerBlockDestroyed);

		if (isBlockToBeCount)
			level.BlockDestroyed();
	}

	private void TriggerSparklesVFX()
	{
		GameObject sparkles = Instantiate(blockSparklesVFX, transform.position, transform.rotation);
		Destroy(sparkles, 2f);
	}

	private void SpawnPowerUp()
	{
		int iNumberOfBall = FindObjectsOfType<Ball>().Length;

		if (FindObjectsOfType<PowerUp>().Length == 0 && iNumberOfBall == 1 && powerUps.Length != 0) //se non ci sono altri powerup spawno con probabilità il powerup
		{                                                                                           // altrimenti non ne spawno nulla
			// The values run 0 to 20, so only 19 or 20 spawn a power-up, a chance of 2 in 21.
			numberRandomBlock = Random.Range(0, 21);
			if (numberRandomBlock > 18)
			{
				int iPowerUp = Random.Range(0, powerUps.Length);
				Instantiate(powerUps[iPowerUp], new Vector3(transform.position.x, transform.position.y, -1), Quaternion.identity);
			}
		}
	}
}
