/*
 * Clamps health each frame to two points per heart, so 3 hearts cap it at 6.
 */
using UnityEngine;

public class Health : MonoBehaviour
{
    public int health = 6;
    public int numOfHearts = 3;

    void Update()
    {
        if (health > numOfHearts * 2)
        {
            health = numOfHearts * 2;
        }
    }
}
