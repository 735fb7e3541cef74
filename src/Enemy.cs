/*
 * Tracks an enemy's health, replaces the enemy with a dropped item when health reaches zero, and
 * hurts the player on contact.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public int health = 100;
    public bool isBoss;

    public void TakeDamage(int damage)
    {
        health -= damage;
        if (health <= 0)
        {
            Die();
        }
    }

    void Die()
    {
        RandomItem randomItem = FindObjectOfType<RandomItem>();
        // Bosses drop BossDrop's object and other enemies drop GetRandomItem's, placed at the
        // enemy's position.
        GameObject drop = Instantiate(isBoss ? randomItem.BossDrop() : randomItem.GetRandomItem());
        drop.transform.position = transform.position;
        Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            PlayerCombat.Instance.GetHurt(transform);
        }
    }
}
