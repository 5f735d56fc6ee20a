using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using TMPro;
using UnityEngine.SceneManagement;

/// <summary>
/// Clase encargada del manejo del panel de opciones
/// </summary>
public class OptionsPanel : MonoBehaviour
{
    public AudioMixer am;
    /// <summary>
    /// Componente Slider para cambiar el volumen del audio
    /// </summary>
    public Slider volumeSlider;
    /// <summary>
    /// Componente Animator
    /// </summary>
    public Animator anim;
    // Start is called before the first frame update
    void Start()
    {

        // Missing on first run, so the default of 1 applies. The call below writes the saved level
        // to the mixer at startup.
        volumeSlider.value = PlayerPrefs.GetFloat("VolumeSliderValue", 1f);
        AudioVolumeChanged();
        print(volumeSlider.value + PlayerPrefs.GetFloat("VolumeSliderValue", 1f));
    }

    /// <summary>
    /// Metodo donde se almacenan las variaciones de volumen en las PlayerPrefs.
    /// </summary>
    public void AudioVolumeChanged()
    {
        // Maps the slider linearly onto the mixer value. With a 0–1 slider, 0 gives -70, 0.5 gives
        // -35 and 1 gives 0.
        am.SetFloat("Volume", -70f + (volumeSlider.value * 70f));
        PlayerPrefs.SetFloat("VolumeSliderValue", volumeSlider.value);
        print(volumeSlider.value + PlayerPrefs.GetFloat("VolumeSliderValue", 1f));
    }

    /// <summary>
    /// Logica detrás de cerrar la sesion del jugador.
    /// </summary>
    public void LogOff()
    {
        // Empty strings make EmptyPPs true, so the login scene will not log in automatically.
        PlayerPrefs.SetString("usuario", string.Empty);
        PlayerPrefs.SetString("contra", string.Empty);
        // Destroy is deferred and the static would still point at the object. Nulling it stops
        // later code from reaching the destroyed instance.
        Destroy(Player.singleton.gameObject);
        Player.singleton = null;
        Destroy(TriviaControl.singleton.gameObject);
        TriviaControl.singleton = null;
        // LoadScene finishes on the next frame, so the animator call below still runs on this
        // panel.
        SceneManager.LoadScene("0Escena");
        anim.SetBool("Hide", true);
    }

    /// <summary>
    /// Cierra el juego.
    /// </summary>
    public void CloseApp(){
        Application.Quit();
    }


    /// <summary>
    /// Metodo que compara el input bool con el valor "Hide" para la animacion del panel.
    /// </summary>
    /// <param name="onORoff">Input true si se quiere mostrar el panel.</param>
    public void AnimatePanel(bool onORoff)
    {
        if (onORoff)
        {
            anim.SetBool("Hide", false);
        }
        else
        {
            anim.SetBool("Hide", true);
        }
    }

    /// <summary>
    /// Metodo que redirige a la url especificada.
    /// </summary>
    /// <param name="url">Página url que desea visitar.</param>
    public void GoToURL(string url){
        Application.OpenURL(url);
    }

    /// <summary>
    /// Metodo que compara el input bool con el valor "Credits" para la animacion de los creditos.
    /// </summary>
    /// <param name="onOrOff">Input true si se quiere iniciar la animación.</param>
    public void ShowCredits(bool onOrOff)
    {
        anim.SetBool("Credits", onOrOff);
    }
}
