/*
 * Keeps the most recent instance as a static singleton and sends a close call to every handler
 * subscribed to listaQuitar.
 */
using UnityEngine;

public class ComprasArmeriaControl : MonoBehaviour {

	public static ComprasArmeriaControl singleton;

	public delegate void QuitaCosas(bool activar);
	public QuitaCosas listaQuitar;

	void Awake(){

		if(singleton != null){
			DestroyImmediate(singleton.gameObject);
		}
		
		singleton = this;
	}

	//Quitar todos los item
	public void QuitarlosTodos(){
		listaQuitar(false);
	}
}
