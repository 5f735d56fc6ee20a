/*
 * Requests the top regions from TriviaControl, waits for bTopRegiones, then builds one ranking row
 * per region under panelObjetivo.
 */
using System.Collections;
using UnityEngine;

public class RankingControlRegions : MonoBehaviour {
    public GameObject elemento;
    public Transform panelObjetivo;

    [Header("Temporales")]
    public int numeroElementos;
    public Sprite nSprite;
    public string amountOf = "20";
    
    // Use this for initialization
    void Start () {
        StartCoroutine(ObtainData());
    }

    private IEnumerator ObtainData() {
        TriviaControl.singleton.GetTopRegiones();
        // The flag is polled each frame with no time limit.
        yield return new WaitUntil(() => TriviaControl.singleton.bTopRegiones);
        GetInfo();
    }

    private void GetInfo()
    {
        GameObject nElemento;
        foreach (var item in TriviaControl.singleton.iTopRegiones)
        {
            nElemento = Instantiate(elemento, panelObjetivo);
            // Region names pass through CorrectorPalabras.Arreglar before display. The subtitle is
            // left blank.
            nElemento.GetComponent<ElementoRanking>().Inicializar(CorrectorPalabras.Arreglar(item.name), string.Empty, item.experience, nSprite);
        }
    }
}
