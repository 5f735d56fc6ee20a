using UnityEngine;
using UnityEngine.UI;

public class ErrorControl : MonoBehaviour {

	public static ErrorControl singleton;

	public GameObject canvasError;
	public Text txtMensaje;

	void Awake(){
        // The last instance to wake replaces the singleton and survives scene loads.
        singleton = this;
		DontDestroyOnLoad(gameObject);
		canvasError.SetActive(false);
	}

	public void MostrarError(string error){
		txtMensaje.text = error;
		canvasError.SetActive(true);
	}
}
