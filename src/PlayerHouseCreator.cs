/*
 * Spawns one house per institution player on rings around a fixed point, waiting a set delay
 * between houses and naming them 1, 2, 3 in order. When a ring is full, the rest go on a wider
 * ring.
 */
using UnityEngine;
using System.Collections;

public class PlayerHouseCreator : MonoBehaviour
{
    public GameObject house;
    public GameObject fixedPositioner;
    public float houseRadius;

    public float initialRadius;
    int houses;
    public float augmentedRadius;
    public float timeBetweenInstantiations;
    int count = 1;

    void Start()
    {
        // amountOfPlayers is set by Institution.SetStuff; this reads whatever value it holds when
        // Start runs.
        houses = Player.singleton.GetComponentInChildren<Institution>().amountOfPlayers;
        StartCoroutine(CreateAwesomeHouses(houses, initialRadius));
    }

    public IEnumerator CreateAwesomeHouses(int quantity, float radius)
    {
        // Ring circumference over houseRadius gives the house count. Example: radius 10 and
        // houseRadius 5 give 62.83 / 5 = 12.57, rounded to 13 houses that fit, with angle steps of
        // 0.5 radians.
        float possibleHouses = radius * 2 * Mathf.PI / houseRadius;

        int housesThatFit = Mathf.RoundToInt(possibleHouses);

        float angleStep = (Mathf.PI * 2) / possibleHouses;

        float angle = 0;

        int remainingHouses = 0;

        if(quantity > housesThatFit)
        {
            remainingHouses = housesThatFit;
        }
        else
        {
            remainingHouses = quantity;
        }

        for (int i = 0; i < remainingHouses; i++)
        {
            float xPos = radius * Mathf.Cos(angle);
            float zPos = radius * Mathf.Sin(angle);
            GameObject houseQueClono = Instantiate(house, fixedPositioner.transform.position + Vector3.right * xPos + Vector3.forward * zPos, Quaternion.identity);
            houseQueClono.name = string.Empty + count;
            houseQueClono.SetActive(true);
            count++;
            angle += angleStep;
            yield return new WaitForSeconds(timeBetweenInstantiations);
        }

        if (quantity - housesThatFit > 0)
        {
            StartCoroutine(CreateAwesomeHouses(quantity - housesThatFit, radius + augmentedRadius));
        }
    }
}
