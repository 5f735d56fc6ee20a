/*
 * Shows a list of server messages one at a time in a panel, with previous and next buttons and an
 * optional access button. InicializarMensajes must run before MostrarMensaje because it fills the
 * three parallel arrays, and the shared field i indexes all of them. OpenLink asks for
 * confirmation through YesNoControl. It then opens the market URL for version messages or the
 * message's own URL for the rest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Networking;


public class ControlMensajes : MonoBehaviour {

	public static ControlMensajes singleton;
	
	public TextMeshProUGUI txtMensaje;
	public GameObject btnAcceder;
	public GameObject panel;

	public int i = 0;


	bool[] esVersion;
	string[] URLs;
	string[] mensajes;

	public Button btnAnterior;
	public Button btnSiguiente;

	private void Awake() {
		if (singleton == null) {
			singleton = this;
		} else {
			DestroyImmediate(gameObject);
		}
	}

	public void InicializarMensajes(Pmessages[] messages) {
		esVersion = new bool[messages.Length];
		URLs = new string[messages.Length];
		mensajes = new string[messages.Length];
		for (int i = 0; i < messages.Length; i++) {
			esVersion[i] = messages[i].subject == "Version";
			URLs[i] = messages[i].url;
			mensajes[i] = messages[i].message;
		}
	}

	public void MostrarMensaje(int _i)
	{
		i = _i;

		// Clamping keeps i in range, so MostrarSiguiente on the last of three messages (i = 2
		// becomes 3) stays at 2.
		i = Mathf.Clamp(i, 0, mensajes.Length - 1);

		//Desactivar botones si es el primero o el last del array
		btnAnterior.interactable = (i > 0);
		btnSiguiente.interactable = (i < mensajes.Length - 1);


		txtMensaje.text = mensajes[i];
		// The access button appears when the message has a non-empty URL or its subject is exactly
		// "Version".
		if (URLs[i] != string.Empty || esVersion[i])
		{
			btnAcceder.SetActive(true);
		} else {
			btnAcceder.SetActive(false); 
		}
		panel.SetActive(true);
		
	}

	public void MostrarSiguiente()
	{
		MostrarMensaje(i + 1);
	}

	public void MostrarAnterior()
	{
		MostrarMensaje(i - 1);
	}

	public void AbrirURL()
	{
		StartCoroutine(OpenLink());
	}


	/// <summary>
	/// The message used here is whichever one i points to when the button is pressed.
	/// </summary>
	IEnumerator OpenLink() {
		if(esVersion[i]) {
			YesNoControl.singleton.ShowYesNOQuestion("Estás apunto de salir de la aplicación y abrir la PlayStore. ¿Estás seguro que deseas salir?");

			yield return new WaitUntil(() => (YesNoControl.singleton.answered == true));

			if(YesNoControl.singleton.GetUserResponse()){
				Application.OpenURL(IdentificarConexion.singleton.config.urlMarket);
			}
		} else {
			YesNoControl.singleton.ShowYesNOQuestion("Estás apunto de salir de la aplicación y entrar a un sitio web. ¿Estás seguro que deseas salir?");

			yield return new WaitUntil(() => (YesNoControl.singleton.answered == true));

			if(YesNoControl.singleton.GetUserResponse()){
				Application.OpenURL(URLs[i]);
			}
		}

		

	}

}
