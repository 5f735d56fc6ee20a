/*
 * Keeps one shared instance, the newest destroying the previous one's object, with a delegate that
 * hides every registered place panel when called.
 */
using UnityEngine;

public class PlaceCanvasControl : MonoBehaviour
{
    public static PlaceCanvasControl singleton;
    public delegate void QuitaCosas();
    public QuitaCosas listaQuitar;

    private void Awake()
    {
        if (singleton != null)
        {
            DestroyImmediate(singleton.gameObject);
        }
        singleton = this;
    }

    public void QuitarlosTodos()
    {
        listaQuitar();
    }
}
