/*
 * Manages the map's places. On start, locked places are tinted and unlocked ones blink. A short
 * tap on an unlocked place opens its panel and wires its enter button. Places that need a ticket
 * only get enter actions when the player holds that ticket, which is used up on entry before the
 * scene changes; other places load a tower. Unlock flags come from the player's PlayerStatistic
 * and match places by index.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlaceCtrl : MonoBehaviour
{
    public List<GameObject> places;
    Dictionary<string, PlaceCanvas> myPlaces;

    public List<bool> unlockedPlaces;
    Color finalMaterialColor;

    public static int amountOfTowers = 5;
    public static int amountOfSieges = 3;
    public static int amountOfRoads = 2;
    
    [Header("Material color references")]
    public Color lockedBuildingC;

    PlayerStatistic ps;

    Vector3 posicionPulsacion;
    float distancia;

    private void Awake()
    {
        myPlaces = new Dictionary<string, PlaceCanvas>();
        ps = GameObject.FindWithTag("Player").GetComponent<PlayerStatistic>();
        // unlockedPlaces refers to the same list held by PlayerStatistic.
        GetUnlockedPlaces();
    }

    void Start()
    {
        for (int i = 0; i < places.Count; i++)
        {
            // Place object names are the dictionary keys, so they must be unique; Add throws on a
            // duplicate.
            myPlaces.Add(places[i].name, places[i].GetComponentInChildren<PlaceCanvas>());
            
            SpriteRenderer mySr = places[i].GetComponentInChildren<SpriteRenderer>();
            if (!unlockedPlaces[i])
            {
                // Color multiplication scales each channel of the material color by the tint's
                // matching channel.
                finalMaterialColor = mySr.material.color * lockedBuildingC;
            }
            else
            {
                finalMaterialColor = mySr.material.color;
                mySr.GetComponent<SpriteBlink>().enabled = true;
            }
            mySr.material.color = finalMaterialColor;
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            posicionPulsacion = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(0))
        {
            RaycastHit hit;
            distancia = (Input.mousePosition - posicionPulsacion).magnitude;

            if (distancia > 100f)
                return;

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // This raycast uses no layer mask and no distance limit.
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.transform.CompareTag("Building") && SearchIfUnlocked(hit.transform.gameObject))
                {
                    string placeObjName = hit.transform.name;

                    myPlaces[placeObjName].ShowPlaceInfo(hit.transform.gameObject);

                    if (hit.transform.GetComponent<TicketCtrl>().needsTicket)
                    {
                        int ticketIndex = hit.transform.GetComponent<TicketCtrl>().GetTicketNumber();

                        // Earlier actions are cleared first, so without a matching item the button
                        // does nothing.
                        myPlaces[placeObjName].enterButton.onClick.RemoveAllListeners();
                        // ps.amountOfItems is indexed by the ticket number, so ticketIndex must be
                        // within its range.
                        if (ps.amountOfItems[ticketIndex] > 0)
                        {
                            myPlaces[placeObjName].enterButton.onClick.AddListener(() => ps.SubstractItemToPlayer(ticketIndex));
                            myPlaces[placeObjName].enterButton.onClick.AddListener(() => hit.transform.gameObject.GetComponent<SceneCtrl>().ChangeScene(hit.transform.gameObject.GetComponent<SceneCtrl>().waitSceneName));

                            if (placeObjName.Contains("Asedio"))
                            {
                                // The name's last character must be a digit; for example, Asedio2
                                // gives 2 and records 7.
                                int siegeIndex = int.Parse(placeObjName.Substring(placeObjName.Length - 1, 1));
                                myPlaces[placeObjName].enterButton.onClick.AddListener(() => Player.singleton.inGameStats.UpdateLasSiegePlayer(siegeIndex + 5));
                            }
                            else if (placeObjName.Contains("Sp"))
                            {
                                int roadIndex = int.Parse(placeObjName.Substring(placeObjName.Length -1, 1));
                                // The same rule applies to names containing Sp: a trailing 1
                                // records 9.
                                myPlaces[placeObjName].enterButton.onClick.AddListener(() => Player.singleton.inGameStats.UpdateLasRoadPlayer(roadIndex + 8));
                            }
                        }
                    }
                    else
                    {
                        // Places without a ticket load a tower, and the trailing digit of the name
                        // is recorded as the tower index.
                        myPlaces[placeObjName].enterButton.onClick.RemoveAllListeners();
                        myPlaces[placeObjName].enterButton.onClick.AddListener(() => hit.transform.gameObject.GetComponent<SceneCtrl>().LoadTower());
                        int towerIndex = int.Parse(placeObjName.Substring(placeObjName.Length - 1, 1));
                        myPlaces[placeObjName].enterButton.onClick.AddListener(() => Player.singleton.inGameStats.UpdateLasTowerPlayer(towerIndex));
                    }
                }
            }
        }
    }

    public bool SearchIfUnlocked(GameObject obj)
    {
        bool unlocked = false;

        bool found = false;
        // Linear search with Equals: an object not in places counts as locked, and unlockedPlaces
        // needs an entry for each place.
        for(int i = 0; i < places.Count && !found; i++)
        {
            if (places[i].Equals(obj))
            {
                unlocked = unlockedPlaces[i];
                found = true;
            }
        }
        return unlocked;
    }

    void SetPlaceRequirements(GameObject place)
    {
        // Sets requirement text naming the ticket number, only for places that need a ticket.
        if (place.GetComponent<TicketCtrl>().needsTicket)
        {
            int ticketIndex = place.GetComponent<TicketCtrl>().ticketIndex;
            string placeObjName = place.name;

            myPlaces[placeObjName].placeRequirements.SetText("Se requiere el permiso número " + ticketIndex);
        }
    }

    void GetUnlockedPlaces()
    {
        unlockedPlaces = ps.unlockedPlaces;
    }
}
