/*
 * Holds a building's name and description as inspector-set data.
 */
using UnityEngine;

public class BuildingBehaviour : MonoBehaviour
{
    public string buildingName;
    public string description;
}
