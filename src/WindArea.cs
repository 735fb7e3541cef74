/*
 * Changes the assigned player Rigidbody2D's gravity scale while the player's non-trigger collider
 * is inside this trigger: 4 inside, 17 after leaving.
 */
using UnityEngine;

public class WindArea : MonoBehaviour
{
    public Rigidbody2D playerRb;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Player") && !collision.isTrigger)
        {
            if(playerRb != null)
            {
                playerRb.gravityScale = 4f;
            }
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && !collision.isTrigger)
        {
            if (playerRb != null)
            {
                // On exit the gravity scale is set to 17 outright, not restored to what it was
                // before entering.
                playerRb.gravityScale = 17f;
            }
        }
    }
}
