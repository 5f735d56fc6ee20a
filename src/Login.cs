/*
 * Hides the login panel, taken from the sibling Control component in Awake, once PlayerPrefs holds
 * a non-empty username.
 */
using UnityEngine;

public class Login : MonoBehaviour
{
    private GameObject authPanel;
    private string username;
    private string password;

    private void Awake () {
        authPanel = this.gameObject.GetComponent<Control>().userLogin;
    }

    public void LogIn(){
        if (PlayerPrefs.GetString("username")!= string.Empty)
        {
            authPanel.SetActive(false);
        }
    }
}
