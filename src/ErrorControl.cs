using UnityEngine;
using UnityEngine.UI;

public class ErrorControl : MonoBehaviour {

	public static ErrorControl singleton;

	public GameObject canvasError;
	public Text txtMensaje;

	void Awake(){
        // The last instance to wake replaces the singleton, destroying the previous one, and
        // survives scene loads.
        if (singleton != null) Destroy(singleton.gameObject);
        singleton = this;
		DontDestroyOnLoad(gameObject);
		canvasError.SetActive(false);
	}

	public void MostrarError(string error){
		txtMensaje.text = error;
		canvasError.SetActive(true);
	}
}
