/*
 * Drives the institution scene. Once the Institution has loaded its data, locked buildings are
 * grayed and hidden. Each frame, a short tap becomes a raycast that opens the institution stats, a
 * building panel or a house panel, depending on the hit object's tag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InstitutionController : MonoBehaviour
{
    [Header("Institution canvas:")]
    public InstitutionCanvas myCanvas;
    Institution insti;

    [Header("Buildings:")]
    public List<GameObject> buildings;
    public List<SpriteRenderer> buildingSprites;
    List<bool> activatedBuildings;
    public LayerMask buildingMask;

    Vector3 posicionPulsacion;
    float distancia;

    IEnumerator Start()
    {
        insti = Player.singleton.gameObject.GetComponentInChildren<Institution>();
        // Waits for SetStuff, so unlockedPassives and the building states below reflect the
        // player list it waits for.
        yield return StartCoroutine(insti.SetStuff());
        
        // This shares the same list object, so it must be assigned again after
        // Institution.SetBuildings creates a new list.
        activatedBuildings = insti.unlockedPassives;

        SetBuildings();
    }

    void Update()
    {

        if (Input.GetMouseButtonDown(0))
        {
            posicionPulsacion = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(0))
        {
            distancia = (Input.mousePosition - posicionPulsacion).magnitude;

            // A release more than 100 pixels from the press counts as a drag and is ignored.
            if (distancia > 100f)
                return;

            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, 100f, buildingMask)){
                if (hit.transform.CompareTag("Institution"))
                {
                    myCanvas.ShowInstStats();
                }
                else if (hit.transform.CompareTag("Building"))
                {
                    ShowBuildingInfo(hit.transform.gameObject);
                }
                else if (hit.transform.CompareTag("House"))
                {
                    hit.transform.gameObject.GetComponent<HouseCanvas>().ShowHouseInfo();
                }
            }
        }
    }

    void SetBuildings()
    {
        for (int i = 0 ; i < insti.unlockedPassives.Count; i++)
        {
            // Lists are matched by index, so buildings and buildingSprites need an entry for each
            // flag; unlocked buildings are left unchanged.
            if (!insti.unlockedPassives[i])
            {
                buildingSprites[i].color = Color.gray;
                buildings[i].SetActive(false);
            }
        }
    }

    void ShowBuildingInfo(GameObject building)
    {
        insti.SetBuildings();
        activatedBuildings = insti.unlockedPassives;

        BuildingCanvas bc = building.GetComponentInChildren<BuildingCanvas>();
        bc.ShowBuildingInfo(bc.gameObject);
    }
}
