using UnityEngine;

public class LaserBeam : MonoBehaviour
{
    [SerializeField] float yPush = 14;
    [SerializeField] float xPush;
    [SerializeField] AudioClip[] laserSounds;

    Rigidbody2D myRigidBody2D;
    // Start is called before the first frame update
    void Start()
    {
        myRigidBody2D = GetComponent<Rigidbody2D>();
        // The velocity is set once at spawn. The beam is removed by a block or by the lose
        // collider.
        myRigidBody2D.velocity = new Vector2(xPush, yPush);

        PlaySoundLaser();

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void PlaySoundLaser()
    {
        // laserSounds must not be empty.
        AudioSource.PlayClipAtPoint(laserSounds[Random.Range(0, laserSounds.Length)], Camera.main.transform.position);
    }
}
