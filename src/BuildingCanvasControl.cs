/*
 * Keeps one shared instance whose listaQuitar delegate collects hide callbacks; QuitarlosTodos
 * calls each registered callback.
 */
using UnityEngine;

public class BuildingCanvasControl : MonoBehaviour
{
	public static BuildingCanvasControl singleton;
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
