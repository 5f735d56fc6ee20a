/*
 * Holds an item's name and type plus a list of UnityEvents, one of which ActivateEvent invokes by
 * index.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[System.Serializable]
public class Item : MonoBehaviour
{
    public string itemName;
    public string type;
    public UnityEvent[] events;

    public void ActivateEvent(int index)
    {
        events[index].Invoke();
    }
}
