/*
 * A ScriptableObject that holds a host address and a list of named services. CallService looks up
 * a service by name, marks the object busy, and starts a coroutine on the given MonoBehaviour.
 * That coroutine builds a GET URL, sends it, and stores the reply text on the service. ocupado is
 * cleared on a failed lookup, on success and on error.
 */
using UnityEngine;
using UnityEngine.Networking;

[System.Serializable]
public class ConfigurationFile : ScriptableObject
{
    [Header("Configuración interna")]
    public bool LoggearResultados = false;
    
    [Header("Configuración del Host")]
    public string host;
    public string urlMarket;
    public ServicesTypes[] servicios;
    public bool ocupado;
    [TextArea]
    public string log;

    /// <summary>
    /// servicios shares the same array with the copy, while urlMarket and ocupado are not carried
    /// over.
    /// </summary>
    public ConfigurationFile CrearCopia()
    {
        return new ConfigurationFile
        {
            LoggearResultados = this.LoggearResultados,
            host = this.host,
            servicios = this.servicios,
            log = this.log
        };
    }

    public ServicesTypes GetService(string name)
    {
        // Returns the first service whose nombre matches, or null if none matches.
        foreach (ServicesTypes _servicio in servicios)
        {
            if (_servicio.nombre == name)
            {
                return _servicio;
            }
        }
        return null;
    }

    public void CallService(string nombre, string[] param, MonoBehaviour cual)
    {
        // ocupado stays true until the reply or the request error arrives.
        ocupado = true;
        ServicesTypes servicio = GetService(nombre);

        if (servicio !=null)
        {
            cual.StartCoroutine(GetPosts(servicio, param));
        }
        else
        {
            // A name with no matching service is reported as "404" in log.
            log = "404";
            ocupado = false;
        }
    }

    public System.Collections.IEnumerator GetPosts(ServicesTypes _servicio, string[] _param)
    {
        string hostServicio = host + "/" + _servicio.comando;
        if (_param != null && _param.Length > 0)
        {
            hostServicio += "?";
            for (int i = 0; i < _param.Length; i++)
            {
                // Names come from parametros by position and only values are escaped. For example,
                // comando "buscar", parametros {"q"} and param {"a b"} give host/buscar?q=a%20b.
                hostServicio += _servicio.parametros[i] + "=" + System.Uri.EscapeDataString(_param[i]);
                if (i < (_param.Length - 1)) hostServicio += "&"; // Le agrego ese resto para que no me ponga un & de mas en la url
            }
        }
        UnityWebRequest webRequest = UnityWebRequest.Get(hostServicio);
        yield return webRequest.Send();
        if (!webRequest.isError)
        {
            // The reply body is stored on the service object itself.
            _servicio.respuesta = webRequest.downloadHandler.text;
            if (LoggearResultados) Debug.Log(hostServicio);
            ocupado = false;
        } else
        {
            Debug.LogError(webRequest.error);
            Debug.Log(webRequest.downloadHandler.text);
            ocupado = false;
        }
        webRequest.Dispose();
    }
}
