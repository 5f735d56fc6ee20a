using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Calls the configured service named servicio and stores the reply body in respuesta and in that
/// service's entry.
/// </summary>
public class LlamadoDB : MonoBehaviour
{
    // detecta si el proceso de comunicacion con la db esta en proceso
    public bool ocupado = false;
    // es la respuesta del servidor una vez procesa los datos
    public string respuesta;

    public IEnumerator GetPosts(string servicio, string[] _param)
    {

        // _servicio.parametros must have at least as many entries as _param, or the lookup by
        // index throws.
        ServicesTypes _servicio = ControlDB.singleton.configuracion.GetService(servicio);

        // Any tipo other than Get is sent as a form POST.
        if (_servicio.tipo == Tipo.Get)
        {
            // obtencion de los datos de la configuración
            string _host = ControlDB.singleton.configuracion.host;
            // algunos datos del retorno los mostrara el debug.log si esta en true
            bool LoggearResultados = ControlDB.singleton.configuracion.LoggearResultados;

            ocupado = true;

            string hostServicio = null;

            hostServicio = _host + "/" + _servicio.comando;

            //Si existen los parametros los agregara al comando
            if (_param != null && _param.Length > 0)
            {
                // Values pair with parametros by index, and empty values are left out. For
                // example, comando "x", parametros {a,b} and values {"1","2"} give host/x?a=1&b=2.
                hostServicio += "?";
                for (int i = 0; i < _param.Length; i++)
                {


                    if (!_param[i].Equals(string.Empty))
                    {
                        hostServicio += _servicio.parametros[i] + "=" + System.Uri.EscapeDataString(_param[i]);

                        if (i < _param.Length - 1)
                        {
                            hostServicio += "&";
                        }

                    }

                }
            }

            //Crea la conexión tipo Get
            UnityWebRequest www = UnityWebRequest.Get(hostServicio);

            // ocupado is set back to false only when the request succeeds.
            yield return www.Send();

            // si existe un error lo mostrará en el debug
            if (!www.isError)
            {
                _servicio.respuesta = www.downloadHandler.text;

                respuesta = www.downloadHandler.text;


                if (LoggearResultados)
                {
                    Debug.Log(hostServicio);
                }

                ocupado = false;

            }
            else
            {
                Debug.LogError(www.error);
                Debug.Log(www.downloadHandler.text);
            }
            www.Dispose();
        }
        else
        {


            // obtencion de los datos de la configuración
            string _host = ControlDB.singleton.configuracion.host;
            // algunos datos del retorno los mostrara el debug.log si esta en true
            bool LoggearResultados = ControlDB.singleton.configuracion.LoggearResultados;

            ocupado = true;

            string hostServicio = null;

            hostServicio = _host + "/" + _servicio.comando;
            
            WWWForm wf = new WWWForm();

            if (_param != null && _param.Length > 0)
            {
                for (int i = 0; i < _param.Length; i++)
                {
                    // Unlike GET, every value is sent, empty ones included, under the name at the
                    // same index.
                    wf.AddField(_servicio.parametros[i], _param[i]);
                }
            }

            //Crea la conexión tipo Post
            UnityWebRequest www = UnityWebRequest.Post(hostServicio, wf);

            yield return www.Send();

            // si existe un error lo mostrará en el debug
            if (!www.isError)
            {
                _servicio.respuesta = www.downloadHandler.text;

                respuesta = www.downloadHandler.text;


                if (LoggearResultados)
                {
                    Debug.Log(hostServicio);

                    print("El resultado es: " + respuesta);
                }

                ocupado = false;

            }
            else
            {
                Debug.LogError(www.error);
                Debug.Log(www.downloadHandler.text);
            }
            www.Dispose();
        }
    }
}
