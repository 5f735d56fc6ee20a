/*
 * Queues calls to a remote game API and runs them one at a time as coroutines, publishing each
 * result in a public field plus a matching tipoEstado flag that other scripts poll. Public request
 * methods pack their arguments into a string array and push it onto nPila under a command name;
 * many of them first wait for TriviaControl.singleton.bLoged before pushing. Once per second
 * Piloso starts RevizarPila, which takes one instruction only when the queue is not empty and
 * ocupado is false, and dispatches it by name to its o-prefixed coroutine. Each of those
 * coroutines marks ocupado, starts a LlamadoDB request, waits for it or for tiempoEsperaRespuesta
 * seconds, reads the response text stored on the configuration's service entry, and sets its state
 * to listo or error. The Off methods rebuild the same fields from responses cached in PlayerPrefs
 * or in text files, and record offline edits that the next online login or item listing merges
 * back.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using System.IO;


[Serializable]
public class ControlDB : MonoBehaviour {
	//	El token para tratar de acceder al API
	public string token; 	
	/// <summary>
	/// Filled in Awake from IdentificarConexion.singleton.config; after each call the response text
	/// is read back from configuracion.GetService(name).respuesta rather than from the LlamadoDB
	/// object.
	/// </summary>
	[HideInInspector]
	public ConfigurationFile configuracion;
	/// <summary>
	/// Set true by each o-prefixed coroutine for the whole request and cleared at its end;
	/// RevizarPila dispatches nothing while it is true, which keeps requests strictly one at a
	/// time.
	/// </summary>
	public bool ocupado;
    /// <summary>
    /// Its opcionMultiple, falsoVerdadero and tipoAdmicion members are turned into strings and sent
    /// as the third parameter of the three question requests.
    /// </summary>
    public TiposDePreguntas valoresTiposPreguntas;
	public int dificulty;
	/// <summary>
	/// Sent as the only parameter of each of the three top requests.
	/// </summary>
	public int maxEjementosTop;         //Valor para limitar los valores del top

	//	Declaración de la instancia
	public static ControlDB singleton; 	//Un patron Singleton
	//	Declara una lista que acumulará los llamados
	public Pila nPila;


/*Variables de respuesta*/
	[Header("Objetos de los Pojos")]
	public Pplayer player;
	/// <summary>
	/// Filled by oListItems or ListItemsOff; amounts may be replaced by values stored in
	/// PlayerPrefs for offline edits before the state becomes listo.
	/// </summary>
	public Pitem[] listItems;
	public Pinstitution[] listInstitutions;
	public Pplayer[] playersInstitucion;
	public Pplayer[] topJugadores;
	public Pinstitution2[] topInstituciones;
	public Pregion2[] topRegiones;
	public Pitem item;
	/// <summary>
	/// The three question arrays all come from the same ObtenerPreguntasPor service, told apart
	/// only by the type value sent, and are cached to the msquestions, fvquestions and admquestions
	/// files.
	/// </summary>
	public Pquestion[] preguntas;
	public Pquestion[] preguntasFV;
	public Pquestion[] preguntasAdmision;
	/// <summary>
	/// Holds only the messages kept by the version filter in oGetMessages, not every piece the
	/// server sent.
	/// </summary>
	public Pmessages[] messages;
	/// <summary>
	/// Set from the Recover response message whatever its code, so it can be shown both on success
	/// and on failure.
	/// </summary>
	public string recoveryResponse;

/*Variables de estado*/
	[Header("Estados de los objetos")]
	public tipoEstado eLogin = tipoEstado.enEspera; 
	/// <summary>
	/// Every state flag follows the same cycle: the public request method resets it to enEspera,
	/// the coroutine sets buscando while the call runs, and then listo or error; callers poll these
	/// flags instead of receiving callbacks.
	/// </summary>
	public tipoEstado eAdded = tipoEstado.enEspera;
	public tipoEstado eUpdated = tipoEstado.enEspera;
	public tipoEstado eItemAdded = tipoEstado.enEspera;
	public tipoEstado ePreguntas = tipoEstado.enEspera;
	public tipoEstado eItemEdited = tipoEstado.enEspera;
	public tipoEstado ePreguntasFV = tipoEstado.enEspera;
	public tipoEstado eItemsListed = tipoEstado.enEspera;
	public tipoEstado eTopRegiones = tipoEstado.enEspera;
	public tipoEstado eTopJugadores = tipoEstado.enEspera;
	public tipoEstado eListInstitutions = tipoEstado.enEspera;
	public tipoEstado eTopInstituciones = tipoEstado.enEspera;
	public tipoEstado ePreguntasAdmision = tipoEstado.enEspera;
	public tipoEstado eJugadoresPorInstitucion = tipoEstado.enEspera;
	public tipoEstado eMessages = tipoEstado.enEspera;
	public tipoEstado eUpdateEmail = tipoEstado.enEspera;
	public tipoEstado eRecover = tipoEstado.enEspera;
	/// <summary>
	/// Seconds a call may take before it counts as an error, measured with Time.time; for example a
	/// call started at Time.time 10 expires once Time.time passes 17.
	/// </summary>
	public float tiempoEsperaRespuesta = 7.0f;

