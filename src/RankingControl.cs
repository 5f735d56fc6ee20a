/*
 * ElementoRanking fills one ranking row with a title, a subtitle, a zero-padded score and a
 * picture. RankingControl asks TriviaControl for the top players on Start, waits for the
 * bTopJugadores flag, then instantiates one row under panelObjetivo for each entry in
 * iTopJugadores.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ElementoRanking : MonoBehaviour {
    public TextMeshProUGUI txtTitulo;
    public TextMeshProUGUI txtSubtitulo;
    public TextMeshProUGUI txtScore;

    public Image imgImagen;

    public void Inicializar(string titulo, string subtitulo, int score, Sprite imagen)
    {
        txtTitulo.text = titulo;
        txtSubtitulo.text = subtitulo;
        // A score of 42 becomes "0042". Scores above 9999 keep all their digits.
        txtScore.text = score.ToString("0000");
        imgImagen.sprite = imagen;
    }
}

public class RankingControl : MonoBehaviour {
    public GameObject elemento;
    public Transform panelObjetivo;

    [Header("Temporales")]
    public int numeroElementos;
    public Sprite nSprite;

    public Sprite[] imagenesAvatar;

    public bool jugadores = false;

    // Use this for initialization
    void Start () {
        StartCoroutine(ObtainData());
	}

    private IEnumerator ObtainData()
    {
        TriviaControl.singleton.GetTopJugadores();
        // WaitUntil checks the flag once per frame with no timeout, so if it is never set, no rows
        // are created.
        yield return new WaitUntil(() => TriviaControl.singleton.bTopJugadores);
        GetInfo();
    }

    private void GetInfo()
    {
        GameObject nElemento;
        foreach (var item in TriviaControl.singleton.iTopJugadores)
        {
            nElemento = Instantiate(elemento, panelObjetivo);
            Debug.Log(jugadores);
            // When jugadores is false, every row uses the inspector's nSprite. Otherwise avatar
            // "1" maps to index 1, "2" to index 2 and anything else to index 0, so imagenesAvatar
            // needs at least three sprites.
            if(jugadores)
            {
                if (item.avatar == "1")
                    nSprite = imagenesAvatar[1];
                else if (item.avatar == "2")
                    nSprite = imagenesAvatar[2];
                else
                    nSprite = imagenesAvatar[0];
            }
            // The row shows the user's name, their institution's name and their experience as the
            // score.
            nElemento.GetComponent<ElementoRanking>().Inicializar(item.user.user, item.institution.name, item.experience, nSprite);
        }
    }
}
