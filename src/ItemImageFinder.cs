using UnityEngine;

/// <summary>
/// Marker used by FloorCanvas to find the item image child.
/// </summary>
public class ItemImageFinder : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
