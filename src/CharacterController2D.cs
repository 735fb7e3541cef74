/*
 * Drives a Rigidbody2D's horizontal speed, facing flips, jumps and held-jump boosts, and tells the
 * PlayerMovement on the same object about landings, crouch changes and dust. Grounded, crouching
 * and the boost timer persist between Move calls.
 */
using UnityEngine;

public class CharacterController2D : MonoBehaviour
{
    public float jumpForce = 1200f;
    public float longerJumpForce = 100f;
    public float longerJumpTime = 0.15f;
    public float crouchSpeed = 0.36f;
    public float movementSmoothing = 0.3f;
    public LayerMask whatIsGround;
    public Transform groundCheck;

    private bool grounded;
    private bool crouching;
    private float longerJumpTimer;

    public void Move(float move, bool crouch, bool jump, bool longerJump)
    {
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        PlayerMovement playerMovement = GetComponent<PlayerMovement>();
        bool wasGrounded = grounded;
        // Requiring no upward speed keeps a rising jump that passes ground layers from counting as
        // a landing.
        grounded = rb.velocity.y <= 0 && Physics2D.OverlapCircleAll(groundCheck.position, 0.2f, whatIsGround).Length > 0;
        if (grounded && !wasGrounded)
        {
            playerMovement.OnLanding();
        }
        if (crouch != crouching)
        {
            crouching = crouch;
            playerMovement.OnCrouching(crouch);
        }

        // Moves part of the way to the target speed: with move 1, crouching and smoothing 0.3 from
        // rest, x velocity becomes 0.3 * 3.6 = 1.08.
        rb.velocity = new Vector2(Mathf.Lerp(rb.velocity.x, move * (crouch ? crouchSpeed : 1f) * 10f, movementSmoothing), rb.velocity.y);
        if (move * transform.localScale.x < 0)
        {
            transform.localScale = new Vector3(-transform.localScale.x, 1f, 1f);
            playerMovement.CreateDust();
        }

        // Requiring wasGrounded means a jump cannot start on the same call that detects landing.
        if (grounded && wasGrounded && jump && !crouch)
        {
            longerJumpTimer = longerJumpTime;
            rb.AddForce(new Vector2(0f, jumpForce));
            playerMovement.CreateDust();
        }
        else if (longerJump && longerJumpTimer > 0)
        {
            longerJumpTimer -= Time.fixedDeltaTime;
            rb.AddForce(new Vector2(0f, longerJumpForce));
        }
    }
}
