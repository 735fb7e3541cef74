/*
 * Turns a one-shot switch on when a capsule collider tagged AttackPoint enters its trigger. It
 * plays hit feedback (sound, camera shake and freeze), swaps in the on sprite and destroys the
 * linked effector object.
 */
using UnityEngine;

public class Lever : MonoBehaviour
{
    public Sprite leverOn;
    public GameObject effector;
    bool leverFlipped;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision is CapsuleCollider2D)
        {
            if(collision.CompareTag("AttackPoint"))
            {
                // leverFlipped is only ever set to true, so the lever fires once and later hits
                // are ignored.
                if(leverFlipped == false)
                {
                    leverFlipped = true;
                    FindObjectOfType<AudioManager>().Play("PlayerSwordHit");
                    CameraShaker.Instance.ShakeCamera(3f, 0.2f);
                    Freezer.Instance.Freeze();
                    SwitchOn();
                }
            }
        }
    }

    void SwitchOn()
    {
        FindObjectOfType<AudioManager>().Play("LeverActivated");
        gameObject.GetComponent<SpriteRenderer>().sprite = leverOn;
        Destroy(effector);
    }
}
