using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

/// <summary>
/// Clase responsable de la logica del canvas presente una vez el usuario esta dentro del juego (logeado).
/// </summary>
public class PlayerCanvasController : MonoBehaviour
{
    #region -   Variables   -

    /// <summary>
    /// Animator del objeto.
    /// </summary>
    public Animator generalStats;

    /// <summary>
    /// Componente Text con la cantidad de experiencia.
    /// </summary>
    public TextMeshProUGUI expGUI;
    /// <summary>
    /// Componente Text con la cantidad de monedas.
    /// </summary>
    public TextMeshProUGUI coinsGUI;

    /// <summary>
    /// Componente Button para ir al menú principal.
    /// </summary>
    public Button mainMenuBtn;
    /// <summary>
    /// Componente Button para cerrar sesión.
    /// </summary>
    public Button LogOffBtn;

    #endregion

    // Start is called before the first frame update
    void Start()
    {
        CheckSceneName();
    }

    /// <summary>
    /// Comprobación de la escena en la que se encuentra el usuario para saber si 
    /// que debe habilitar o deshabilitar los botones del GUI.
    /// </summary>
    public void CheckSceneName(){
        // Scenes are matched by name. Renaming "LoginScene" or "0Escena" changes which scenes get
        // the buttons.
        if (SceneManager.GetActiveScene().name.Equals("LoginScene") || SceneManager.GetActiveScene().name.Equals("0Escena"))
        {
            TriggerMenuButtons(false);
        }
        else
        {
            TriggerMenuButtons(true);
        }
    }

    /// <summary>
    /// Metodo donde se habilitan o deshabilitan los botones del GUI 
    /// dependiendo de el estado del t ingresado.
    /// </summary>
    /// <param name="t">Triger true para habilitar y false para deshabilitar.</param>
    private void TriggerMenuButtons(bool t)
    {
        mainMenuBtn.interactable = t;
        LogOffBtn.interactable = t;
    }




    /// <summary>
    /// Metodo para mostrar la experiencia y la cantidad de monedas del jugador
    /// </summary>
    /// <param name="show">Si es true se muestra el panel, si es false se oculta</param>
    public void ShowGeneralStats(bool show)
    {
        // The two bools are always set opposite, so only one of the two transitions can fire.
        if (show)
        {
            generalStats.SetBool("TopShow", true);
            generalStats.SetBool("TopHide", false);
        }
        else
        {
            generalStats.SetBool("TopShow", false);
            generalStats.SetBool("TopHide", true);
        }
    }

    /// <summary>
    /// Values are shown as plain integers with no grouping or formatting.
    /// </summary>
    public void UpdateStats(int playerExp, int playerCoins)
    {
        expGUI.text = playerExp.ToString();
        coinsGUI.text = playerCoins.ToString();
    }

    public void UpdateEmail(InputField email){
        // The local part allows word characters, hyphens and dots. The domain is either a
        // bracketed dotted-number prefix or dotted labels, ending in 2–4 letters or 1–3 digits. A
        // five-letter final label fails.
        Regex rgx = new Regex(@"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
        // Only matching text reaches the server. Anything else shows an error instead.
        if(rgx.IsMatch(email.text)){
            TriviaControl.singleton.UpdateEmail(email.text);
        }else{
            ErrorControl.singleton.MostrarError("Debes ingresar un correo electrónico válido.");
        }
        
    }
}
