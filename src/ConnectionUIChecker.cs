/*
 * Keeps one instance, and later copies destroy their own GameObject in Awake. One second after
 * Start, and every second after that, it shows either the connected or the disconnected image
 * according to IdentificarConexion.singleton.conexion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ConnectionUIChecker : MonoBehaviour
{
    public static ConnectionUIChecker singleton;
    public Image connectedImg;
    public Image disconnectedImg;
    IdentificarConexion con;


    private void Awake()
    {
        if(singleton == null)
        {
            singleton = this;
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    void Start()
    {
        con = IdentificarConexion.singleton;
        StartCoroutine(UpdateUI());
    }

    IEnumerator UpdateUI()
    {
        yield return new WaitForSeconds(1);
        if (!con.conexion)
        {
            connectedImg.gameObject.SetActive(false);
            disconnectedImg.gameObject.SetActive(true);
        }
        else
        {
            connectedImg.gameObject.SetActive(true);
            disconnectedImg.gameObject.SetActive(false);
        }

        // Repeats by starting a new coroutine on each pass rather than looping.
        StartCoroutine(UpdateUI());
    }

    public bool GetIsCon()
    {
        return con.conexion;
    }
}
