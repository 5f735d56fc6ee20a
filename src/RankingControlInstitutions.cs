/*
 * Waits in a coroutine Start for TriviaControl's top-institutions request to set
 * bTopInstituciones, then adds one ranking row per institution under panelObjetivo.
 */
using System.Collections;
using UnityEngine;

public class RankingControlInstitutions : MonoBehaviour
{
    public GameObject elemento;
    public Transform panelObjetivo;

    [Header("Temporales")]
    public int numeroElementos;
    public Sprite nSprite;
    public string amountOf = "20";

    // Use this for initialization
    private IEnumerator Start()
    {
        TriviaControl.singleton.GetTopInstituciones();
        // This has no timeout, so if the flag never turns true, the list stays empty.
        yield return new WaitUntil(() => TriviaControl.singleton.bTopInstituciones);
        GetInfo();
    }

    private void GetInfo()
    {
        GameObject nElemento;
        foreach (var item in TriviaControl.singleton.iTopInstituciones)
        {
            nElemento = Instantiate(elemento, panelObjetivo);
            // Every row shares the same nSprite. The subtitle is the institution's region name.
            nElemento.GetComponent<ElementoRanking>().Inicializar(item.name, item.region.name, item.experience, nSprite);
        }
    }
}
