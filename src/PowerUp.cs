using UnityEngine;

public class PowerUp : MonoBehaviour
{
    [SerializeField] float fallingSpeed = -5f;

    Rigidbody2D myRigidBody2d;
    // Start is called before the first frame update
    void Start()
    {
        myRigidBody2d = GetComponent<Rigidbody2D>();
        // It falls at a constant speed set once; a negative value means downward. The paddle or
        // the lose collider removes it.
        myRigidBody2d.velocity = new Vector2(0f, fallingSpeed);
    }

    // Update is called once per frame
    void Update()
    {       
    }
}
