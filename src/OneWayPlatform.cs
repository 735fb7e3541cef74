/*
 * Lets the player drop through a one-way platform. Holding S or Down for timeTillFall seconds
 * turns the PlatformEffector2D's surface 180 degrees, and holding Space turns it back to 0 so the
 * platform can be stood on again.
 */
using UnityEngine;

public class OneWayPlatform : MonoBehaviour
{
    private PlatformEffector2D effector;
    public float timeTillFall = 0.3f;
    private float waitTime;

    void Start()
    {
        effector = GetComponent<PlatformEffector2D>();
        waitTime = timeTillFall;
    }

    void Update()
    {
        // Releasing the key restarts the hold timer, so a drop needs an unbroken hold: with 0.3,
        // holding for 0.2 s and then releasing does nothing.
        if (Input.GetKeyUp(KeyCode.S) || Input.GetKeyUp(KeyCode.DownArrow))
        {
            waitTime = timeTillFall;
        }

        if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
        {
            if(waitTime <= 0)
            {
                effector.rotationalOffset = 180f;
                // The timer is reset so a continued hold does not re-trigger every frame, and the
                // offset stays at 180 until Space is held.
                waitTime = timeTillFall;
            }
            else
            {
                waitTime -= Time.deltaTime;
            }
        }

        if(Input.GetKey(KeyCode.Space))
        {
            effector.rotationalOffset = 0f;
        }
    }
}
