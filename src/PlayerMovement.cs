/*
 * Reads player input each frame into fields and passes them to CharacterController2D.Move in
 * FixedUpdate, so input is polled per frame while physics moves per fixed step. Input stops while
 * PlayerCombat reports the player as dead. The run sound follows the animator state. OnLanding and
 * OnCrouching are public hooks that reset jump state and update the animator.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    [SerializeField]
    private float runSpeed = 40f;

    private CharacterController2D controller;
    private Animator animator;
    private float horizontalMove = 0f;
    public ParticleSystem dust;

    public bool jump = false;
    public bool longerJump = false;

    public bool crouch = false;

    // Start is called before the first frame update
    void Start()
    {
        controller = GetComponent<CharacterController2D>();
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        if (GetComponent<PlayerCombat>().isDead == false) //if player is not dead
        {
            // For keys the raw axis is -1, 0 or 1, so this is ±runSpeed or 0. With a 0.02 fixed
            // step, Move receives 40 × 0.02 = 0.8.
            horizontalMove = Input.GetAxisRaw("Horizontal") * runSpeed;

            animator.SetFloat("Speed", Mathf.Abs(horizontalMove));

            if (Input.GetButtonDown("Jump") && crouch == false)
            {
                // jump stays true until OnLanding clears it, so Move sees it on every physics step
                // while in the air.
                jump = true;
                animator.SetBool("isJumping", true);
                // The jump sound plays only if the sound the AudioManager checks by number is not
                // already playing.
                if (FindObjectOfType<AudioManager>().IsThisSoundPlaying(5) == false)
                {
                    FindObjectOfType<AudioManager>().Play("PlayerJump");
                }
            }

            if(Input.GetButton("Jump"))
            {
                if (crouch == false)
                {
                    longerJump = true;
                }
            }

            // Holding Jump sets longerJump, but here only releasing Space clears it; OnLanding
            // clears it too.
            if(Input.GetKeyUp(KeyCode.Space))
            {
                longerJump = false;
            }

            // A crouch cannot start during a jump, but releasing Crouch always ends it.
            if (Input.GetButtonDown("Crouch") && jump == false)
            {
                crouch = true;
            }
            else if (Input.GetButtonUp("Crouch"))
            {
                crouch = false;
            }
        }

        // This runs even when the player is dead. The run sound starts in the PlayerRun state if
        // it is not already playing, and stops in any other state.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("PlayerRun") && FindObjectOfType<AudioManager>().IsThisSoundPlaying(4) == false)
        {
            FindObjectOfType<AudioManager>().Play("PlayerRun");
        }
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("PlayerRun") == false)
        {
            FindObjectOfType<AudioManager>().Stop("PlayerRun");
        }
    }

    public void OnLanding()
    {
        animator.SetBool("isJumping", false);
        jump = false;
        longerJump = false;
    }

    public void OnCrouching(bool isCrouching)
    {
        animator.SetBool("isCrouching", isCrouching);
    }

    private void FixedUpdate()
    {
        if (GetComponent<PlayerCombat>().isDead == false)
        {
            controller.Move(horizontalMove * Time.fixedDeltaTime, crouch, jump, longerJump);
        }
    }

    public void CreateDust()
    {
        dust.Play();
    }
}
