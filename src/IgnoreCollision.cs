/*
 * At start, turns off physics collisions between each direct child's collider and toIgnore.
 */
using UnityEngine;


public class IgnoreCollision : MonoBehaviour
{
    public Collider toIgnore;

    void Start()
    {
        int c = transform.childCount;
        for (int i = 0; i < c; i++)
            Physics.IgnoreCollision(transform.GetChild(i).collider, toIgnore);
    }

    void Update()
    {
    }
}