//====================INICIO Y LLAMADO DE FUNCIONES EN LA PILA===================
	void Awake () {
		//Crea la instancia "sigleton
		if (singleton == null){
			// Reads the configuration before registering itself, so IdentificarConexion.singleton
			// must already exist when this Awake runs or this line throws.
			configuracion = IdentificarConexion.singleton.config;
			singleton = this;
			nPila = new Pila();
		}else{
			// A second ControlDB destroys its whole GameObject at once, so the first instance and
			// its queued calls stay the only ones.
			DestroyImmediate(gameObject);
		}
	}

	private void Start(){
		// Starts the self-renewing polling loop that drains nPila for as long as this object
		// lives.
		StartCoroutine(Piloso());
	}

	//Corrutina que revisa la lista
	public IEnumerator RevizarPila(){
		// Only one instruction is taken per poll and only when idle, so queued calls wait while a
		// request is running and at most one request starts per second.
		if(!nPila.vacia && !ocupado){
			Instrucciones instruccion = nPila.Desapilar();
			// Names are compared as exact strings and must match those passed to Apilar by the
			// request methods; an instruction with any other name is removed from the queue and
			// nothing runs for it.
			if(instruccion.nombre == "login"){
				StartCoroutine(oLogin(instruccion.parametros));
			}else if(instruccion.nombre == "addUser"){
				StartCoroutine(oAddUser(instruccion.parametros));
			}else if(instruccion.nombre == "updateUser"){
				StartCoroutine(oUpdateUser(instruccion.parametros));
			}else if(instruccion.nombre == "addItem"){
				StartCoroutine(oAddItem(instruccion.parametros));
			}else if(instruccion.nombre == "listItems"){
				StartCoroutine(oListItems(instruccion.parametros));
			}else if (instruccion.nombre == "getInstitutions") {
				StartCoroutine(oGetInstitutions(instruccion.parametros));
			}else if (instruccion.nombre == "getJugadoresPorInstitucion") {
				StartCoroutine(oGetJugadoresPorInstitucion(instruccion.parametros));
			}else if(instruccion.nombre == "editItem"){
				StartCoroutine(oEditItem(instruccion.parametros));
			}else if(instruccion.nombre == "getPreguntas"){
				StartCoroutine(oGetPreguntas(instruccion.parametros));
			}else if(instruccion.nombre == "getPreguntasFV"){
				StartCoroutine(oGetPreguntasFV(instruccion.parametros));
			}else if(instruccion.nombre == "getPreguntasAdmision"){
				StartCoroutine(oGetPreguntasAdmision(instruccion.parametros));
			}else if (instruccion.nombre == "topJugadores") {
				StartCoroutine(oTopJugadores(instruccion.parametros));
			}else if (instruccion.nombre == "topInstituciones") {
				StartCoroutine(oTopInstituciones(instruccion.parametros));
			}else if (instruccion.nombre == "topRegiones") {
				StartCoroutine(oTopRegiones(instruccion.parametros));
			}else if (instruccion.nombre == "getMessages") {
				StartCoroutine(oGetMessages(instruccion.parametros));
			}else if (instruccion.nombre == "updateEmail") {
				StartCoroutine(oUpdateEmail(instruccion.parametros));
			}else if(instruccion.nombre == "recover"){
				StartCoroutine(oRecoverData(instruccion.parametros));
			}
		}
		// Piloso does not yield on this coroutine, so this wait only delays the coroutine's own
		// end and does not pace the loop.
		yield return new WaitForSeconds(1.0f);
	}

	//Revisa la lista en un cierto rango de segundos
	private IEnumerator Piloso(){
		// Each round waits a second and then starts a fresh RevizarPila and a fresh Piloso, so the
		// loop continues by chaining new coroutines rather than by a while loop.
		yield return new WaitForSeconds(1.0f);
		StartCoroutine(RevizarPila());
		StartCoroutine(Piloso());
	}

	//Apilar funciones
	public void Recover(string uss){
		// Nothing is queued and eRecover is left as it was when IdentificarConexion reports no
		// connection.
		if(IdentificarConexion.singleton.conexion){
			string[] param = {uss};
			nPila.Apilar("recover",param);
			eRecover = tipoEstado.enEspera;
		}
	}

	public void Login(string uss, string pss){
		// Like Recover, this queues only when connected; eLogin is not reset here, so it keeps its
		// last value until oLogin sets buscando.
		if(IdentificarConexion.singleton.conexion){
			string[] param = {uss,pss};
			nPila.Apilar("login",param);
		}
	}

	public void AddUser(string username, string password, string institution, string avatar, string leyenda){
		// The token goes first; this overload sends six values and the one below sends four, and
		// neither resets eAdded.
		string[] param = {token, username, password, institution, avatar, leyenda};
		nPila.Apilar("addUser",param);
	}

	public void AddUser(string username, string password, string institution){
		string[] param = {token, username, password, institution};
		nPila.Apilar("addUser",param);
	}

	public void UpdateUser(string coins, string xp, string leyenda, string avatar){
		eUpdated = tipoEstado.enEspera;
		// Order sent is user, coins, xp, token, key, avatar, leyenda, so avatar and leyenda are
		// swapped relative to this method's arguments; the user name and key always come from
		// TriviaControl's player.
		string[] param = {TriviaControl.singleton.iPlayer.user.user, coins, xp, token, TriviaControl.singleton.iPlayer.user.key, avatar, leyenda};
		nPila.Apilar("updateUser",param);
	}

	public void UpdateUserAuto(){
		eUpdated = tipoEstado.enEspera;
		// When already logged in the update is queued now; otherwise a coroutine queues it once
		// login completes.
		if(TriviaControl.singleton.bLoged){
			string[] param = {TriviaControl.singleton.iPlayer.user.user, TriviaControl.singleton.iPlayer.coins.ToString(), TriviaControl.singleton.iPlayer.experience.ToString(), token, TriviaControl.singleton.iPlayer.user.key, TriviaControl.singleton.iPlayer.avatar, TriviaControl.singleton.iPlayer.leyenda};
			nPila.Apilar("updateUser",param);
		}else{
			StartCoroutine(pUpdateUserAuto());
		}
	}
	private IEnumerator pUpdateUserAuto(){
		// WaitUntil checks every frame, and the values are read from iPlayer after login, not at
		// the time UpdateUserAuto was called.
		yield return new WaitUntil(()=>TriviaControl.singleton.bLoged);
		string[] param = {TriviaControl.singleton.iPlayer.user.user, TriviaControl.singleton.iPlayer.coins.ToString(), TriviaControl.singleton.iPlayer.experience.ToString(), token, TriviaControl.singleton.iPlayer.user.key, TriviaControl.singleton.iPlayer.avatar, TriviaControl.singleton.iPlayer.leyenda};
		nPila.Apilar("updateUser",param);
	}

	public void UpdateUserAvatar(string leyenda, string avatar){
		eUpdated = tipoEstado.enEspera;
		if(TriviaControl.singleton.bLoged){
			string[] param = {TriviaControl.singleton.iPlayer.user.user, TriviaControl.singleton.iPlayer.coins.ToString(), TriviaControl.singleton.iPlayer.experience.ToString(), token, TriviaControl.singleton.iPlayer.user.key, avatar, leyenda};
			// The new avatar and leyenda are written into iPlayer right away, before the server
			// answers, so the local player shows them even if the request later fails.
			TriviaControl.singleton.iPlayer.avatar = avatar;
			TriviaControl.singleton.iPlayer.leyenda = leyenda;
			nPila.Apilar("updateUser",param);
		}else{
			StartCoroutine(pUpdateUserAvatar(leyenda, avatar));
		}
	}
	private IEnumerator pUpdateUserAvatar(string leyenda, string avatar){
		yield return new WaitUntil(()=>TriviaControl.singleton.bLoged);
		string[] param = {TriviaControl.singleton.iPlayer.user.user, TriviaControl.singleton.iPlayer.coins.ToString(), TriviaControl.singleton.iPlayer.experience.ToString(), token, TriviaControl.singleton.iPlayer.user.key, avatar, leyenda};
		TriviaControl.singleton.iPlayer.avatar = avatar;
		TriviaControl.singleton.iPlayer.leyenda = leyenda;
		nPila.Apilar("updateUser",param);
	}

	public void AddItem(string itemName, string amount){
		eItemAdded = tipoEstado.enEspera;
		if(TriviaControl.singleton.bLoged){
			// The third value joins the player id and item name with a dash; for example id 15 and
			// item "vida" give "15-vida".
			string[] param = {TriviaControl.singleton.iPlayer.user.user, itemName, TriviaControl.singleton.iPlayer.id+"-"+itemName, amount, token,TriviaControl.singleton.iPlayer.user.key};
			nPila.Apilar("addItem",param);
		}else{
			StartCoroutine(pAddItem(itemName,amount));
		}
	}
	private IEnumerator pAddItem(string itemName, string amount){
		yield return new WaitUntil(()=>TriviaControl.singleton.bLoged);
		string[] param = {TriviaControl.singleton.iPlayer.user.user, itemName, TriviaControl.singleton.iPlayer.id+"-"+itemName, amount, token, TriviaControl.singleton.iPlayer.user.key};
		nPila.Apilar("addItem",param);
	}

	public void ListItems(){
		if(TriviaControl.singleton.bLoged){
			string[] param ={ TriviaControl.singleton.iPlayer.user.user, TriviaControl.singleton.iPlayer.user.key, token};
			nPila.Apilar("listItems",param);
			// In both branches the state is reset only after the instruction is queued; in the
			// delayed branch that happens after login.
			eItemsListed = tipoEstado.enEspera;
		}else{
			StartCoroutine(pListItems());
		}
	}
	private IEnumerator pListItems(){
		yield return new WaitUntil(()=>TriviaControl.singleton.bLoged);
		string[] param = { TriviaControl.singleton.iPlayer.user.user, TriviaControl.singleton.iPlayer.user.key, token};
		nPila.Apilar("listItems",param);
		eItemsListed = tipoEstado.enEspera;
	}

	public void GetInstitutions() {
		// The institutions request takes no parameters, so an empty array is queued.
		string[] param ={};
		nPila.Apilar("getInstitutions",param);
		eListInstitutions = tipoEstado.enEspera;
	}

	public void GetJugadoresPorInstitucion(string institucionID) {
		string[] param = {institucionID};
		nPila.Apilar("getJugadoresPorInstitucion",param);
		eJugadoresPorInstitucion = tipoEstado.enEspera;
	}

	public void GetJugadoresPorInstitucion() {
		eJugadoresPorInstitucion = tipoEstado.enEspera;
		if(TriviaControl.singleton.bLoged){
			// This overload looks up the logged-in player's own institution id instead of taking
			// one as an argument.
			string[] param = {TriviaControl.singleton.iPlayer.institution.id.ToString()};//Aqui el ID debe ser el de la institucion por defecto del jugador
			nPila.Apilar("getJugadoresPorInstitucion",param);
		}else{
			StartCoroutine(pGetJugadoresPorInstitucion());
		}
	}
	private IEnumerator pGetJugadoresPorInstitucion(){
		yield return new WaitUntil(()=>TriviaControl.singleton.bLoged);
		string[] param = {TriviaControl.singleton.iPlayer.institution.id.ToString()};//Aqui el ID debe ser el de la institucion por defecto del jugador
		nPila.Apilar("getJugadoresPorInstitucion",param);
	}


	public void EditItem(int newAmount, string itemID){
		eItemEdited = tipoEstado.enEspera;
		if(TriviaControl.singleton.bLoged){
			// Order sent is user, key, new amount, token, item id; the request goes to the
			// IncrementarItem service.
			string[] param = {TriviaControl.singleton.iPlayer.user.user.ToString(), TriviaControl.singleton.iPlayer.user.key, newAmount.ToString(), token,itemID}; ;
			nPila.Apilar("editItem",param);
		}else{
			StartCoroutine(pEditItem(newAmount, itemID));
		}
	}
	private IEnumerator pEditItem(int newAmount, string itemID){
		yield return new WaitUntil(()=>TriviaControl.singleton.bLoged);
		string[] param = {TriviaControl.singleton.iPlayer.user.user.ToString(), TriviaControl.singleton.iPlayer.user.key, newAmount.ToString(), token,itemID}; ;
		nPila.Apilar("editItem",param);
	}

	public void GetPreguntas(){
		// The second value is always empty and the third selects multiple choice questions; the FV
		// and admission methods below differ only in that third value and their command name.
		string[] param = {token, string.Empty, valoresTiposPreguntas.opcionMultiple.ToString()}; ;
		nPila.Apilar("getPreguntas",param);
		ePreguntas = tipoEstado.enEspera;
	}

	public void GetPreguntasFV(){
		string[] param = {token, string.Empty, valoresTiposPreguntas.falsoVerdadero.ToString()}; ;
		nPila.Apilar("getPreguntasFV",param);
		ePreguntasFV = tipoEstado.enEspera;
	}

	public void GetPreguntasAdmision(){
		string[] param = {token, string.Empty, valoresTiposPreguntas.tipoAdmicion.ToString()}; ;
		nPila.Apilar("getPreguntasAdmision",param);
		ePreguntasAdmision = tipoEstado.enEspera;
	}

	public void GetTopJugadores(){
		string[] param = {maxEjementosTop.ToString()};
		nPila.Apilar("topJugadores",param);
		eTopJugadores = tipoEstado.enEspera;
	}

	public void GetTopInstituciones(){
		string[] param = {maxEjementosTop.ToString()};
		nPila.Apilar("topInstituciones",param);
		eTopInstituciones = tipoEstado.enEspera;
	}

	public void GetTopRegiones(){
		string[] param = {maxEjementosTop.ToString()};
		nPila.Apilar("topRegiones",param);
		eTopRegiones = tipoEstado.enEspera;
	}

	public void GetMessages(){
		string[] param = {token};
		nPila.Apilar("getMessages",param);
		eMessages = tipoEstado.enEspera;
	}

	public void UpdateEmail(string email){
		// Uses the player field set by the last login, create or update response, not
		// TriviaControl's player, so one of those must have succeeded first.
		string[] param = {player.user.id.ToString(), player.user.key, email};
		nPila.Apilar("updateEmail",param);
		eUpdateEmail = tipoEstado.enEspera;
	}


