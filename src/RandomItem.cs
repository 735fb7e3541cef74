/*
 * Makes a weighted random choice of item prefabs. BuildPool fills an array in which each item's
 * index appears randomWeight times, and GetRandomItem picks one slot of it at random with equal
 * odds.
 */
using UnityEngine;

public class RandomItem : MonoBehaviour
{
    
    public Item[] items;
    private int[] item_selection_pool;
    private int pool_total;

    public Item bossDrop;
    // Start is called before the first frame update
    void Start()
    {
        BuildPool();
    }

    void BuildPool()
    {
        foreach(Item item in items)
        {
            pool_total += item.randomWeight;
        }
        // E.g. weights 3 and 1 give the pool [0,0,0,1], so the first item is picked 3 times in 4.
        item_selection_pool = new int[pool_total];
        int selection_count = 0;
        for(int i=0; i<items.Length;i++)
        {
            for(int x=0; x<items[i].randomWeight;x++)
            {
                item_selection_pool[selection_count] = i;
                selection_count++;
            }
        }
    }

    public GameObject GetRandomItem()
    {
        // Integer Random.Range excludes its upper bound, so slots run from 0 to pool_total − 1.
        // The pool exists only after Start has run.
        return items[item_selection_pool[Random.Range(0, pool_total)]].obj;
    }

    public GameObject BossDrop()
    {
        return bossDrop.obj;
    }
}
