/*
 * Keeps one persistent instance that tracks internet reachability. A request to config.host sets
 * conexion, and on success any pending TriviaControl local changes are uploaded. Start runs one
 * check at once, starts a repeating check every tiempoDeChequeo seconds, and may load
 * escenaACargar after tiempoCargaEscena. Awake also turns VSync off and caps the frame rate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class IdentificarConexion : MonoBehaviour
{
    public static IdentificarConexion singleton;

    public string escenaACargar;
    public float tiempoCargaEscena;
    public ConfigurationFile config;
    public bool conexion;

    public bool cargarEscena = false;

    public float tiempoDeChequeo = 60f;
    public float lastConnectionCheck;
    public float minInstaConnectionCheck = 3;

    bool awaked = false;
    Coroutine chequeo;

    //numero de frames por segunda maximos que el juego correra
    public int frameRate = 30;

    private IEnumerator checkInternetConnection()
    {
        // Reachability is judged only by whether this request returns an error; the reply body is
        // ignored.
        WWW www = new WWW(config.host);
        yield return www;

        if (www.error != null)
        {
            conexion = false;
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log("Conectado");
            conexion = true;

            if (TriviaControl.singleton != null)
            {
                if (TriviaControl.singleton.hayCambiosLocales)
                {
                    Debug.Log("Updating local changes");
                    TriviaControl.singleton.UpdateLocalData();
                }
            }
        }
        www.Dispose();
        // Stamped after the request ends, whether it failed or not, and InstaCheckConnection
        // measures its throttle from here.
        lastConnectionCheck = Time.time;
    }
    private void Start()
    {
        StartCoroutine(checkInternetConnection());
        // The guard keeps a single repeating loop when Start is called again after scene loads.
        if (chequeo == null) chequeo = StartCoroutine(KeepCheckingConnection());
        if (cargarEscena)
        { 
            Invoke("CargarEscena", tiempoCargaEscena);
        }
    }
    private void Awake() 
    {
        lastConnectionCheck = Time.time;

        if (singleton != null)
        {
            // A copy arriving with a later scene removes itself, so the first instance stays the
            // singleton.
            DestroyImmediate(gameObject);
        }
        else
        {
            singleton = this;
            DontDestroyOnLoad(gameObject);
            awaked = true;
        }

        // frameRate del juego
        QualitySettings.vSyncCount = 0;  // VSync must be disabled
        Application.targetFrameRate = frameRate;
    }
    void CargarEscena()
    {
        SceneManager.LoadScene(escenaACargar);
    }

    IEnumerator KeepCheckingConnection()
    {
        while (true)
        {
            yield return new WaitForSeconds(tiempoDeChequeo);
            StartCoroutine(checkInternetConnection());
        }
    }

    public bool InstaCheckConnection()
    {
        // With the last check at 10 s and a minimum of 3, a call at 12 s starts nothing and one at
        // 13.5 s starts a check. The value returned is still the previous result, since the new
        // check finishes later.
        if(lastConnectionCheck + minInstaConnectionCheck < Time.time)
        {
            StartCoroutine(checkInternetConnection());
        }

        return conexion;
    }

    private void OnLevelWasLoaded(int level)
    {
        // Start runs only once per object, so the kept instance reruns it on each return to scene
        // 0; the periodic check is already running and is not started again.
        if(level == 0)
        {
           if (awaked)
            {
                Start();
            }
        }
    }
}
