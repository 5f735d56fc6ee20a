using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using TMPro;

public class NewBehaviourScript : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start () {

		// Sends a fixed test login as a form post and prints the raw reply text.
		WWWForm wf = new WWWForm();
		wf.AddField("username", "usuario_prueba");
		wf.AddField("password", "PASSWORD_PLACEHOLDER");

		UnityWebRequest www = UnityWebRequest.Post("http://localhost/Triviador2/users/loginUser.json", wf);
		
		//Realizar request
		yield return www.Send();

		//Mostrar la respuesta del servidor
		print(www.downloadHandler.text);
		www.Dispose();
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