//====================DESARROLLO DE LA PILA===================
	//Lo que sigue son las corrutinas que se ejecutan en la pila
	/*FUNCIONES A CORRER EN LOS LLAMADOS*/
	//Recuperar cuenta
	private IEnumerator oRecoverData(string[] param){
		// ocupado is set before the first yield, so the next RevizarPila poll cannot start a
		// second request while this one runs.
		ocupado = true;
		eRecover = tipoEstado.buscando;
		LlamadoDB nLlamado = new LlamadoDB();
		// GetPosts runs as a coroutine on this MonoBehaviour; its completion is seen only through
		// nLlamado.ocupado.
		StartCoroutine(nLlamado.GetPosts("Recover",param));
		// Deadline for the wait; the timeout branch below leaves the LlamadoDB coroutine running
		// and just stops waiting for it.
		float tCaducidad = Time.time + tiempoEsperaRespuesta;
		yield return new WaitUntil(()=> !nLlamado.ocupado || Time.time > tCaducidad);
		// If the deadline has passed when the wait ends, the call counts as failed even when the
		// request finished in that same frame.
		if(Time.time >= tCaducidad){
			eRecover = tipoEstado.error;
		}else{
			// The service name here must match the one given to GetPosts, because the response is
			// read from that configuration entry.
			ServicesTypes servicio = configuracion.GetService("Recover");
			JsonObject<string> respuesta = JsonUtility.FromJson<JsonObject<string>>(servicio.respuesta);
			// The message is stored before the code is checked, so it is available on both success
			// and failure.
			recoveryResponse = respuesta.message;
			if(respuesta.code.Equals("200")){

				eRecover = tipoEstado.listo;
			}else{
				eRecover = tipoEstado.error;
			}
		}
		// Cleared on every path, including timeout, so the queue resumes on the next poll.
		ocupado = false;
	}

	//Login
	private IEnumerator oLogin(string[] param){
		ocupado = true;
		eLogin = tipoEstado.buscando;
		LlamadoDB nLlamado = new LlamadoDB();
		StartCoroutine(nLlamado.GetPosts("Login",param));
		float tCaducidad = Time.time + tiempoEsperaRespuesta;
		yield return new WaitUntil(()=> !nLlamado.ocupado || Time.time > tCaducidad);
		if(Time.time >= tCaducidad){
			eLogin = tipoEstado.error;
		}else{
			ServicesTypes servicio = configuracion.GetService("Login");
			// Parsed into JsonObject<Pplayer>; code is a string and success means exactly "200".
			JsonObject<Pplayer> respuesta = JsonUtility.FromJson<JsonObject<Pplayer>>(servicio.respuesta);
			if(respuesta.code == "200"){
				player = respuesta.response;
				
				//Verifica si tiene cambios locales o si es necesario actualizar
				if(PlayerPrefs.GetInt("datosOff",0) == 1){
					player.coins = int.Parse(PlayerPrefs.GetString("offCoins"));
					player.experience = int.Parse(PlayerPrefs.GetString("offXp"));
					player.avatar = PlayerPrefs.GetString("offAvatar");
					player.leyenda = PlayerPrefs.GetString("offLeyenda");
					// Queues a push of the merged values; datosOff is cleared only when that
					// update succeeds in oUpdateUser, so a failed push keeps the offline values
					// for the next login.
					UpdateUser(player.coins.ToString(),player.experience.ToString(),player.leyenda,player.avatar);
				}
				eLogin = tipoEstado.listo;
				// The raw response text is cached only on success, and LoginOff reads it back from
				// this key.
				PlayerPrefs.SetString("login",servicio.respuesta);
			}else{
				eLogin = tipoEstado.error;
				ErrorControl.singleton.MostrarError("Error al intentar iniciar sesión: "+respuesta.message);
			}
		}
		ocupado = false;
	}

	//Add
	private IEnumerator oAddUser(string[] param){
		ocupado = true;
		eAdded = tipoEstado.buscando;
		LlamadoDB nLlamado = new LlamadoDB();
		StartCoroutine(nLlamado.GetPosts("CrearUsuario",param));
		float tCaducidad = Time.time + tiempoEsperaRespuesta;
		yield return new WaitUntil(()=> !nLlamado.ocupado || Time.time > tCaducidad);
		if(Time.time >= tCaducidad){
			eAdded = tipoEstado.error;
		}else{
			ServicesTypes servicio = configuracion.GetService("CrearUsuario");
			JsonObject<Pplayer> respuesta = JsonUtility.FromJson<JsonObject<Pplayer>>(servicio.respuesta);
			if(respuesta.code == "200"){
				// The created account replaces player, so later calls that read player use the new
				// user.
				player = respuesta.response;
				eAdded = tipoEstado.listo;
			}else{
				eAdded = tipoEstado.error;
				ErrorControl.singleton.MostrarError("Error al intentar crear el usuario: "+respuesta.message);
			}
		}
		ocupado = false;
	}

	//Update
	private IEnumerator oUpdateUser(string[] param){
		ocupado = true;
		eUpdated = tipoEstado.buscando;
		LlamadoDB nLlamado = new LlamadoDB();
		StartCoroutine(nLlamado.GetPosts("ActualizarJugador",param));
		float tCaducidad = Time.time + tiempoEsperaRespuesta;
		yield return new WaitUntil(()=> !nLlamado.ocupado || Time.time > tCaducidad);
		if(Time.time >= tCaducidad){
			eUpdated = tipoEstado.error;
		}else{
			ServicesTypes servicio = configuracion.GetService("ActualizarJugador");
			JsonObject<Pplayer> respuesta = JsonUtility.FromJson<JsonObject<Pplayer>>(servicio.respuesta);
			if(respuesta.code == "200"){
				// The returned player replaces both this field and
				// TriviaControl.singleton.iPlayer, and clearing datosOff stops the offline values
				// from overriding the server on later logins.
				player = respuesta.response;
				TriviaControl.singleton.iPlayer = player;
				PlayerPrefs.SetInt("datosOff",0);
				eUpdated = tipoEstado.listo;
			}else{
				eUpdated = tipoEstado.error;
			}
		}
		ocupado = false;
	}

	//Agrega un bono al usuario
	private IEnumerator oAddItem(string[] param){
		ocupado = true;
		eItemAdded = tipoEstado.buscando;
		LlamadoDB nLlamado = new LlamadoDB();
		StartCoroutine(nLlamado.GetPosts("AñadirItem",param));
		float tCaducidad = Time.time + tiempoEsperaRespuesta;
		yield return new WaitUntil(()=> !nLlamado.ocupado || Time.time > tCaducidad);
		if(Time.time >= tCaducidad){
			eItemAdded = tipoEstado.error;
		}else{
			ServicesTypes servicio = configuracion.GetService("AñadirItem");
			JsonObject<Pitem> respuesta = JsonUtility.FromJson<JsonObject<Pitem>>(servicio.respuesta);
			// Only the code is used; the returned item is not stored.
			if(respuesta.code == "200"){
				eItemAdded = tipoEstado.listo;
			}else{
				eItemAdded = tipoEstado.error;
			}
		}
		ocupado = false;
	}

	//Listar items
	private IEnumerator oListItems(string[] param){
		ocupado = true;
		eItemsListed = tipoEstado.buscando;
		LlamadoDB nLlamado = new LlamadoDB();
		StartCoroutine(nLlamado.GetPosts("ListarItems",param));
		float tCaducidad = Time.time + tiempoEsperaRespuesta;
		yield return new WaitUntil(()=> !nLlamado.ocupado || Time.time > tCaducidad);
		if(Time.time >= tCaducidad){
			eItemsListed = tipoEstado.error;
		}else{
			ServicesTypes servicio = configuracion.GetService("ListarItems");
			JsonObject<Pitem[]> respuesta = JsonUtility.FromJson<JsonObject<Pitem[]>>(servicio.respuesta);
			if(respuesta.code == "200"){
				listItems = respuesta.response;
				//Verifica si hay cambios locales
				if(PlayerPrefs.GetInt("itemAddedOff", 0) == 1 || PlayerPrefs.GetInt("itemEditedOff", 0) == 1){
					PlayerPrefs.SetInt("itemAddedOff",0);
					PlayerPrefs.SetInt("itemEditedOff",0);
					for(int i=0; i<listItems.Length; i++){
						int iValor = PlayerPrefs.GetInt("offItem_"+listItems[i].name,0);
						if(PlayerPrefs.GetInt("is"+listItems[i].name+"Edited",0) == 1){
							
							PlayerPrefs.SetInt("is"+listItems[i].name+"Edited",0);
							listItems[i].amount = iValor;
							// Tells TriviaControl that the list now holds local values that differ
							// from the server's.
							TriviaControl.singleton.hayCambiosLocales = true;
						}
					}
				}
				eItemsListed = tipoEstado.listo;
				// The cache holds the server's raw text, not the merged amounts; ListItemsOff
				// reapplies offline values when it reads it back.
				PlayerPrefs.SetString("rListItems", servicio.respuesta);
			}else{
				eItemsListed = tipoEstado.error;
			}
		}
		ocupado = false;
	}

	private IEnumerator oGetInstitutions(string[] param){
		ocupado = true;
		eListInstitutions = tipoEstado.buscando;
		LlamadoDB nLlamado = new LlamadoDB();
		StartCoroutine(nLlamado.GetPosts("ObtenerInstituciones",param));
		float tCaducidad = Time.time + tiempoEsperaRespuesta;
		yield return new WaitUntil(()=> !nLlamado.ocupado || Time.time > tCaducidad);
		if(Time.time >= tCaducidad){
			eListInstitutions = tipoEstado.error;
		}else{
			ServicesTypes servicio = configuracion.GetService("ObtenerInstituciones");
			JsonObject<Pinstitution[]> respuesta = JsonUtility.FromJson<JsonObject<Pinstitution[]>>(servicio.respuesta);
			if(respuesta.code == "200"){
				listInstitutions = respuesta.response;
				eListInstitutions = tipoEstado.listo;
				// Cached only on success for ListInstitucionesOff.
				PlayerPrefs.SetString("rListInstituciones", servicio.respuesta);
			}else{
				eListInstitutions = tipoEstado.error;
				ErrorControl.singleton.MostrarError("Error buscando información de las instituciones: "+respuesta.message);
			}
		}
		ocupado = false;
	}

	private IEnumerator oGetJugadoresPorInstitucion(string[] param){
		ocupado = true;
		eJugadoresPorInstitucion = tipoEstado.buscando;
		LlamadoDB nLlamado = new LlamadoDB();
		StartCoroutine(nLlamado.GetPosts("JugadoresInstitucion",param));
		float tCaducidad = Time.time + tiempoEsperaRespuesta;
		yield return new WaitUntil(()=> !nLlamado.ocupado || Time.time > tCaducidad);
		if(Time.time >= tCaducidad){
			eJugadoresPorInstitucion = tipoEstado.error;
		}else{
			ServicesTypes servicio = configuracion.GetService("JugadoresInstitucion");
			JsonObject<Pplayer[]> respuesta = JsonUtility.FromJson<JsonObject<Pplayer[]>>(servicio.respuesta);
			if(respuesta.code == "200"){
				playersInstitucion = respuesta.response;
				// Cached only on success for GetJugadoresPorInstitucionOff.
				PlayerPrefs.SetString("rJugadoresPorInstitucion", servicio.respuesta);
				eJugadoresPorInstitucion = tipoEstado.listo;
			}else{
				eJugadoresPorInstitucion = tipoEstado.error;
			}
		}
		ocupado = false;
	}

	private IEnumerator oEditItem(string[] param){
		ocupado = true;
		eItemEdited = tipoEstado.buscando;
		LlamadoDB nLlamado = new LlamadoDB();
		StartCoroutine(nLlamado.GetPosts("IncrementarItem",param));
		float tCaducidad = Time.time + tiempoEsperaRespuesta;
		yield return new WaitUntil(()=> !nLlamado.ocupado || Time.time > tCaducidad);
		if(Time.time >= tCaducidad){
			eItemEdited = tipoEstado.error;
		}else{
			ServicesTypes servicio = configuracion.GetService("IncrementarItem");
			JsonObject<Pitem> respuesta = JsonUtility.FromJson<JsonObject<Pitem>>(servicio.respuesta);
			if(respuesta.code == "200"){
				// The edited item from the response is kept in the single item field, replacing
				// any earlier one.
				item = respuesta.response;
				eItemEdited = tipoEstado.listo;
			}else{
				eItemEdited = tipoEstado.error;
			}
		}
		ocupado = false;
	}

	private IEnumerator oGetPreguntas(string[] param){
		ocupado = true;
		ePreguntas = tipoEstado.buscando;
		LlamadoDB nLlamado = new LlamadoDB();
		StartCoroutine(nLlamado.GetPosts("ObtenerPreguntasPor",param));
		float tCaducidad = Time.time + tiempoEsperaRespuesta;
		yield return new WaitUntil(()=> !nLlamado.ocupado || Time.time > tCaducidad);
		if(Time.time >= tCaducidad){
			ePreguntas = tipoEstado.error;
		}else{
			// All three question coroutines read the same service entry; because only one request
			// runs at a time, the entry holds this call's response when it is read.
			ServicesTypes servicio = configuracion.GetService("ObtenerPreguntasPor");
			JsonObject<Pquestion[]> respuesta = JsonUtility.FromJson<JsonObject<Pquestion[]>>(servicio.respuesta);
			if(respuesta.code == "200"){
				preguntas = respuesta.response;
				ePreguntas = tipoEstado.listo;
				// Questions are cached to a text file rather than PlayerPrefs; GetPreguntasOff
				// reads the same file name.
				WriteFileUtility("msquestions", servicio.respuesta);
			}else{
				ePreguntas = tipoEstado.error;
				ErrorControl.singleton.MostrarError("Error buscando preguntas: "+respuesta.message);
			}
		}
		ocupado = false;
	}

	private IEnumerator oGetPreguntasFV(string[] param){
		ocupado = true;
		ePreguntasFV = tipoEstado.buscando;
		LlamadoDB nLlamado = new LlamadoDB();
		StartCoroutine(nLlamado.GetPosts("ObtenerPreguntasPor",param));
		float tCaducidad = Time.time + tiempoEsperaRespuesta;
		yield return new WaitUntil(()=> !nLlamado.ocupado || Time.time > tCaducidad);
		if(Time.time >= tCaducidad){
			ePreguntasFV = tipoEstado.error;
		}else{
			ServicesTypes servicio = configuracion.GetService("ObtenerPreguntasPor");
			JsonObject<Pquestion[]> respuesta = JsonUtility.FromJson<JsonObject<Pquestion[]>>(servicio.respuesta);
			if(respuesta.code == "200"){
				preguntasFV = respuesta.response;
				ePreguntasFV = tipoEstado.listo;
				WriteFileUtility("fvquestions", servicio.respuesta);
			}else{
				ePreguntasFV = tipoEstado.error;
				ErrorControl.singleton.MostrarError("Errorbuscando preguntas: "+respuesta.message);
			}
		}
		ocupado = false;
	}

	private IEnumerator oGetPreguntasAdmision(string[] param){
		ocupado = true;
		ePreguntasAdmision = tipoEstado.buscando;
		LlamadoDB nLlamado = new LlamadoDB();
		StartCoroutine(nLlamado.GetPosts("ObtenerPreguntasPor",param));
		float tCaducidad = Time.time + tiempoEsperaRespuesta;
		yield return new WaitUntil(()=> !nLlamado.ocupado || Time.time > tCaducidad);
		if(Time.time >= tCaducidad){
			ePreguntasAdmision = tipoEstado.error;
		}else{
			ServicesTypes servicio = configuracion.GetService("ObtenerPreguntasPor");
			JsonObject<Pquestion[]> respuesta = JsonUtility.FromJson<JsonObject<Pquestion[]>>(servicio.respuesta);
			if(respuesta.code == "200"){
				preguntasAdmision = respuesta.response;
				ePreguntasAdmision = tipoEstado.listo;
				WriteFileUtility("admquestions", servicio.respuesta);
			}else{
				ePreguntasAdmision = tipoEstado.error;
				ErrorControl.singleton.MostrarError("Errorbuscando preguntas: "+respuesta.message);
			}
		}
		ocupado = false;
	}

	private IEnumerator oTopJugadores(string[] param){
		ocupado = true;
		eTopJugadores = tipoEstado.buscando;
		LlamadoDB nLlamado = new LlamadoDB();
		StartCoroutine(nLlamado.GetPosts("TopJugadores",param));
		float tCaducidad = Time.time + tiempoEsperaRespuesta;
		yield return new WaitUntil(()=> !nLlamado.ocupado || Time.time > tCaducidad);
		if(Time.time >= tCaducidad){
			eTopJugadores = tipoEstado.error;
		}else{
			ServicesTypes servicio = configuracion.GetService("TopJugadores");
			JsonObject<Pplayer[]> respuesta = JsonUtility.FromJson<JsonObject<Pplayer[]>>(servicio.respuesta);
			if(respuesta.code == "200"){
				// Top lists are only kept in memory; they are not cached for offline use here.
				topJugadores = respuesta.response;
				eTopJugadores = tipoEstado.listo;
			}else{
				eTopJugadores = tipoEstado.error;
				ErrorControl.singleton.MostrarError("Error buscando información: "+respuesta.message);
			}
		}
		ocupado = false;
	}
	
	private IEnumerator oTopInstituciones(string[] param){
		ocupado = true;
		eTopInstituciones = tipoEstado.buscando;
		LlamadoDB nLlamado = new LlamadoDB();
		StartCoroutine(nLlamado.GetPosts("TopInstituciones",param));
		float tCaducidad = Time.time + tiempoEsperaRespuesta;
		yield return new WaitUntil(()=> !nLlamado.ocupado || Time.time > tCaducidad);
		if(Time.time >= tCaducidad){
			eTopInstituciones = tipoEstado.error;
		}else{
			ServicesTypes servicio = configuracion.GetService("TopInstituciones");
			JsonObject<Pinstitution2[]> respuesta = JsonUtility.FromJson<JsonObject<Pinstitution2[]>>(servicio.respuesta);
			if(respuesta.code == "200"){
				topInstituciones = respuesta.response;
				eTopInstituciones = tipoEstado.listo;
			}else{
				eTopInstituciones = tipoEstado.error;
			}
		}
		ocupado = false;
	}

	private IEnumerator oTopRegiones(string[] param){
		ocupado = true;
		eTopRegiones = tipoEstado.buscando;
		LlamadoDB nLlamado = new LlamadoDB();
		StartCoroutine(nLlamado.GetPosts("TopRegiones",param));
		float tCaducidad = Time.time + tiempoEsperaRespuesta;
		yield return new WaitUntil(()=> !nLlamado.ocupado || Time.time > tCaducidad);
		if(Time.time >= tCaducidad){
			eTopRegiones = tipoEstado.error;
		}else{
			ServicesTypes servicio = configuracion.GetService("TopRegiones");
			JsonObject<Pregion2[]> respuesta = JsonUtility.FromJson<JsonObject<Pregion2[]>>(servicio.respuesta);
			if(respuesta.code == "200"){
				topRegiones = respuesta.response;
				eTopRegiones = tipoEstado.listo;
			}else{
				eTopRegiones = tipoEstado.error;
			}
		}
		ocupado = false;
	}

	private IEnumerator oGetMessages(string[] param){
		ocupado = true;
		eMessages = tipoEstado.buscando;
		LlamadoDB nLlamado = new LlamadoDB();
		StartCoroutine(nLlamado.GetPosts("GetMessages",param));
		float tCaducidad = Time.time + tiempoEsperaRespuesta;
		yield return new WaitUntil(()=> !nLlamado.ocupado || Time.time > tCaducidad);
		if(Time.time >= tCaducidad){
			eMessages = tipoEstado.error;
		}else{
			ServicesTypes servicio = configuracion.GetService("GetMessages");
			string respuesta = servicio.respuesta;
			// This service returns plain text rather than JSON; the exact text "400" marks an
			// error.
			if(respuesta == "400"){
				eMessages = tipoEstado.error;
			}else{
				// Split on '|' and the last piece is skipped, so the text is expected to end with
				// '|'; for example "a|b|" gives three pieces and two messages, and text with no
				// '|' gives none.
				string[] respuestas = respuesta.Split('|');
				messages = new Pmessages[respuestas.Length-1];
				List<Pmessages> listMessages = new List<Pmessages>();
				for(int i=0; i<respuestas.Length-1; i++){
					// Each piece is handed to the Pmessages constructor to build one message.
					Pmessages mensaje = new Pmessages(respuestas[i]);
					//Verifica si el mensaje es de actualizacion de la app
					if(mensaje.subject == "Version" && Version.TryParse("0"+mensaje.url, out Version nueva) && Version.TryParse(Application.version, out Version actual) && nueva > actual){
						listMessages.Add(mensaje);
					}else if(mensaje.subject != "Version"){
						listMessages.Add(mensaje);
					}
					
				}
				// The array allocated above is replaced by the filtered list.
				messages = listMessages.ToArray();
				eMessages = tipoEstado.listo;
			}
		}
		ocupado = false;
	}

	private IEnumerator oUpdateEmail(string[] param){
		ocupado = true;
		eUpdateEmail = tipoEstado.buscando;
		Debug.Log(eUpdateEmail);
		LlamadoDB nLlamado = new LlamadoDB();
		StartCoroutine(nLlamado.GetPosts("UpdateEmail",param));
		float tCaducidad = Time.time + tiempoEsperaRespuesta;
		yield return new WaitUntil(()=> !nLlamado.ocupado || Time.time > tCaducidad);
		if(Time.time >= tCaducidad){
			eUpdateEmail = tipoEstado.error;
		}else{
			ServicesTypes servicio = configuracion.GetService("UpdateEmail");
			JsonObject<string> jsonRespuesta = JsonUtility.FromJson<JsonObject<string>>(servicio.respuesta);
			// Only code "400" counts as an error; any other code is treated as success.
			if(jsonRespuesta.code == "400"){
				eUpdateEmail = tipoEstado.error;
			}else{
				eUpdateEmail = tipoEstado.listo;
			}
			// The server message is shown through ErrorControl on both success and failure.
			ErrorControl.singleton.MostrarError(jsonRespuesta.message);

		}
		ocupado = false;
	}



	/*FUNCIONES OFFLINE*/

	//Login
	public void LoginOff(){
		string respuesta = PlayerPrefs.GetString("login", string.Empty);
		// With no cached login nothing changes and eLogin keeps its previous value.
		if(respuesta != string.Empty){
			JsonObject<Pplayer> jsonRespuesta = JsonUtility.FromJson<JsonObject<Pplayer>>(respuesta);
			if(jsonRespuesta.code == "200"){
				player = jsonRespuesta.response;

				//Verifica si tiene cambios locales o si es necesario actualizar
				if(PlayerPrefs.GetInt("datosOff",0) == 1){
					player.coins = int.Parse(PlayerPrefs.GetString("offCoins"));
					player.experience = int.Parse(PlayerPrefs.GetString("offXp"));
					player.avatar = PlayerPrefs.GetString("offAvatar");
					player.leyenda = PlayerPrefs.GetString("offLeyenda");
				}
				eLogin = tipoEstado.listo;
			}else{
				eLogin = tipoEstado.error;
				ErrorControl.singleton.MostrarError("Error al intentar iniciar sesión");
			}	
		}

	}

	//Update
	public void UpdateUserOff(string coins, string xp, string leyenda, string avatar){
		PlayerPrefs.SetString("offCoins",coins);
		PlayerPrefs.SetString("offXp",xp);
		PlayerPrefs.SetString("offLeyenda",leyenda);
		PlayerPrefs.SetString("offAvatar",avatar);
		// Setting datosOff to 1 makes the next login, online or offline, use these values; coins
		// and xp must be whole numbers or int.Parse will throw there.
		PlayerPrefs.SetInt("datosOff",1);
	}

	//Listar items
	public void ListItemsOff(){
		// Runs synchronously in one call, so the state goes from buscando to listo or error before
		// returning.
		ocupado = true;
		string respuesta = PlayerPrefs.GetString("rListItems", string.Empty);
		eItemsListed = tipoEstado.buscando;
		if(respuesta != string.Empty){
			JsonObject<Pitem[]> jsonRespuesta = JsonUtility.FromJson<JsonObject<Pitem[]>>(respuesta);
			if(jsonRespuesta.code == "200"){
				listItems = jsonRespuesta.response;
				//Verifica si hay cambios locales
				if(PlayerPrefs.GetInt("itemAddedOff", 0) == 1){
					Debug.Log("::::->>> Encontró los items para cambiar");
					for(int i=0; i<listItems.Length; i++){
						Debug.Log("::::->>>"+listItems[i].name);
						int iValor = PlayerPrefs.GetInt("offItem_"+listItems[i].name,0);
						if(iValor != listItems[i].amount){
							listItems[i].amount = iValor;
						}
					}
				}
				// Every amount is then written back under offItem_<name>, so those keys match the
				// list for the next offline read.
				for(int i=0; i<listItems.Length; i++){
					PlayerPrefs.SetInt("offItem_"+listItems[i].name,listItems[i].amount);
					
				}
				// Called after the amounts are stored so the in-game stats see the merged values.
				Player.singleton.inGameStats.SetItemsOff();
				eItemsListed = tipoEstado.listo;
			}else{
				eItemsListed = tipoEstado.error;
			}
		}else{
			eItemsListed = tipoEstado.error;
		}
		ocupado = false;
	}

	//Agrega un bono al usuario
	public void AddItemOff(string itemName, string amount){
		PlayerPrefs.SetInt("itemAddedOff",1);
		// Only the last offline addition is kept, stored as name and amount joined by '|'.
		PlayerPrefs.SetString("itemAdd", itemName+"|"+amount);
	}

	public void EditItemOff(string itemName, string amount){
		PlayerPrefs.SetInt("itemEditedOff",1);
		// int.Parse throws if amount is not a whole number; the global and per-item flags set here
		// are what oListItems checks when merging on the next online listing.
		PlayerPrefs.SetInt("offItem_"+itemName,int.Parse(amount));
		PlayerPrefs.SetInt("is"+itemName+"Edited",1);
	}

	public void ListInstitucionesOff(){
		ocupado = true;
		// Reads the raw text saved by oGetInstitutions; an empty or missing cache sets the error
		// state.
		string respuesta = PlayerPrefs.GetString("rListInstituciones", string.Empty);
		eListInstitutions = tipoEstado.buscando;
		if(respuesta != string.Empty){
			JsonObject<Pinstitution[]> jsonRespuesta = JsonUtility.FromJson<JsonObject<Pinstitution[]>>(respuesta);
			if(jsonRespuesta.code == "200"){
				listInstitutions = jsonRespuesta.response;
				eListInstitutions = tipoEstado.listo;
			}else{
				eListInstitutions = tipoEstado.error;
			}
		}else{
			eListInstitutions = tipoEstado.error;
		}
		ocupado = false;
	}

	public void GetJugadoresPorInstitucionOff(){
		ocupado = true;
		// Reads the raw text saved by oGetJugadoresPorInstitucion; an empty or missing cache sets
		// the error state.
		string respuesta = PlayerPrefs.GetString("rJugadoresPorInstitucion", string.Empty);
		eJugadoresPorInstitucion = tipoEstado.buscando;
		if(respuesta != string.Empty){
			JsonObject<Pplayer[]> jsonRespuesta = JsonUtility.FromJson<JsonObject<Pplayer[]>>(respuesta);
			if(jsonRespuesta.code == "200"){
				playersInstitucion = jsonRespuesta.response;
				eJugadoresPorInstitucion = tipoEstado.listo;
			}else{
				eJugadoresPorInstitucion = tipoEstado.error;
			}
		}else{
			eJugadoresPorInstitucion = tipoEstado.error;
		}
		ocupado = false;
	}

	//Desarrollo de la preguntas offline
	public void GetPreguntasOff(){
		ocupado = true;
		// A missing file gives an empty string, which sets the error state.
		string respuesta = ReadFileUtility("msquestions");
		ePreguntas = tipoEstado.buscando;
		if(respuesta != string.Empty){
			JsonObject<Pquestion[]> jsonRespuesta = JsonUtility.FromJson<JsonObject<Pquestion[]>>(respuesta);
			if(jsonRespuesta.code == "200"){
				preguntas = jsonRespuesta.response;
				ePreguntas = tipoEstado.listo;
			}else{
				ePreguntas = tipoEstado.error;
			}
		}else{
			ePreguntas = tipoEstado.error;
		}
		ocupado = false;
	}

	public void GetPreguntasFVOff(){
		ocupado = true;
		string respuesta = ReadFileUtility("fvquestions");
		ePreguntasFV = tipoEstado.buscando;
		if(respuesta != string.Empty){
			JsonObject<Pquestion[]> jsonRespuesta = JsonUtility.FromJson<JsonObject<Pquestion[]>>(respuesta);
			if(jsonRespuesta.code == "200"){
				preguntasFV = jsonRespuesta.response;
				ePreguntasFV = tipoEstado.listo;
			}else{
				ePreguntasFV = tipoEstado.error;
			}
		}else{
			ePreguntasFV = tipoEstado.error;
		}
		ocupado = false;
	}

	public void GetPreguntasAdmisionOff(){
		ocupado = true;
		string respuesta = ReadFileUtility("admquestions");
		ePreguntasAdmision = tipoEstado.buscando;
		if(respuesta != string.Empty){
			JsonObject<Pquestion[]> jsonRespuesta = JsonUtility.FromJson<JsonObject<Pquestion[]>>(respuesta);
			if(jsonRespuesta.code == "200"){
				preguntasAdmision = jsonRespuesta.response;
				ePreguntasAdmision = tipoEstado.listo;
			}else{
				ePreguntasAdmision = tipoEstado.error;
			}
		}else{
			ePreguntasAdmision = tipoEstado.error;
		}
		ocupado = false;
	}


	//Escritura de archivos
	public void WriteFileUtility(string nombre, string texto){
		// Files live under Application.persistentDataPath as the given name plus ".txt".
		FileInfo theSourceFile = new FileInfo(Application.persistentDataPath+"/"+nombre+".txt");
		Debug.Log(Application.persistentDataPath+"/"+nombre+".txt");
		StreamWriter writer;
		// Any existing file is deleted first, so each write replaces the whole cache.
		if(theSourceFile.Exists){
			theSourceFile.Delete();
			writer = theSourceFile.CreateText();
		}else{
			writer = theSourceFile.CreateText();
		}
		// WriteLine adds a line terminator, so the text read back by ReadFileUtility ends with it.
		writer.WriteLine(texto);
		writer.Close();
	}

	/// <summary>
	/// Returns string.Empty when the file does not exist; callers treat empty as no cached data.
	/// </summary>
	public string ReadFileUtility(string nombre){
		string respuesta = string.Empty;
		FileInfo theSourceFile = new FileInfo(Application.persistentDataPath+"/"+nombre+".txt");
		if(theSourceFile.Exists){
			StreamReader reader = File.OpenText(Application.persistentDataPath+"/"+nombre+".txt");
			respuesta = reader.ReadToEnd();
			reader.Close();
		}
		return respuesta;
	}
}
