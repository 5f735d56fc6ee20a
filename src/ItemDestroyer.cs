/*
 * Destroys either this object's parent at once or this object after t seconds.
 */
using UnityEngine;

public class ItemDestroyer : MonoBehaviour
{
    public void DestroyParent()
    {
        Destroy(transform.parent.gameObject);
    }

    public void DestroySelf(float t)
    {
        Destroy(gameObject, t);
    }
}
