/*
 * Shows one place's info panel and moves the camera near the place. Each instance subscribes its
 * hide method to PlaceCanvasControl, so opening a panel first hides every registered one, itself
 * included, before showing this one.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class PlaceCanvas : MonoBehaviour
{
    public GameObject placePanel;
    public TextMeshProUGUI placeTitle;
    public TextMeshProUGUI placeDesc;
    public TextMeshProUGUI placeRequirements;
    public Button enterButton;

    public Animator anim;
    private CameraDrag cam;
    private Vector3 camPosGo;
    
    void Awake()
    {
        // Creates a control object when none exists yet, so Start has a singleton to subscribe to.
        if (PlaceCanvasControl.singleton == null)
        {
            GameObject goControl = new GameObject();
            goControl.name = "ControlMorion";
            goControl.AddComponent<PlaceCanvasControl>();
            Instantiate(goControl);
        }
    }

    private void Start()
    {
        cam = Camera.main.GetComponent<CameraDrag>();
        PlaceCanvasControl.singleton.listaQuitar += HidePlaceInfo;
        camPosGo = new Vector3(transform.position.x + 12.385652f, 22.7f, transform.position.z - 12.386373f);
    }

    public void ShowPlaceInfo(GameObject obj)
    { 
        cam.GoTo(camPosGo);
        PlaceCanvasControl.singleton.QuitarlosTodos();

        placePanel.SetActive(true);
        anim.SetBool("Show", true);
    }

    public void HidePlaceInfo()
    {
        anim.SetBool("Show", false);
    }
}
