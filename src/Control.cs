/*
 * Holds the login and user panel objects that Login reads.
 */
using UnityEngine;

public class Control : MonoBehaviour
{
    public GameObject userLogin;
    public GameObject userPanel;
}
