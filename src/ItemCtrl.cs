/*
 * Holds an editor-filled list of item objects, returned by index.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemCtrl : MonoBehaviour
{
    public List<GameObject> items;

    public GameObject GetItem(int index)
    {
        return items[index];
    }
}
