/*
 * Clears the three bTop flags on TriviaControl.singleton.
 */
using UnityEngine;

public class Miscelanea : MonoBehaviour
{
    public void ResetBoolTops()
    {
        TriviaControl.singleton.bTopJugadores = false;
        TriviaControl.singleton.bTopInstituciones = false;
        TriviaControl.singleton.bTopRegiones = false;
    }
}
