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
    public float groundedRadius = 0.2f;

    private bool grounded;
    private bool facingRight = true;
    private bool wasCrouching;
    private float longerJumpTimer;

    public void Move(float move, bool crouch, bool jump, bool longerJump)
    {
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        PlayerMovement playerMovement = GetComponent<PlayerMovement>();
        bool wasGrounded = grounded;
        grounded = Physics2D.OverlapCircleAll(groundCheck.position, groundedRadius, whatIsGround).Length > 0;
        if (grounded && !wasGrounded && rb.velocity.y <= 0)
        {
            playerMovement.OnLanding();
        }

        if (crouch != wasCrouching)
        {
            wasCrouching = crouch;
            playerMovement.OnCrouching(crouch);
        }
        if (crouch)
        {
            move *= crouchSpeed;
        }
        rb.velocity = new Vector2(Mathf.Lerp(rb.velocity.x, move * 10f, movementSmoothing), rb.velocity.y);

        if ((move > 0 && !facingRight) || (move < 0 && facingRight))
        {
            facingRight = !facingRight;
            transform.localScale = new Vector3(-transform.localScale.x, 1f, 1f);
            playerMovement.CreateDust();
        }

        // Only from the ground, and not in the step that lands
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
