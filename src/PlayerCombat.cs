/*
 * Handles the player's sword attacks and the damage the player takes. A click, limited by
 * attackRate, starts the attack animation and a coroutine that hits enemies in a circle around
 * attackPoint after a short delay. Damage comes either from enemies calling GetHurt or from the
 * per-frame hazard check on the feet collider. Both paths share nextHurtTime as an immunity
 * window, start a knockback coroutine, lower Health and call Die at zero. Die sets isDead, which
 * stops attacks and hurt checks here and input in PlayerMovement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerCombat : MonoBehaviour
{
    Animator animator;
    Health hp;
    Rigidbody2D rb;
    CircleCollider2D myFeetCollider;

    public Transform attackPoint;
    Transform attackFrom;
    public float attackRange = 0.5f;
    public LayerMask enemyLayers;
    public LayerMask destructLayers;
    public int attackDamage = 40;
    public float knockbackTaken = 10f;

    public float knockbackDuration = 1f;
    public float yKnockbackTaken = 0.5f;
    float nextAttackTime = 0f;
    float nextHurtTime = 0f;
    public float attackRate = 2f;
    public float hurtRate = 2f;
    bool gotHurtByHazard = false;

    public float cameraShakeWhenHit = 1f;

    public Color flashColor;
    public Color regularColor;
    public float flashDuration;
    public int numOfFlashes;

    public bool isDead = false;

    /// <summary>
    /// Instance is set in Start, so it is null until a PlayerCombat has started and points at the
    /// last one started if there are several.
    /// </summary>
    public static PlayerCombat Instance { get; private set; }

    private void Start()
    {
        Instance = this;
        animator = GetComponent<Animator>();
        hp = GetComponent<Health>();
        rb = GetComponent<Rigidbody2D>();
        myFeetCollider = GetComponent<CircleCollider2D>();
    }

    void Update()
    {
        CheckToGetHurtFromHazards();

        if (Time.time >= nextAttackTime && isDead == false)
        {
            if(Input.GetMouseButtonDown(0))
            {
                Attack();
                // The cooldown is the inverse of attackRate: at 2 attacks per second, the next
                // attack is allowed 0.5 s later.
                nextAttackTime = Time.time + 1f / attackRate;
            }
        }
    }

    IEnumerator DoAttack()
    {
        // The wait uses real time, so Time.timeScale neither stretches nor stops this delay.
        yield return new WaitForSecondsRealtime(0.215f); //Delay time till hit calculated
        // Detect enemies in range of attack
        Collider2D[] hitEnemies = Physics2D.OverlapCircleAll(attackPoint.position, attackRange, enemyLayers);

        // Damage enemies
        foreach (Collider2D enemy in hitEnemies)
        {
            FindObjectOfType<AudioManager>().Play("PlayerSwordHit");
            // OverlapCircleAll returns colliders, so an enemy with two colliders in range is
            // damaged twice. Each hit also repeats the sound, shake and freeze.
            enemy.GetComponent<Enemy>().TakeDamage(attackDamage);
            CameraShaker.Instance.ShakeCamera(cameraShakeWhenHit, 0.2f);
            Freezer.Instance.Freeze();
        }
    }
    void Attack()
    {
        animator.SetTrigger("Attack");
        animator.SetBool("isJumping", false);
        FindObjectOfType<AudioManager>().Play("PlayerSwordSwipe");
        StartCoroutine(DoAttack());
    }

    public void GetHurt(Transform attackFrom)
    {
        if (isDead == false)
        {
            if (Time.time < nextHurtTime)  // If player is immune to damage for a while
            {
                // While the player is immune, each incoming hit only starts another ImmunityFlash
                // coroutine, and these can run at the same time.
                StartCoroutine(ImmunityFlash());
            }
            else if (Time.time >= nextHurtTime) // Else, get hurt by enemy
            {
                this.attackFrom = attackFrom;
                // attackFrom is kept on the instance because Knockback reads it on every physics
                // step to push away from the attacker. -0.3 is the fixed vertical part for enemy
                // hits.
                StartCoroutine(Knockback(-0.3f));
                hp.health -= 1;
                animator.SetTrigger("Hurt");
                FindObjectOfType<AudioManager>().Play("PlayerSwordHit");
                // Health above 0 but no more than 1 starts the low-health sound. Health of 0 or
                // less stops that sound and kills the player.
                if (hp.health <= 1 && hp.health > 0)
                {
                    FindObjectOfType<AudioManager>().Play("Low Health");
                }
                else if (hp.health <= 0)
                {
                    FindObjectOfType<AudioManager>().Stop("Low Health");
                    Die();
                }
                // The immunity window is the inverse of hurtRate: with hurtRate 2, the player
                // cannot be hurt again for 0.5 s.
                nextHurtTime = Time.time + 1f / hurtRate;
            }
        }
    }

    public void CheckToGetHurtFromHazards()
    {
        if (isDead == false)
        {
            // This runs every frame from Update, so during immunity it starts a new ImmunityFlash
            // each frame, not only when a hit arrives.
            if (Time.time < nextHurtTime)  // If player is immune to damage for a while
            {
                StartCoroutine(ImmunityFlash());
            }
            else if (Time.time >= nextHurtTime) // Else, get hurt by hazards
            {
                // Hazards take one point of health, while the KillBox branch sets health to 0 and
                // kills whatever health is left. If the feet touch both layers, the Hazards branch
                // wins.
                if (myFeetCollider.IsTouchingLayers(LayerMask.GetMask("Hazards")))
                {
                    // gotHurtByHazard makes Knockback replace the attacker-based x direction with
                    // one taken from the player's scale.
                    gotHurtByHazard = true;
                    StartCoroutine(Knockback(-yKnockbackTaken));
                    hp.health -= 1;
                    animator.SetTrigger("Hurt");
                    FindObjectOfType<AudioManager>().Play("PlayerSwordHit");
                    if (hp.health <= 1 && hp.health > 0)
                    {
                        FindObjectOfType<AudioManager>().Play("Low Health");
                    }
                    else if (hp.health <= 0)
                    {
                        FindObjectOfType<AudioManager>().Stop("Low Health");
                        Die();
                    }
                    nextHurtTime = Time.time + 1f / hurtRate;
                }
                else if(myFeetCollider.IsTouchingLayers(LayerMask.GetMask("KillBox")))
                {
                    gotHurtByHazard = true;
                    StartCoroutine(Knockback(-yKnockbackTaken));
                    hp.health = 0;
                    FindObjectOfType<AudioManager>().Play("PlayerSwordHit");
                    FindObjectOfType<AudioManager>().Stop("Low Health");
                    Die();
                    nextHurtTime = Time.time + 1f / hurtRate;
                }
            }
        }
    }

        /// <summary>
        /// Adds force on every physics step for knockbackDuration seconds. The push is the negated
        /// direction toward attackFrom, so the player moves away from the last attacker. The y part
        /// is replaced by the argument before negation, so a negative argument pushes up:
        /// yKnockbackTaken 0.5 and knockbackTaken 10 give +5 upward per step.
        /// </summary>
        IEnumerator Knockback(float yKnockbackTakenHere)
        {
            float knockTimer = 0;

            while (knockbackDuration > knockTimer)
            {
                Vector2 knockbackDirection;
                knockTimer += Time.deltaTime;
                // attackFrom keeps the last enemy that hit. Before any enemy hit, the direction
                // starts at zero.
                if (attackFrom != null)
                {
                    knockbackDirection = (attackFrom.transform.position - transform.position).normalized;
                }
                else
                {
                    knockbackDirection = new Vector2();
                }

                if(gotHurtByHazard == true)
                {
                    // With localScale.x of -1, x becomes -1, and the negation then pushes toward
                    // +x, against the scale's sign. Any scale other than exactly ±1 keeps the
                    // attacker-based x.
                    if (transform.localScale.x == -1)
                {
                    knockbackDirection.x = -1f;
                }
                else if (transform.localScale.x == 1)
                {
                    knockbackDirection.x = 1f;
                }
            }

            knockbackDirection.y = yKnockbackTakenHere;

                rb.AddForce(-knockbackDirection * knockbackTaken);
                yield return new WaitForFixedUpdate();
            }
        // gotHurtByHazard is cleared only here, after the push ends and a further 0.2 s of real
        // time.
        yield return new WaitForSecondsRealtime(0.2f);
        gotHurtByHazard = false;
        }

    IEnumerator ImmunityFlash()
    {
        // Each flash takes 2 × flashDuration of scaled time, so 3 flashes of 0.1 s last 0.6 s. The
        // child SpriteRenderer is looked up again on every colour change.
        for (int i = 0; i < numOfFlashes; i++)
        {
            GetComponentInChildren<SpriteRenderer>().color = flashColor;
            yield return new WaitForSeconds(flashDuration);
            GetComponentInChildren<SpriteRenderer>().color = regularColor;
            yield return new WaitForSeconds(flashDuration);
        }
    }

    void Die()
    {
        // isDead is set first, so Update, GetHurt and the hazard check stop acting from here on.
        isDead = true;
        animator.SetTrigger("Dead");    
        FindObjectOfType<GameManager>().AddToDeaths(1);
        FindObjectOfType<GameManager>().EndGame();
    }

    /// <summary>
    /// Draws the attack circle in the editor while the object is selected.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        if (attackPoint == null)
            return;

        Gizmos.DrawWireSphere(attackPoint.position, attackRange);
    }
}
