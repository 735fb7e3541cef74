/*
 * Activates every child of this room when the player's non-trigger collider enters the room's
 * trigger and deactivates them when it leaves. Only rooms the player occupies keep their contents
 * active.
 */
using UnityEngine;

public class RoomCamera : MonoBehaviour
{
    private GameObject room;
    public PlayerMovement player;

    private void Start()
    {
        room = gameObject;
    }

    private void SetRoomChildrenActive(bool active)
    {
        foreach(Transform child in room.transform)
        {
            child.gameObject.SetActive(active);
        }
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Player") && !other.isTrigger)
        {
            SetRoomChildrenActive(true);
        }
    }

    public void OnTriggerExit2D(Collider2D other)
    {
        // Leaving is ignored while the player is crouching or jumping, so the children stay active
        // in those states.
        if (other.CompareTag("Player") && !other.isTrigger && player.crouch == false && player.jump == false && player.longerJump == false)
        {
            SetRoomChildrenActive(false);
        }
    }
}
