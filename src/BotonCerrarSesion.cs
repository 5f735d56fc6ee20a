/*
 * Records the active scene's name in a public field when CerrarSesion runs, while Start does
 * nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BotonCerrarSesion : MonoBehaviour
{
	public string sesionName;
	// Use this for initialization
	void Start ()
    {
        

    }

    public void CerrarSesion ()
    {
        sesionName = SceneManager.GetActiveScene().name;
    }
}
