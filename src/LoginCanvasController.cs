using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Clase encargada del manejo de la UI del login
/// </summary>
public class LoginCanvasController : MonoBehaviour
{
    /// <summary>
    /// Input de el usuario
    /// </summary>
    public InputField userField;
    /// <summary>
    /// Input de la contraseña
    /// </summary>
    public InputField passField;
    /// <summary>
    /// Input de la institución
    /// </summary>
    public InputField institutionField;
    /// <summary>
    /// GameObject del panel de Carga
    /// </summary>
    public GameObject loadingPanel;
    /// <summary>
    /// GameObject del panel de Error
    /// </summary>
    public GameObject errorPanel;
    /// <summary>
    /// Boton que comprueba login si funciona
    /// </summary>
    public Button loginBtn;
    /// <summary>
    /// Boton que executa registro si funciona
    /// </summary>
    public Button regisBtn;
    /// <summary>
    /// Counts CheckForLogin polls for the current attempt. It goes back to 0 when polling gives up.
    /// </summary>
    private int iterator = 0;
    /// <summary>
    /// Componente Animator
    /// </summary>
    public Animator canvasAnimator;

    /// <summary>
    /// Espera 8 iteraciones antes de ocultar el panel de Error
    /// </summary>
    public int errorCount = 8;

    private List<string> insti;
    private List<string> instiIds;
    public Transform instiLayout;
    public GameObject singleInsti;
    public GameObject instiModal;
    public TMP_InputField instiFilter;

    private bool institucionesCargadas = false;

    // Start is called before the first frame update
    void Start()
    {
        // Auto-login needs stored credentials and a live connection. LogInAuto checks both again.
        if (!EmptyPPs() && IdentificarConexion.singleton.conexion)
        {
            userField.text = PlayerPrefs.GetString("usuario");
            LogInAuto();

        }
        institutionField.placeholder.GetComponent<Text>().text = "Cargando";
    }

    void Update()
    {
        // An error from either add or login hides the loading panel. Both states return to
        // enEspera so the same error is not handled again next frame.
        if (ControlDB.singleton.eAdded == tipoEstado.error || ControlDB.singleton.eLogin == tipoEstado.error)
        {
            loadingPanel.SetActive(false);
            ControlDB.singleton.eAdded = tipoEstado.enEspera;
            ControlDB.singleton.eLogin = tipoEstado.enEspera;
        }
    }

    /// <summary>
    /// Metodo que chekea los player prefs para determinar si partir con el menú de Login abierto o saltarselo
    /// </summary>
    /// <returns>Si es que hay algún player pref</returns>
    private bool EmptyPPs()
    {
        // A single space counts as empty, but other whitespace does not.
        return PlayerPrefs.GetString("usuario").Equals(string.Empty) ||
        PlayerPrefs.GetString("usuario").Equals(" ") ||
        PlayerPrefs.GetString("contra").Equals(string.Empty) ||
        PlayerPrefs.GetString("contra").Equals(" ");
    }

    /// <summary>
    /// Metodo que chekea los campos llenables en el menú de login/registro
    /// </summary>
    /// <returns>Si es que alguno de ellos está vacío, en cuyo caso retorna true</returns>
    private bool EmptyFields()
    {
        return
        userField.text.Equals(string.Empty) ||
        userField.text.Equals(" ") ||
        passField.text.Equals(string.Empty) ||
        passField.text.Equals(" ");
    }

    /// <summary>
    /// Método lanzado al llegar al menu de login que lanza automáticamente un login tomando los datos guardados en PlayerPrefs
    /// </summary>
    private void LogInAuto()
    {
        if (EmptyPPs())
        {
            return;
        }
        else if (!IdentificarConexion.singleton.conexion)
        {
            return;
        }
        loadingPanel.SetActive(true);
        // La contraseña guardada ya está cifrada, así que se envía tal cual
        TriviaControl.singleton.Login(userField.text, PlayerPrefs.GetString("contra"), true);

        StartCoroutine(CheckForLogin());

    }

