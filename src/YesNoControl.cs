/*
 * Shows a yes/no dialog that coroutines poll through answered, while the Yes and No buttons store
 * the choice, set answered and hide the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class YesNoControl : MonoBehaviour
{
    public static YesNoControl singleton;
    public GameObject canvasYesNo;
    public Text txtMensaje;
    public bool answered = false;
    bool userResponse; //MI respuesta

    void Awake(){
        canvasYesNo.SetActive(false);
        singleton = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ShowYesNOQuestion(string mensaje){
        txtMensaje.text = mensaje;
        canvasYesNo.SetActive(true);
    }

    public void AnswerYes(){
        userResponse = true;
        answered = true;
        canvasYesNo.SetActive(false);
    }

    public void AnswerNo(){
        userResponse = false;
        answered = true;
        canvasYesNo.SetActive(false);
    }

    /// <summary>
    /// Reading the response clears answered, so the next question's WaitUntil waits for a fresh
    /// click.
    /// </summary>
    public bool GetUserResponse(){
        answered = false;
        return userResponse;
    }
}
