using UnityEngine;

/// <summary>
/// Clase responsable del manejo de la animacion de las pestañitas
/// </summary>
public class InventoryUI : MonoBehaviour
{
    /// <summary>
    /// Animator del objeto
    /// </summary>
    public Animator panelAnim;

    void Start()
    {

    }

    /// <summary>
    /// Sets the Animator bool "Show". The states and transitions live in the controller asset.
    /// </summary>
    public void ShowInventoryPanel(bool show){
        panelAnim.SetBool("Show", show);
    }
}