    /// <summary>
    /// Método al conectarse el login del jugador a la base de datos y cargar sus datos personales en PlayerPrefs
    /// </summary>
    public void LogIn()
    {
        if (EmptyFields())
        {
            ErrorControl.singleton.MostrarError("Faltan campos que son obligatorios");
            return;
        }
        else if (!IdentificarConexion.singleton.conexion)
        {
            ErrorControl.singleton.MostrarError("No hay conexión con el servidor");
            return;
        }
        loadingPanel.SetActive(true);
        TriviaControl.singleton.Login(userField.text, passField.text);

        StartCoroutine(CheckForLogin());
    }

    /// <summary>
    /// One poll every 0.5 s. With errorCount 8 it gives up after about 4 s, or sooner if login
    /// reports an error.
    /// </summary>
    private IEnumerator CheckForLogin()
    {
        iterator += 1;
        yield return new WaitForSeconds(0.5f);
        if (TriviaControl.singleton.bLoged)
        {
            canvasAnimator.SetBool("LoggedIn", true);
            GetComponent<SceneCtrl>().WaitForStartScene();
            Player.singleton.UpdateLocalPlayer();
            PlayerPrefs.SetString("usuario", userField.text);
            // Se guarda la contraseña cifrada, como se envía; tras un login automático ya está guardada
            if (!EmptyFields())
            {
                PlayerPrefs.SetString("contra", Encrypter.EncryptString(passField.text, 2));
            }
        }
        else if (iterator < errorCount && ControlDB.singleton.eLogin != tipoEstado.error)
        {
            // Each retry starts a new coroutine rather than looping in this one.
            StartCoroutine(CheckForLogin());
        }
        else
        {
            // Reset so the next attempt gets the full errorCount polls.
            iterator = 0;
            if (ControlDB.singleton.eLogin != tipoEstado.listo)
            {
                Debug.Log("Antes aquí se ponía el error de login");
            }
            loadingPanel.SetActive(false);
        }
    }

    public void ClickRegister()
    {
        if (!IdentificarConexion.singleton.conexion)
        {
            ErrorControl.singleton.MostrarError("No hay conexión con el servidor");
            return;
        }
        TriviaControl.singleton.GetInstitutions();
        StartCoroutine(CheckForInstitutions());
    }

    private IEnumerator CheckForInstitutions() {
        // Waits with no timeout until the institution list flag is set.
        yield return new WaitUntil(() => TriviaControl.singleton.bListInstitutions);

        insti = new List<string>();
        instiIds = new List<string>();
        for(int i = 0; i < TriviaControl.singleton.iInstitutions.Length; i++){
            // Ids are kept as strings at the same index as their names. Register relies on that
            // pairing.
            instiIds.Add(string.Empty + TriviaControl.singleton.iInstitutions[i].id);
            insti.Add(TriviaControl.singleton.iInstitutions[i].name);
        }

        institutionField.placeholder.GetComponent<Text>().text = "Estudio en:";

        // OnClickInstInput opens the modal only after this point.
        institucionesCargadas = true;
        
        
    }

    /// <summary>
    /// Método para iniciar el proceso de registrar a un nuevo jugador en la base de datos y iniciar sesión con dicho usuario
    /// </summary>
    public void Register()
    {
        if (!IdentificarConexion.singleton.conexion)
        {
            ErrorControl.singleton.MostrarError("No hay conexión con el servidor");
            return;
        }
        string instiId = string.Empty;
        if (EmptyFields())
        {
            ErrorControl.singleton.MostrarError("Faltan campos que son obligatorios");
            return;
        }

        // Takes the id of the first name that equals the typed text exactly, case included.
        for(int i = 0; i < TriviaControl.singleton.iInstitutions.Length; i++){
            if (insti[i].Equals(institutionField.text))
            {
                
                
                instiId = instiIds[i];
                break;
            }
        }

        // No matching name leaves instiId empty, so registration stops here.
        if(instiId.Equals(string.Empty) || instiId.Equals(" ")){
            ErrorControl.singleton.MostrarError("Elige una institución");
            return;
        }

        // Sends the avatar index as text. If no avatar was ever chosen, GetInt returns 0.
        TriviaControl.singleton.AddUser(userField.text, passField.text, instiId, string.Empty + PlayerPrefs.GetInt("DefAvatar"), string.Empty);
        Debug.Log("Calling Register Service");

        StartCoroutine(WaitForRegister());

    }

