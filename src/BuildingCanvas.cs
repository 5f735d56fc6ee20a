/*
 * Shows one building's info panel through an animator flag and moves the camera near the building.
 * Each instance registers its hide method with BuildingCanvasControl, so opening one panel first
 * closes all registered panels.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class BuildingCanvas : MonoBehaviour
{
    public TextMeshProUGUI buildingTitle;
    public TextMeshProUGUI buildingDesc;
    public TextMeshProUGUI buildingAbility;
    public Image buildingIcon;
    public TextMeshProUGUI buildingRemTime;
    public Animator anim;

    private CameraDrag cam;
    private Vector3 camPosGo;

    void Start()
    {
        BuildingCanvasControl.singleton.listaQuitar += HideBuildingInfo;
        cam = Camera.main.GetComponent<CameraDrag>();
        // The camera target is computed once, at a fixed height and a fixed x/z offset from this
        // building.
        camPosGo = new Vector3(transform.position.x + 1.36397f, 12.34f, transform.position.z - 2.130207f);
    }    

    public void ShowBuildingInfo(GameObject obj)
    {
        cam.GoTo(camPosGo);
        // All registered panels are hidden first, this one included, so the Show flag set next is
        // what remains on.
        BuildingCanvasControl.singleton.QuitarlosTodos();
        anim.SetBool("Show", true);
    }

    public void HideBuildingInfo()
    {
        anim.SetBool("Show", false);
    }

    public void ShowCanvas()
    {
        cam.GoTo(camPosGo);
        BuildingCanvasControl.singleton.QuitarlosTodos();

        anim.SetBool("Show", true);
    }
}
