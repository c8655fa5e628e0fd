using UnityEngine;

public class Mover : MonoBehaviour
{
    public float speed;
    public Rigidbody2D rb2D;

    private void Awake()
    {
        rb2D = GetComponent<Rigidbody2D>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Projectiles pass through the player because they spawn at the player.
        if (other.gameObject.tag == "Player")
        {
            return;
        }

        // Bullets are destroyed if they collide with other gameObjects like enemies
        Destroy(gameObject);
    }

    private void FixedUpdate()
    {
        // Moves along the object's down direction at a constant speed set every physics tick.
        rb2D.velocity = -transform.up * speed;

        // Projectiles are destroyed if they go beyond this point
        if (this.transform.position.y < -7)
        {
            Destroy(gameObject);
        }
    }
}
