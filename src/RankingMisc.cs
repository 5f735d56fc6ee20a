/*
 * Keeps a loading canvas up while the region, institution and player rankings load in ControlDB,
 * then reports any error or timeout through ErrorControl. MoveRigth and MoveLeft step the
 * animator's "Rank" integer between the three ranking panels.
 */
using System.Collections;
using UnityEngine;

public class RankingMisc : MonoBehaviour {
    public Animator anim;

    public GameObject loadingCanvas;
    /// <summary>
    /// This is the shown panel, always kept between 1 and 3 by the clamps.
    /// </summary>
    private int rankWindow = 1;

    void Start() {
        loadingCanvas.SetActive(true);

        if (!anim)
        {
            anim = GetComponent<Animator>();
        }

        StartCoroutine(LoadingTops());
    }

    public void MoveRigth() {
        rankWindow++;
        // At panel 3 a further move right stays at 3, and the animator receives the same value
        // again.
        rankWindow = Mathf.Clamp(rankWindow, 1, 3);
        anim.SetInteger("Rank", rankWindow);
    }

    public void MoveLeft() {
        rankWindow--;
        rankWindow = Mathf.Clamp(rankWindow, 1, 3);
        anim.SetInteger("Rank", rankWindow);
    }

    public IEnumerator LoadingTops()
    {
        // The waits run only when the instant connection check passes.
        if (IdentificarConexion.singleton.InstaCheckConnection())
        {
            // Each of the three waits gets its own 7-second window, so the whole load can take up
            // to about 21 seconds.
            float tiempoMaximo = Time.time + 7f;
            yield return new WaitUntil(() => ControlDB.singleton.eTopRegiones == tipoEstado.listo || ControlDB.singleton.eTopRegiones == tipoEstado.error || tiempoMaximo < Time.time);
            tiempoMaximo = Time.time + 7f;
            yield return new WaitUntil(() => ControlDB.singleton.eTopInstituciones == tipoEstado.listo || ControlDB.singleton.eTopInstituciones == tipoEstado.error || tiempoMaximo < Time.time);
            tiempoMaximo = Time.time + 7f;
            yield return new WaitUntil(() => ControlDB.singleton.eTopJugadores == tipoEstado.listo || ControlDB.singleton.eTopJugadores == tipoEstado.error || tiempoMaximo < Time.time);
            // An error in any list takes precedence over a list still in enEspera after its wait
            // timed out.
            if (ControlDB.singleton.eTopRegiones == tipoEstado.error || ControlDB.singleton.eTopInstituciones == tipoEstado.error || ControlDB.singleton.eTopJugadores == tipoEstado.error)
            {
                ErrorControl.singleton.MostrarError("Ha habido un error al intentar cargar los datos. Revisa tu conexión a internet.");
            }
            else if (ControlDB.singleton.eTopRegiones == tipoEstado.enEspera || ControlDB.singleton.eTopInstituciones == tipoEstado.enEspera || ControlDB.singleton.eTopJugadores == tipoEstado.enEspera)
            {
                ErrorControl.singleton.MostrarError("Los datos están tardando demasiado en ser cargados. Inténtalo de nuevo dentro de unos minutos.");
            }
        }
        else
        {
            // Offline, nothing is awaited. Only states that have already failed are reported.
            if (ControlDB.singleton.eTopRegiones == tipoEstado.error || ControlDB.singleton.eTopInstituciones == tipoEstado.error || ControlDB.singleton.eTopJugadores == tipoEstado.error)
            {
                ErrorControl.singleton.MostrarError("Ha habido un error al intentar cargar los datos. Revisa tu conexión a internet.");
            }
        }

        // The loading canvas is hidden on every path, including after an error message.
        loadingCanvas.SetActive(false);
    }
}
