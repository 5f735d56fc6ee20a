/*
 * Acts as a persistent front for ControlDB: each request method checks IdentificarConexion, asks
 * ControlDB for the online or the offline variant, and starts a coroutine that waits until
 * ControlDB's matching state field reaches listo or error. The waiter then copies ControlDB's
 * result into the public fields here and sets the matching b flag, which other code polls instead
 * of getting a callback. Offline writes set hayCambiosLocales, and UpdateLocalData later sends
 * those values to the server. A successful Login chains the loading of items, institution players
 * and the three question sets, which the filter methods then read.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Progress of a ControlDB request, numbered from one; every waiter below ends only on listo or
/// error, so enEspera and buscando keep it waiting.
/// </summary>
public enum tipoEstado { enEspera=1, buscando, error, listo };
public class TriviaControl : MonoBehaviour
{
	[HideInInspector]
	public ConfigurationFile configuracion;

	/// <summary>
	/// Item names that RegistrarItemsIniciales registers; the index decides the starting amount, so
	/// order matters.
	/// </summary>
	[Header ("Configuraciones")]
	public string[] itemsNuevos;

	/// <summary>
	/// Filled by the waiters from ControlDB when a request ends in listo; on error most keep their
	/// previous value.
	/// </summary>
	[Header ("Pojos")]
	public Puser iUser;
	public Pplayer iPlayer;
	public Pitem iItem;
	/// <summary>
	/// UpdateLocalData pairs this array by index with Player.singleton.inGameStats.amountOfItems,
	/// so both must share order.
	/// </summary>
	public Pitem[] iListItem;
	public Pinstitution[] iInstitutions;
	public Pinstitution2[] iInstitutions2;
	public Pquestion[] iPreguntas;
	public Pquestion[] iPreguntasFV;
	public Pquestion[] iPreguntasAdmision;
	public Pplayer[] iJugadores;
	public Pplayer[] iTopJugadores;
	public Pinstitution2[] iTopInstituciones;
	public Pregion2[] iTopRegiones;
	public Pplayer[] iJugadoresPorInstitucion;
	public Pregion2[] iRegion2;
	public Pmessages[] iMessages;
	public string iRecoverData;


	/// <summary>
	/// Each flag is set true on listo and false on error by its waiter. Some request methods clear
	/// their flag first; others leave the last result visible until the new request ends.
	/// </summary>
	[Header ("Respuestas")]
	public bool bLoged = false;
	public bool bRegistred = false;
	public bool bUpdated = false;
	public bool bItemAdded = false;
	public bool bItemEdited = false;
	public bool bListInstitutions = false;
	public bool bListPreguntas = false;
	public bool bListPreguntasFV = false;
	public bool bTopJugadores = false;
	public bool bTopRegiones = false;
	public bool bTopInstituciones = false;
	public bool bListItems = false;
	public bool iListRegion2 = false;
	public bool bMessages = false;
	public bool bListPreguntasAdmision = false;
	public bool bListJugadoresInstitucion = false;
	public bool bUpdateEmail = false;
	public bool bRecover = false;
	public bool escenaLista = true;
	/// <summary>
	/// Set by every offline write in this class and cleared only by UpdateLocalData.
	/// </summary>
	public bool hayCambiosLocales = false;

	/// <summary>
	/// Set by the first instance to run Awake; later instances destroy themselves.
	/// </summary>
	public static TriviaControl singleton = null;

	[Header ("Variables provisionales")]
	public string textoTemporal;
	/// <summary>
	/// Set true on first entry to RegistrarItemsIniciales and never reset here, so registration
	/// runs at most once per instance.
	/// </summary>
	private bool estoyEnRegistrarItemsIniciales = false;
	/// <summary>
	/// One-second passes made by waitForItems, which stops polling at 150.
	/// </summary>
	private int countW = 0;
	//##################### FUNCIONES COMUNES ##############/

	public void Awake()
	{
		// IdentificarConexion.singleton must already be set, since its config is read here.
		// DestroyImmediate removes a duplicate in the same frame, so only one controller remains
		// across scene loads.
		if (singleton == null)
		{
			singleton = this;
			DontDestroyOnLoad (this.gameObject);
			configuracion = IdentificarConexion.singleton.config;
		}
		else
		{
			DestroyImmediate (this.gameObject);
		}
	}

	/// <summary>
	/// Offline, nothing is sent and no waiter starts; only the error message is shown.
	/// </summary>
	public void RecoverData(string uss)
	{
		if (IdentificarConexion.singleton.conexion) {
			ControlDB.singleton.Recover (uss);
			StartCoroutine (EsperarRecover());
		}else{
			ErrorControl.singleton.MostrarError ("Revisa tu conexión e inténtalo de nuevo");
		}
	}

	IEnumerator EsperarRecover()
	{
		yield return new WaitUntil(() => ControlDB.singleton.eRecover == tipoEstado.listo || ControlDB.singleton.eRecover == tipoEstado.error);

		// Both outcomes copy ControlDB.recoveryResponse and show it through ErrorControl; only
		// bRecover tells success from failure.
		if (ControlDB.singleton.eRecover == tipoEstado.listo) {
			bRecover = true;
			iRecoverData = ControlDB.singleton.recoveryResponse;
			ErrorControl.singleton.MostrarError (ControlDB.singleton.recoveryResponse);
		} else {
			bRecover = false;
			iRecoverData = ControlDB.singleton.recoveryResponse;
			ErrorControl.singleton.MostrarError (ControlDB.singleton.recoveryResponse);
		}
	}

	/// <summary>
	/// Sends offline changes in three steps: the user values saved under the off PlayerPrefs keys,
	/// one EditItem per local amount, then a refresh of players per institution. Each call only
	/// starts a request, so the flag below is cleared before any of them finishes.
	/// </summary>
	public void UpdateLocalData()
	{
		Debug.Log ("Matching local user changes to server");

		UpdateUser (PlayerPrefs.GetString ("offCoins"), PlayerPrefs.GetString ("offXp"),
			PlayerPrefs.GetString ("offLeyenda"), PlayerPrefs.GetString ("offAvatar"));

		// Amount i goes to iListItem[i].id, so iListItem needs at least as many entries as
		// amountOfItems; EditItem drops negative amounts.
		for (int i = 0; i < Player.singleton.inGameStats.amountOfItems.Count; i++)
		{
			Debug.Log ("Update local is calling edit item");
			EditItem (Player.singleton.inGameStats.amountOfItems [i], "" + singleton.iListItem [i].id);
		}

		GetJugadoresPorInstitucion ();

		hayCambiosLocales = false;
	}



	/// <summary>
	/// Keeps, in original order, the multiple-choice questions whose topic name equals _topic
	/// exactly; no match gives an empty array. iPreguntas must already be loaded by GetPreguntas.
	/// </summary>
	public Pquestion[] FiltrarPreguntasTopic(string _topic)
	{
		List<Pquestion> lPreguntasFiltradas = new List<Pquestion> ();
		Debug.Log ("Filtrando preguntas multiple: " + _topic);
		Debug.Log ("iPreguntas length: " + iPreguntas.Length);
		for (int i = 0; i < iPreguntas.Length; i++)
		{
			if (iPreguntas [i].topic.name == _topic)
			{
				Debug.Log ("Añadiendo " + iPreguntas [i].statement);
				lPreguntasFiltradas.Add (iPreguntas [i]);

			}
		}
		Debug.Log ("Cantidad " + lPreguntasFiltradas.Count);
		return lPreguntasFiltradas.ToArray ();
	}

	/// <summary>
	/// The multiple type reads iPreguntas, admision reads iPreguntasAdmision and F/V reads
	/// iPreguntasFV; any other type returns an empty array. Source order is kept.
	/// </summary>
	public Pquestion[] FiltrarPreguntasDifficulty(string _type, int _dif)
	{
		List<Pquestion> lPreguntasFiltradas = new List<Pquestion> ();
		if (_type.Equals ("multiple"))
		{
			for (int i = 0; i < iPreguntas.Length; i++)
			{
				if (iPreguntas [i].difficulty == _dif)
				{
					lPreguntasFiltradas.Add (iPreguntas [i]);

				}
			}
		}else if(_type.Equals ("admision"))
		{
			for (int i = 0; i < iPreguntasAdmision.Length; i++)
			{
				if (iPreguntasAdmision [i].difficulty == _dif)
				{
					lPreguntasFiltradas.Add (iPreguntasAdmision [i]);

				}
			}
		}else if(_type.Equals ("F/V"))
		{
			for (int i = 0; i < iPreguntasFV.Length; i++)
			{
				if (iPreguntasFV [i].difficulty == _dif)
				{
					lPreguntasFiltradas.Add (iPreguntasFV [i]);

				}
			}
		}
		return lPreguntasFiltradas.ToArray ();
	}

	//Por ahora es solo para preguntas adminision para evitar que 2 o más preguntas iguales (con diferente estructura)
	public Pquestion[] FiltrarPreguntasDifficulty(string _type, int _dif, int _cantidadP, int _cantidadT)
	{
		// Only admision fills the pool; any other _type gives an empty result.
		List<Pquestion> lpPreguntasFiltradas = new List<Pquestion> ();
		if (_type.Equals ("admision"))
		{
			for (int i = 0; i < iPreguntasAdmision.Length; i++)
			{
				if (iPreguntasAdmision [i].difficulty == _dif)
				{
					lpPreguntasFiltradas.Add (iPreguntasAdmision [i]);

				}
			}
		}


		// Builds the result from groups of questions sharing text.id: a random group is drawn, up
		// to _cantidadP of its members are kept, and the whole group then leaves the pool. As a
		// result, no text appears in more than _cantidadP questions.
		List<Pquestion> lpFinal = new List<Pquestion> ();
		Pquestion actual;
		// The check runs before a whole group is added, so the result can exceed _cantidadP *
		// _cantidadT by up to _cantidadP - 1. Example with _cantidadP 2 and _cantidadT 3: five
		// kept plus a drawn group of three adds two, seven in all.
		while (lpPreguntasFiltradas.Count > 0 && lpFinal.Count < (_cantidadP * _cantidadT))
		{
			actual = lpPreguntasFiltradas [UnityEngine.Random.Range (0, lpPreguntasFiltradas.Count)];

			List<Pquestion> lpProvisional = new List<Pquestion> ();
			lpProvisional = lpPreguntasFiltradas.FindAll (x => x.text.id == actual.text.id);

			if (lpProvisional.Count <= _cantidadP)
			{
				for (int i = 0; i < lpProvisional.Count; i++)
				{
					lpFinal.Add (lpProvisional [i]);
					lpPreguntasFiltradas.Remove (lpProvisional [i]);
				}
			} else
			{
				for (int i = 0; i < _cantidadP; i++)
				{
					Pquestion elegida = lpProvisional [UnityEngine.Random.Range (0, lpProvisional.Count)];
					lpFinal.Add (elegida);
					lpProvisional.Remove (elegida);
					lpPreguntasFiltradas.Remove (elegida);
				}
				lpPreguntasFiltradas.RemoveAll (x => x.text.id == actual.text.id);
			}

		}


		return lpFinal.ToArray ();
	}

	/// <summary>
	/// Online, the password goes through Encrypter.EncryptString with argument 2 and the user name
	/// is saved under usuario in PlayerPrefs; offline, ControlDB.LoginOff is used instead. Either
	/// way, EsperarLogin decides bLoged.
	/// </summary>
	public void Login(string uss, string pss, bool cifrada = false)
	{
		if (IdentificarConexion.singleton.conexion)
		{
			//Usuario con conexión; una contraseña ya cifrada se envía tal cual
			ControlDB.singleton.Login (uss, cifrada ? pss : Encrypter.EncryptString (pss, 2));
			PlayerPrefs.SetString ("usuario", uss);
		} else
		{
			//Usuario sin conexión
			ControlDB.singleton.LoginOff ();
		}


		StartCoroutine (EsperarLogin ());
	}

	IEnumerator EsperarLogin()
	{
		yield return new WaitUntil(() => ControlDB.singleton.eLogin == tipoEstado.listo || ControlDB.singleton.eLogin == tipoEstado.error);

		// Success starts five loads at once: items, players per institution, and the multiple,
		// admision and F/V questions. Each has its own waiter, so their flags turn true in any
		// order.
		if (ControlDB.singleton.eLogin == tipoEstado.listo)
		{
			iPlayer = ControlDB.singleton.player;
			iUser = ControlDB.singleton.player.user;
			bLoged = true;
			ListItems ();
			GetJugadoresPorInstitucion ();
			GetPreguntas ();
			GetPreguntasAdmision ();
			GetPreguntasFV ();
		} else
		{
			bLoged = false;
		}
	}

	//###### MENSAJES #####
	public void Messages()
	{
		// The waiter starts even offline and then ends on whatever state eMessages already holds.
		if (IdentificarConexion.singleton.conexion) {
			ControlDB.singleton.GetMessages ();
		}
		StartCoroutine (EsperarMessages());
	}

	IEnumerator EsperarMessages()
	{
		yield return new WaitUntil(() => ControlDB.singleton.eMessages == tipoEstado.listo || ControlDB.singleton.eMessages == tipoEstado.error);

		if (ControlDB.singleton.eMessages == tipoEstado.listo) {
			iMessages = ControlDB.singleton.messages;
			bMessages = true;
			// Only a non-empty list goes to ControlMensajes, which then shows message 0.
			if (iMessages.Length > 0) {
				ControlMensajes.singleton.InicializarMensajes (iMessages);
				ControlMensajes.singleton.MostrarMensaje (0);
			}
		} else {
			bMessages = false;
		}
	}

	public void UpdateEmail(string email)
	{
		if (IdentificarConexion.singleton.conexion) {
			ControlDB.singleton.UpdateEmail (email);
		}
		StartCoroutine (EsperarEmail());
	}

	IEnumerator EsperarEmail()
	{
		yield return new WaitUntil(() => ControlDB.singleton.eUpdateEmail == tipoEstado.listo || ControlDB.singleton.eUpdateEmail == tipoEstado.error);

		if (ControlDB.singleton.eUpdateEmail == tipoEstado.listo) {
			bUpdateEmail = true;
		} else {
			bUpdateEmail = false;
		}
	}


	//##### ITEMS INICIALES ####

	public void RegistrarItemsIniciales()
	{
		if (estoyEnRegistrarItemsIniciales) {
			return;
		} else {
			estoyEnRegistrarItemsIniciales = true;
		}

		// The second argument of AddItem is the amount. Items 0 to 3 get 2 and items from index 4
		// on get 0, because the value is never reset to 2.
		int cantidad = 2;
		for (int i = 0; i < itemsNuevos.Length; i++)
		{
			if (i > 3 && i < 6) {
				cantidad = 0;
			}
			AddItem (itemsNuevos [i], "" + cantidad);
		}

		// Cleared so pollers wait for the new listing rather than read the earlier result.
		bListItems = false;
		ListItems ();

		StartCoroutine (waitForItems ());
	}

	/// <summary>
	/// Each pass replaces iListItem with ControlDB.listItems when that holds more entries and
	/// refreshes Player's items. It then starts itself again a second later, until countW reaches
	/// 150.
	/// </summary>
	IEnumerator waitForItems()
	{
		if (ControlDB.singleton.listItems.Length > iListItem.Length) {
			iListItem = ControlDB.singleton.listItems;
			Player.singleton.inGameStats.SetItems ();
		}

		yield return new WaitForSeconds (1f);
		countW++;
		if (countW < 150f) {
			StartCoroutine (waitForItems ());
		}

	}




	//###### USUARIO Y JUGADOR #####
	public void AddUser(string uss, string pss, string institucion, string avatar, string leyenda)
	{
		// Offline, only an error is shown, yet EsperarAddUser still starts and waits on eAdded.
		if (IdentificarConexion.singleton.conexion) {
			ControlDB.singleton.AddUser (uss, Encrypter.EncryptString (pss, 2), institucion);
		} else {
			ErrorControl.singleton.MostrarError ("No se puede Registrar un nuevo usuario sin conexión a internet");
		}
		StartCoroutine (EsperarAddUser(avatar,leyenda,pss,uss));
	}

	IEnumerator EsperarAddUser(string avatar, string leyenda, string pss, string uss)
	{
		yield return new WaitUntil(() => ControlDB.singleton.eAdded == tipoEstado.listo || ControlDB.singleton.eAdded == tipoEstado.error);

		if (ControlDB.singleton.eAdded == tipoEstado.listo)
		{
			iPlayer = ControlDB.singleton.player;
			iUser = ControlDB.singleton.player.user;
			// ControlDB.UpdateUserAvatar takes leyenda before avatar, the reverse of this class's
			// own UpdateUserAvatar.
			ControlDB.singleton.UpdateUserAvatar (leyenda, avatar);
			bRegistred = true;
		} else {
			ErrorControl.singleton.MostrarError ("No pudo añadirse el usuario");
			bRegistred = false;
		}
	}

	public void UpdateUser(string coins, string xp, string leyenda,string avatar)// por manual
	{
		// Cleared first so pollers do not read an earlier success as this update's result; the
		// same holds in UpdateUserAuto and UpdateUserAvatar.
		bUpdated = false;
		if (IdentificarConexion.singleton.conexion) {
			ControlDB.singleton.UpdateUser (coins, xp, leyenda, avatar);
		} else {
			ControlDB.singleton.UpdateUserOff (coins, xp, leyenda, avatar);
			hayCambiosLocales = true;
		}
		StartCoroutine (EsperarUpdateUser ());
	}

	//Actualiza con los datos de la clase Player
	public void UpdateUserAuto()
	{
		bUpdated = false;
		if (IdentificarConexion.singleton.conexion) {
			ControlDB.singleton.UpdateUserAuto ();
		} else {
			// Offline, the current iPlayer values are written locally; UpdateUserAvatar does the
			// same but with the new leyenda and avatar.
			ControlDB.singleton.UpdateUserOff (iPlayer.coins.ToString(), iPlayer.experience.ToString(), iPlayer.leyenda, iPlayer.avatar);
			hayCambiosLocales = true;
		}
		StartCoroutine (EsperarUpdateUser ());
	}
	//Se actualizar la leyenda y el avatar
	public void UpdateUserAvatar(string avatar, string leyenda)// por manual
	{
		bUpdated = false;
		if (IdentificarConexion.singleton.conexion) {
			ControlDB.singleton.UpdateUserAvatar (leyenda, avatar);
		} else {
			ControlDB.singleton.UpdateUserOff (iPlayer.coins.ToString(), iPlayer.experience.ToString(), leyenda, avatar);
			hayCambiosLocales = true;
		}
		StartCoroutine (EsperarUpdateUser ());
	}
	/// <summary>
	/// Waits on eUpdated and takes the player from ControlDB only when the update succeeded.
	/// </summary>
	IEnumerator EsperarUpdateUser()
	{
		yield return new WaitUntil(() => ControlDB.singleton.eUpdated == tipoEstado.listo || ControlDB.singleton.eUpdated == tipoEstado.error);

		if (ControlDB.singleton.eUpdated == tipoEstado.listo)
		{
			iPlayer = ControlDB.singleton.player;
			iUser = ControlDB.singleton.player.user;
			bUpdated = true;
		} else
		{
			bUpdated = false;
		}
	}

	//###### ITEMS #####

	public void AddItem(string itemName,string amount)
	{
		// Cleared so pollers wait for this request; the amount is passed as a string on both
		// paths.
		bItemAdded = false;
		if (IdentificarConexion.singleton.conexion) {
			ControlDB.singleton.AddItem (itemName, amount);
		} else {
			ControlDB.singleton.AddItemOff (itemName, amount);
			hayCambiosLocales = true;
		}
		StartCoroutine (EsperarAddItem());
	}

	IEnumerator EsperarAddItem()
	{
		yield return new WaitUntil(() => ControlDB.singleton.eItemAdded == tipoEstado.listo || ControlDB.singleton.eItemAdded == tipoEstado.error);

		if (ControlDB.singleton.eItemAdded == tipoEstado.listo) {
			bItemAdded = true;
		} else {
			bItemAdded = false;
		}
	}

	public void ListItems()
	{
		if (IdentificarConexion.singleton.conexion) {
			ControlDB.singleton.ListItems ();
		} else {
			ControlDB.singleton.ListItemsOff ();
		}
		// Without this reset, a listo state left by an earlier listing would end the wait below on
		// the first frame.
		ControlDB.singleton.eItemsListed = tipoEstado.enEspera;
		StartCoroutine (EsperarListItems());
	}

	IEnumerator EsperarListItems()
	{
		yield return new WaitUntil(() => ControlDB.singleton.eItemsListed == tipoEstado.listo || ControlDB.singleton.eItemsListed == tipoEstado.error);

		if (ControlDB.singleton.eItemsListed == tipoEstado.listo) {
			iListItem = ControlDB.singleton.listItems;
			// An empty list leaves bListItems unchanged and schedules ForzarRegistroItems.
			if (iListItem.Length == 0) {
				StartCoroutine (ForzarRegistroItems ());
			} else {
				bListItems = true;
				// Logs the item count and the length of ControlDB.nPila.instrucciones as an
				// exception entry; nothing is thrown.
				Debug.LogException(new Exception("hice el llamado a listar en player con: "+ControlDB.singleton.listItems.Length+" y hay "+ControlDB.singleton.nPila.instrucciones.Length +" elementos en la pila"));
				Player.singleton.inGameStats.SetItems ();
			}
		} else {
			iListItem = ControlDB.singleton.listItems;
			bListItems = false;
		}
	}

	/// <summary>
	/// After five seconds, registers the initial items only if the list is still empty and
	/// registration has not begun, so a listing that arrives meanwhile cancels it.
	/// </summary>
	IEnumerator ForzarRegistroItems()
	{
		print ("Llamado el Forzado de Items");
		yield return new WaitForSeconds (5);
		if (iListItem.Length == 0 && estoyEnRegistrarItemsIniciales == false) {
			print ("Iniciado el proceso de registro forzado");
			RegistrarItemsIniciales ();
		}
	}

	//###### INSTITUCIONES #####

	public void GetInstitutions()
	{
		// Cleared so pollers wait for this result; the offline variant reads ListInstitucionesOff.
		bListInstitutions = false;
		if (IdentificarConexion.singleton.conexion) {
			ControlDB.singleton.GetInstitutions ();
		} else {
			ControlDB.singleton.ListInstitucionesOff ();
		}
		StartCoroutine (EsperarInstitutions());
	}

	IEnumerator EsperarInstitutions()
	{
		yield return new WaitUntil(() => ControlDB.singleton.eListInstitutions == tipoEstado.listo || ControlDB.singleton.eListInstitutions == tipoEstado.error);

		if (ControlDB.singleton.eListInstitutions == tipoEstado.listo) {
			iInstitutions = ControlDB.singleton.listInstitutions;
			bListInstitutions = true;
		} else {
			bListInstitutions = false;
		}
	}

	public void GetJugadoresPorInstitucion()
	{
		bListJugadoresInstitucion = false;
		if (IdentificarConexion.singleton.conexion) {
			ControlDB.singleton.GetJugadoresPorInstitucion ();
		} else {
			ControlDB.singleton.GetJugadoresPorInstitucionOff ();
		}
		StartCoroutine (EsperarGetJugadoresPorInstitucion());
	}

	IEnumerator EsperarGetJugadoresPorInstitucion()
	{
		yield return new WaitUntil(() => ControlDB.singleton.eJugadoresPorInstitucion == tipoEstado.listo || ControlDB.singleton.eJugadoresPorInstitucion == tipoEstado.error);

		if (ControlDB.singleton.eJugadoresPorInstitucion == tipoEstado.listo) {
			iJugadoresPorInstitucion = ControlDB.singleton.playersInstitucion;
			bListJugadoresInstitucion = true;
		} else {
			bListJugadoresInstitucion = false;
		}
	}

	//###### ITEMS POR JUGADOR #####

	public void EditItem(int newAmount, string itemID)
	{
		Debug.Log ("editing" + newAmount);
		// Negative amounts return without a message or a flag change.
		if (newAmount < 0) {
			return;
		}
		// Checks connectivity live through InstaCheckConnection instead of the cached conexion
		// flag the other methods read.
		if (IdentificarConexion.singleton.InstaCheckConnection ()) {
			ControlDB.singleton.EditItem (newAmount, itemID);
			StartCoroutine (EsperarEditItem ());
		} else
		{			
			// Offline edits are stored by item name, so the id is looked up in iListItem;
			// int.Parse throws FormatException for a non-numeric itemID. An id missing from the
			// list writes nothing, yet hayCambiosLocales is still set.
			Pitem item=null;
			foreach (Pitem i in singleton.iListItem)
			{
				if (i.id == int.Parse(itemID)) {
					item = i;
					break;
				}
			}
			if (item != null) {
				
				Debug.Log ("Editando item offline " + item.name + " : " + newAmount);
				ControlDB.singleton.EditItemOff (item.name, "" + newAmount);
			}
			hayCambiosLocales = true;
		}

	}

	IEnumerator EsperarEditItem()
	{
		yield return new WaitUntil(() => ControlDB.singleton.eItemEdited == tipoEstado.listo || ControlDB.singleton.eItemEdited == tipoEstado.error);

		if (ControlDB.singleton.eItemEdited == tipoEstado.listo) {
			// Replaces the cached entry whose id matches ControlDB.item, keeping iListItem in step
			// with the edited item.
			for (int i = 0; i < iListItem.Length; i++)
			{
				if (iListItem [i].id == ControlDB.singleton.item.id) {
					iListItem [i] = ControlDB.singleton.item;
				}
			}
			bItemEdited = true;
		} else {
			bItemEdited = false;
		}
	}

	//######## PREGUNTAS ########
	public void GetPreguntas()
	{
		// Either path ends in EsperarGetPreguntas, which fills iPreguntas for the filter methods;
		// the F/V and admision loads below follow the same pattern.
		if (IdentificarConexion.singleton.conexion) {
			ControlDB.singleton.GetPreguntas ();
		} else {
			ControlDB.singleton.GetPreguntasOff ();
		}
		StartCoroutine (EsperarGetPreguntas());
	}

	IEnumerator EsperarGetPreguntas()
	{
		yield return new WaitUntil(() => ControlDB.singleton.ePreguntas == tipoEstado.listo || ControlDB.singleton.ePreguntas == tipoEstado.error);

		if (ControlDB.singleton.ePreguntas == tipoEstado.listo)
		{
			iPreguntas = ControlDB.singleton.preguntas;
			bListPreguntas = true;
		} else {
			bListPreguntas = false;
		}
	}

	public void GetPreguntasFV()
	{
		if (IdentificarConexion.singleton.conexion) {
			ControlDB.singleton.GetPreguntasFV ();
		} else {
			ControlDB.singleton.GetPreguntasFVOff ();
		}
		StartCoroutine (EsperarGetPreguntasFV());
	}

	IEnumerator EsperarGetPreguntasFV()
	{
		yield return new WaitUntil(() => ControlDB.singleton.ePreguntasFV == tipoEstado.listo || ControlDB.singleton.ePreguntasFV == tipoEstado.error);

		if (ControlDB.singleton.ePreguntasFV == tipoEstado.listo) {
			iPreguntasFV = ControlDB.singleton.preguntasFV;
			bListPreguntasFV = true;
		} else {
			bListPreguntasFV = false;
		}
	}

	public void GetPreguntasAdmision()
	{
		if (IdentificarConexion.singleton.conexion) {
			ControlDB.singleton.GetPreguntasAdmision ();
		} else {
			ControlDB.singleton.GetPreguntasAdmisionOff ();
		}
		StartCoroutine (EsperarGetPreguntasAdmision());
	}

	IEnumerator EsperarGetPreguntasAdmision()
	{
		yield return new WaitUntil(() => ControlDB.singleton.ePreguntasAdmision == tipoEstado.listo || ControlDB.singleton.ePreguntasAdmision == tipoEstado.error);

		if (ControlDB.singleton.ePreguntasAdmision == tipoEstado.listo) {
			iPreguntasAdmision = ControlDB.singleton.preguntasAdmision;
			bListPreguntasAdmision = true;
		} else {
			bListPreguntasAdmision = false;
		}
	}

	//######## TOP JUGADORES ########
	public void GetTopJugadores()
	{
		// Rankings have no offline variant: without a connection only an error is shown, yet the
		// waiter starts. The institution and region rankings below work the same way.
		if (IdentificarConexion.singleton.conexion) {
			ControlDB.singleton.GetTopJugadores();
		} else {
			ErrorControl.singleton.MostrarError ("No puede acceder a esta opción sin conexión a internet");
		}
		StartCoroutine(EsperarGetTopJugadores());
	}

	IEnumerator EsperarGetTopJugadores()
	{
		yield return new WaitUntil(() => ControlDB.singleton.eTopJugadores == tipoEstado.listo || ControlDB.singleton.eTopJugadores == tipoEstado.error);

		if (ControlDB.singleton.eTopJugadores == tipoEstado.listo) {
			iTopJugadores=ControlDB.singleton.topJugadores;
			bTopJugadores = true;
		} else {
			bTopJugadores = false;
		}
	}

	//######## TOP INSTITUCIONES ########
	public void GetTopInstituciones()
	{
		if (IdentificarConexion.singleton.conexion) {
			ControlDB.singleton.GetTopInstituciones();
		} else {
			ErrorControl.singleton.MostrarError ("No puede acceder a esta opción sin conexión a internet");
		}
		StartCoroutine(EsperarGetTopInstituciones());
	}

	IEnumerator EsperarGetTopInstituciones()
	{
		yield return new WaitUntil(() => ControlDB.singleton.eTopInstituciones == tipoEstado.listo || ControlDB.singleton.eTopInstituciones == tipoEstado.error);

		if (ControlDB.singleton.eTopInstituciones == tipoEstado.listo) {
			iTopInstituciones=ControlDB.singleton.topInstituciones;
			bTopInstituciones = true;
		} else {
			bTopInstituciones = false;
		}
	}

	//######## TOP REGIONES ########
	public void GetTopRegiones()
	{
		if (IdentificarConexion.singleton.conexion) {
			ControlDB.singleton.GetTopRegiones();
		} else {
			ErrorControl.singleton.MostrarError ("No puede acceder a esta opción sin conexión a internet");
		}
		StartCoroutine(EsperarGetTopRegiones());
	}

	IEnumerator EsperarGetTopRegiones()
	{
		yield return new WaitUntil(() => ControlDB.singleton.eTopRegiones == tipoEstado.listo || ControlDB.singleton.eTopRegiones == tipoEstado.error);

		if (ControlDB.singleton.eTopRegiones == tipoEstado.listo) {
			iTopRegiones=ControlDB.singleton.topRegiones;
			bTopRegiones = true;
		} else {
			bTopRegiones = false;
		}
	}

}
