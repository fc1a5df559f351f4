using UnityEngine;

/// <summary>
/// Sticks to the paddle until the first click, then moves at a constant speed that is enforced
/// every physics step.
/// </summary>
public class Ball : MonoBehaviour
{
    [SerializeField] Paddle paddle1;
    [SerializeField] int magnitudeKickBack = 500;
    [SerializeField] AudioClip[] ballSounds;
    [SerializeField] float xPush = 1.0f;
    [SerializeField] float yPush = 15f;
    [SerializeField] float randomFactor = 0.05f;
    [SerializeField] int maxBallSpeed = 15;
    [SerializeField] int minBallSpeed = 2;
    [SerializeField] int actualBallSpeed;
    [SerializeField] int bounceCount = 0;
    [SerializeField] Sprite originalSprite;
    [SerializeField] Sprite slowspeedSprite;

    bool hasStarted = false;
    Vector2 paddleToBallVector;
    float offsetX;
    float offsetY;
    AudioSource myAudioSource;
    Rigidbody2D myRigidBody2D;
    GameSession theGameSession;

    // Start is called before the first frame update
    void Start()
    {            
        theGameSession = FindObjectOfType<GameSession>();

        actualBallSpeed = maxBallSpeed;

        // Only a ball that is alone in the scene at Start waits on the paddle. Balls cloned while
        // another exists count as already launched.
        if (FindObjectsOfType<Ball>().Length == 1)
        {
            hasStarted = false;
            // The offset is captured once, so LockBallToPaddle keeps the same gap wherever the
            // paddle moves.
            paddleToBallVector = transform.position - paddle1.transform.position;
        }
        else
            hasStarted = true;

        myAudioSource = GetComponent<AudioSource>();
        myRigidBody2D = GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate()
    {
        // Rescaling every physics step lets bounces and AddForce change only the direction, never
        // the speed. A zero velocity stays zero.
        myRigidBody2D.velocity = myRigidBody2D.velocity.normalized * actualBallSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        if (!hasStarted)
        {
            LockBallToPaddle();
            LaunchOnMouseClick();
        }
    }

    public void DecreaseSpeed()
    { //per ora lo utilizzo solo con lo slow speed

        GetComponent<SpriteRenderer>().sprite = slowspeedSprite;

        // Speed drops by 5 per call but never below minBallSpeed. With the defaults it goes 15,
        // then 10, then 5, then 2.
        if (actualBallSpeed - 5 > minBallSpeed)
            actualBallSpeed -= 5;
        else
            actualBallSpeed = minBallSpeed;
    }

    public void DefaultSpeed()
    { //qui mi cambia lo sprite della palla e mi riporta il litmit di default in caso ci sia stato un raccoglimento
        // di un powerup o del PU di diminuzione velocità della palla

        GetComponent<SpriteRenderer>().sprite = originalSprite;
        actualBallSpeed = maxBallSpeed;
    }

    private void LaunchOnMouseClick()
    {

        // The launch is blocked during the level countdown, because IsLevelPlaying is false then.
        if (Input.GetMouseButtonDown(0) && theGameSession.IsLevelPlaying())
        {
            myRigidBody2D.velocity = new Vector2(xPush, yPush);
            hasStarted = true;
            PlaySoundBall();
        }
    }

    private void LockBallToPaddle()
    {
        Vector2 paddlePosition = new Vector2(paddle1.transform.position.x, paddle1.transform.position.y);
        transform.position = paddlePosition + paddleToBallVector;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (hasStarted)
        {
            PlaySoundBall();

            bounceCount++;

            if (collision.gameObject.tag == "Player")
            {
                //gestione rimbalzo su paddle migliorato!

                Vector3 dir = transform.position - collision.transform.position;
                dir.Normalize();
                gameObject.GetComponent<Rigidbody2D>().AddForce( dir * magnitudeKickBack);
            }

            // The random nudge fires on every wall or unbreakable hit, and otherwise when the
            // count reaches 5. Resetting the count restarts that cycle.
            if (bounceCount % 5 == 0 || bounceCount > 5 || (collision.gameObject.tag == "Wall" || collision.gameObject.tag == "Unbreakable"))
            { //incremento il valore per non far fermare sul posto la palla con scontri frontali. 
                myRigidBody2D.AddForce(new Vector2(Random.Range(-50f, 50f), Random.Range(-50f, 50f)));
                bounceCount = 0;
            }
        }
    }

    private void PlaySoundBall()
    {
        // ballSounds must not be empty. The integer Range excludes its upper bound, so the index
        // is always valid.
        var i = Random.Range(0, ballSounds.Length);
        AudioClip clip = ballSounds[i];

        if (myAudioSource.enabled == true)
            myAudioSource.PlayOneShot(clip);
    }
}
