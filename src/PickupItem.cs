/*
 * A collectible that applies one effect, chosen by currentObject, when an object named Player
 * enters its trigger. Gems add score, keys add a key, heart containers add a heart and two health,
 * and small and big health add one or two. hasBeenPickedUp blocks repeat triggers while the Poof
 * animation plays, and the object is then destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PickupItem : MonoBehaviour
{
    public enum PickupObject {GEM, HEARTCONTAINER, SMALLHEALTH, BIGHEALTH, KEY};
    public PickupObject currentObject;
    private bool hasBeenPickedUp;
    private Animator animator;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // This matches the colliding GameObject's name rather than its tag, so the player object
        // has to be named exactly Player.
        if(collision.name == "Player" && !hasBeenPickedUp)
        {
            hasBeenPickedUp = true;
            // Only the branch for the current enum value runs, and each one pairs its effect with
            // its own pickup sound; keys reuse the gem sound.
            if (currentObject == PickupObject.GEM)
            {
                FindObjectOfType<GameManager>().AddToScore(1);
                FindObjectOfType<AudioManager>().Play("GemPickup");
            }
            else if(currentObject == PickupObject.HEARTCONTAINER)
            {
                FindObjectOfType<Health>().numOfHearts++;
                FindObjectOfType<Health>().health += 2;
                FindObjectOfType<AudioManager>().Play("HeartContPickup");
            }
            else if(currentObject == PickupObject.SMALLHEALTH)
            {
                FindObjectOfType<Health>().health++;
                FindObjectOfType<AudioManager>().Play("HealthPickupSmall");
            }
            else if (currentObject == PickupObject.BIGHEALTH)
            {
                FindObjectOfType<Health>().health += 2;
                FindObjectOfType<AudioManager>().Play("HealthPickupBig");
            }
            else if (currentObject == PickupObject.KEY)
            {
                FindObjectOfType<GameManager>().AddToKeys(1);
                FindObjectOfType<AudioManager>().Play("GemPickup");
            }

            StartCoroutine(DestroyItem());
        }
    }
    IEnumerator DestroyItem()
    {
        animator.SetTrigger("Poof");
        // The wait is in real time, so the item still disappears after 0.2 s while Time.timeScale
        // is 0.
        yield return new WaitForSecondsRealtime(0.2f);
        DestroyObject(this.gameObject);
        hasBeenPickedUp = false;
    }
}
