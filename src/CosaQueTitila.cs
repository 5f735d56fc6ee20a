/*
 * Cycles a sprite's color along a gradient, stepping 0.01 every intervalos seconds and wrapping
 * back to 0 once past 1.
 */
using UnityEngine;

public class CosaQueTitila : MonoBehaviour {

	public Gradient gradiente;

	public float intervalos;

	SpriteRenderer spRenderer;
	float t;

	
	void Start () {

		spRenderer = GetComponent<SpriteRenderer>();

		InvokeRepeating("Cambiar", 0f, intervalos);
		
	}

	void Cambiar(){
		t += 0.01f;
		
		if(t > 1f){
			t = 0f;
		}

		spRenderer.color = gradiente.Evaluate(t);
	}
}
