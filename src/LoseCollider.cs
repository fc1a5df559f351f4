using UnityEngine;
using UnityEngine.SceneManagement;

public class LoseCollider : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player Ball") //se è l'ultima palla in gioco gestisce la perdita di una vita
        {   
            // A life is lost only with the last ball. It is counted before that ball is destroyed,
            // so LostLives still has a ball to clone.
            if (FindObjectsOfType<Ball>().Length == 1)
                FindObjectOfType<GameSession>().LostLives();

            collision.gameObject.SetActive(false);
            Destroy(collision.gameObject);

            // This runs after LostLives, so it sees the updated lives.
            FindObjectOfType<GameSession>().IsGameOverCheck();
        }
        else//se il collider viene colpito da un altro tipo di oggetto lo elimino e basta
        {
            collision.gameObject.SetActive(false);
            Destroy(collision.gameObject);
        }

    }
}
