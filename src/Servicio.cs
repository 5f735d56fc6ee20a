using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class Servicio : MonoBehaviour
{
    // prueba
    public ListInstitutions myList;
    // tipo get o post
    public string type;
    // esta seria la respuesta del servidor
    public string respuesta;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /*
     *  funcion para crear las conexiones con el web services
     */
    public IEnumerator GetPosts(string _service, ConfigurationFile file)
    {
        // Plain GET of the full URL given. file.ocupado is cleared on the reply or the request error.
        UnityWebRequest webRequest = UnityWebRequest.Get(_service);

        yield return webRequest.Send();

        if (!webRequest.isError)
        {
            
            respuesta = webRequest.downloadHandler.text;
            file.ocupado = false;
        }
        else
        {
            Debug.Log("error");
            Debug.Log(webRequest.error);
            Debug.Log(webRequest.downloadHandler.text);
            file.ocupado = false;
        }
        webRequest.Dispose();
    }

    /*
     *  convertidor de datos para que sea legibles por json de unity
     */
    public string FixJson(string keyParent, string data)
    {
        // Wraps data under one key so an array gets an object root. For example, FixJson("a",
        // "[1]") gives { "a": [1]}.
        return string.Format("{{ \"{0}\": {1}}}", keyParent, data);
    }
}
