using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ComprasArmeria : MonoBehaviour {

	public string nombre;
	public int precio;
	[TextArea]
	public string descripcion;
	public int amount;
	public Color colorDeshabilitado;
	public Vector3 mejorPosicionCamara;
	CameraDrag cam;
	public bool comprado;
	string itemId;
	public Animator menuAnimator;
	public Animator fondoOscuroAnimator;
	public SpriteRenderer objetoSprite;
	public Button botonItem;
	public Button botonCompra;
	public Button openMenu;
	public TextMeshProUGUI txtPrecio;
	public TextMeshProUGUI txtNombre;
	public TextMeshProUGUI txtDescripcion;
	public Vector3 desplazamiento;
	public Vector3 camPos;
	public float tamañoDesplazamiento;

	void Awake(){
		//Crear el singleton del control de compras para poder interactuar con los botones que hay en el menu
		if(ComprasArmeriaControl.singleton == null) {
			// AddComponent runs the controller's Awake at once, so later items find a singleton
			// and skip this block.
			GameObject goControl = new GameObject();
            goControl.name = "ControlCompras";
            goControl.AddComponent<ComprasArmeriaControl>();
			Instantiate(goControl);
		}
	}

	void Start(){

		//Si no escribi quien es el boton que hara la compra, busco quien esta enganchado
		if(botonCompra == null){
			// Falls back to the Button on this object.
			botonCompra = GetComponent<Button>();
		}

		//Lo mismo pero con el boton que permite mostrar el menu
		if(botonItem == null){
			// Falls back to the Button on the parent object.
			botonItem = transform.parent.GetComponent<Button>();
		}

		//Inicializo los textos
		txtPrecio.text = precio.ToString("00");

		//Si no esta vacio el nombre, inicializo el titulo del item
		if(txtNombre != null){
			txtNombre.text = nombre;
		}

		//Si no esta vacio el texto de descripción, inicializo el titulo del item
		if(txtDescripcion != null){
			txtDescripcion.text = descripcion;
		}
		

		//Obtenco el script de la camara
		cam = Camera.main.GetComponent<CameraDrag>();

		//Cambio de color al sprite, en modo deshabilitado
		objetoSprite.color = colorDeshabilitado;

		//Busco si este objeto esta comprado
		for(int i = 0; i < TriviaControl.singleton.iListItem.Length; i++){
			if(TriviaControl.singleton.iListItem[i].name.Equals(nombre)){ //Comparo su nombre
				itemId = "" + TriviaControl.singleton.iListItem[i].id; //Obtengo su id
				if(TriviaControl.singleton.iListItem[i].amount > 0){ //Si su cantidad es mayor que cero es que esta comprado

					comprado = true;
					// Closing the menu greys the sprite, so the white colour has to be set after
					// it.
					InterruptorMenu(false);

					objetoSprite.color = Color.white;
					botonItem.gameObject.SetActive(true);

				}
			}
		}
		//Vuelvo una delegado este script para, a la hora de abrir una opción se cierren todas las demás
		ComprasArmeriaControl.singleton.listaQuitar += InterruptorMenu;


	}

	// Update is called once per frame
	void Update () {

		//Si el jugador no cuenta con el dinero suficiente el boton no sea activo y por ende no se pueda interactuar con él
		botonCompra.interactable = PlayerStatistic.myIstance.playerCoins >= precio;
		

		//Logica para saber cuando solo se hizo click en la pantalla o se deslizo el mouse por ella
		if(Input.GetMouseButtonDown(0)){

			// The camera and pointer positions at press are checked in InterruptorMenu to tell a
			// tap from a drag.
			camPos = Camera.main.transform.position;

			desplazamiento = Input.mousePosition;
			tamañoDesplazamiento = 0f;

		}

		if(Input.GetMouseButtonUp(0)){

			// Squared pixel distance, so the 100 threshold means 10 pixels of movement.
			tamañoDesplazamiento = (Input.mousePosition - desplazamiento).sqrMagnitude;
		}

	}


	//Le pregunto al jugador si esta seguro que desea realizar la acción para comprar este item
	public void Comprar(){
		StartCoroutine(ComprarMethod());
	}

	public IEnumerator ComprarMethod() {
		YesNoControl.singleton.ShowYesNOQuestion("¿Estás seguro que deseas realizar esta compra?");

		// Waits until the shared dialog has an answer.
		yield return new WaitUntil(() => (YesNoControl.singleton.answered == true));

		if(YesNoControl.singleton.GetUserResponse()){
			StartCoroutine(DarPorObtenido());
			// Coins come off both the server player record and the local statistics, which are
			// then saved and shown.
			TriviaControl.singleton.iPlayer.coins -= precio;
			PlayerStatistic.myIstance.playerCoins -= precio;
			PlayerStatistic.myIstance.SaveStatistics();
			PlayerStatistic.myIstance.UpdatePlayerStatsCanvas();
		}
	}
	//Dar por comprado este item, actualizar la lista de items de este usuario
	IEnumerator DarPorObtenido(){
		comprado = true;

		Debug.Log("Compras armeria is calling edit item");
		// Passes 1 and this item's id. The wait below resumes once TriviaControl sets bItemEdited.
		TriviaControl.singleton.EditItem(1, itemId);

		InterruptorMenu(false);

		objetoSprite.color = Color.white;
		botonItem.gameObject.SetActive(true);

		yield return new WaitUntil(() => TriviaControl.singleton.bItemEdited == true);
		
		// Player items refresh only after the edit reports done.
		Player.singleton.inGameStats.SetItems();
	}

	//Funcion para decir que se desliza o no la pantalla, una manera segura de saber si el jugador esta tocando este item o no
	public void InterruptorMenu(bool activar) {

		// Ignores the call if the pointer moved more than 10 pixels or the camera moved since the
		// press. This applies to closing too.
		if (tamañoDesplazamiento > 100f || Camera.main.transform.position != camPos) {
			return;
		}

		if(activar && !comprado){//Si se quiere mostrar el menu y no se compro
			openMenu.interactable = false;
			// Closes every registered menu, this one included, before opening this one, so the
			// close cannot undo the open.
			ComprasArmeriaControl.singleton.QuitarlosTodos();

			menuAnimator.SetBool("Show", activar);
			fondoOscuroAnimator.SetBool("On", true);

			// The sprite sits at order -2 while its menu is open and at 2 when closed.
			objetoSprite.sortingOrder = -2;
			objetoSprite.color = Color.white;

			cam.GoTo(mejorPosicionCamara);

			SoundManager.Instance.PlaySfx("Click");

		} else if(!activar){ //Si se quiere quitar el menu
			
			openMenu.interactable = true;

			menuAnimator.SetBool("Show", activar);
			fondoOscuroAnimator.SetBool("On", false);

			objetoSprite.sortingOrder = 2;
			objetoSprite.color = colorDeshabilitado;
		}
	}


}
