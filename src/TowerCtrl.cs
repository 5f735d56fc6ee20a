/*
 * Builds a tower floor by floor. ActivateTower(1) places the first prefab at the origin. Each
 * later index gives the previous floor finishedFloorTexture, stops its particles and stacks a new
 * prefab 10 units per floor higher. The floor equal to MultipleSelection's maxFloors uses
 * towers[2], and the others use towers[1].
 */
using System.Collections.Generic;
using UnityEngine;

public class TowerCtrl : MonoBehaviour
{
    public int mapTowerNumber;
    public int mapMaxTowers = 5;
    public List<GameObject> towers;
    Transform cam;
    Vector3 initialPos;
    [HideInInspector]
    public GameObject lastTower;
    public Texture finishedFloorTexture;

    // Start is called before the first frame update
    void Start()
    {
        mapTowerNumber = Player.singleton.inGameStats.lastTowerPlayed;
        cam = Camera.main.transform;
        initialPos = cam.transform.position;
    }

    public void ActivateTower(int index)
    {
        // Index 1 must be called first, because later calls use the lastTower it sets.
        if (index == 1)
        {
            lastTower = Instantiate(towers[0], Vector3.zero, Quaternion.identity);
        }
        else if (index == MultipleSelection.myInstance.maxFloors)
        {
            lastTower.GetComponentInChildren<Renderer>().material.SetTexture("_MainTex", finishedFloorTexture);
            lastTower.GetComponentInChildren<ParticleSystem>().Stop();
            lastTower = Instantiate(towers[2], Vector3.up * 10 * (index - 1), Quaternion.identity);
        }
        else
        {
            lastTower.GetComponentInChildren<Renderer>().material.SetTexture("_MainTex", finishedFloorTexture);
            lastTower.GetComponentInChildren<ParticleSystem>().Stop();
            lastTower = Instantiate(towers[1], Vector3.up * 10 * (index - 1), Quaternion.identity);
        }
        // The camera target is its Start position raised by the same 10 × (index − 1), so floor 3
        // gives 20.
        cam.GetComponent<CameraDrag>().GoTo(initialPos + Vector3.up * 10 * (index - 1));
    }
}
