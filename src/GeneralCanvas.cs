/*
 * Shows or hides the floor panel object on request.
 */
using UnityEngine;

public class GeneralCanvas : MonoBehaviour
{
    public GameObject floorPanel;
    
    public void SetFloorPanel(bool show)
    {
        floorPanel.SetActive(show);
    }
}
