/*
 * Pairs a GameObject with an integer weight, serializable so Unity can edit it.
 */
using UnityEngine;

[System.Serializable]
public class Item
{
    public GameObject obj;
    public int randomWeight;
}