    public void OnInstitutionInputChange(string filter)
    {
        // Case-insensitive substring match. The filter is escaped, so "." or "(" match literally.
        // An empty filter keeps every name.
        List<string> instit = insti.Where(ins => Regex.IsMatch(ins, "(?i)(^.*" + Regex.Escape(filter) + ".*$)")).ToList();
        DeleteInstitutionsList();
        SetInstitutions(instit);
    }




    /// <summary>
    /// Waits for registration, clears PlayerPrefs, logs in with the typed fields, then registers
    /// the starting items once logged in.
    /// </summary>
    private IEnumerator WaitForRegister()
    {        
        
        loadingPanel.SetActive(true);
        yield return new WaitUntil(() => TriviaControl.singleton.bRegistred);
        
        
        Debug.Log(TriviaControl.singleton.bRegistred);

        // Cleared first so the wait below sees this login and not an earlier one.
        TriviaControl.singleton.bLoged = false;

        // DeleteAll removes every key, including DefAvatar and VolumeSliderValue, not just the
        // credentials.
        PlayerPrefs.DeleteAll();
        LogIn();
        yield return new WaitUntil(() => TriviaControl.singleton.bLoged);
        TriviaControl.singleton.RegistrarItemsIniciales();
        


    }

    public void OnClickInstInput()
    {
        if (institucionesCargadas)
        {
            instiModal.SetActive(true);
            instiModal.GetComponent<Animator>().SetBool("Show", true);
            DeleteInstitutionsList();
            SetInstitutions(insti);
            instiFilter.text = string.Empty;
        }

    }

    /// <summary>
    /// Metodo que despliega las instituciones en un scroll view.
    /// Crea cada institucion y agrega el inputfield al cual se le asignarán los datos de las instituciones.
    /// </summary>
    /// <param name="insts">Lista de instituciones que se mostrarán.</param>
    public void SetInstitutions(List<string> insts)
    {
        foreach (string institucion in insts)
        {
            // Each entry copies its name into institutionField on click and also closes the modal.
            GameObject institutionGO = Instantiate(singleInsti, instiLayout);
            institutionGO.GetComponent<InstSelection>().Init(institucion, institutionField);
            institutionGO.GetComponent<Button>().onClick.AddListener(() =>
            {
                OnSingleInstiClick();
            });
        }
    }

    /// <summary>
    /// Metodo que elimina las instituciones
    /// </summary>
    public void DeleteInstitutionsList()
    {
        // The child count is read once. Destroy takes effect after the frame, so GetChild(i) stays
        // valid for the whole loop.
        int childs = instiLayout.childCount;
        for (int i = 0; i < childs; i++)
        {
            Destroy(instiLayout.GetChild(i).gameObject);
        }
    }

    public void OnSingleInstiClick()
    {
        instiModal.GetComponent<Animator>().SetBool("Show", false);
    }

    public void AccountRecuperation()
    {
        // Only a truly empty user field is rejected here. A single space is passed on, unlike in
        // EmptyFields.
        if (userField.text.Equals(string.Empty))
        {
            ErrorControl.singleton.MostrarError("Ingresa tu nombre de usuario en el campo de usuario y vuelve a intentarlo.");
        }
        else
        {
            ErrorControl.singleton.MostrarError("Recuperando datos, espera un momento.");
            TriviaControl.singleton.RecoverData(userField.text);
        }
    }

}
