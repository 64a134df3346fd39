/*
 * Countdown widget that slides into view, runs a three-second radial fill with one tick per
 * second, then shows a go sprite and raises onGo. Muestra slides it in or out, and only a finished
 * slide-in starts the countdown. The fill drives the material's _Cutoff value. segundo records
 * which second has already been announced, so each tick sound and sprite swap happens once per
 * second. Reset must run before reuse: it puts the widget back above the screen, refills the
 * cutoff and clears segundo.
 */
using UnityEngine;

public class Contador : MonoBehaviour {
	private GameObject circuloFondo;
	private GameObject circulo;
	private GameObject circuloCentro;
	private int segundo = -1;
	
	public delegate void OnGoDelegado();
	public OnGoDelegado onGo;
	public delegate void OnLlamaArrancaDelegado();
	public OnLlamaArrancaDelegado onLlamaDelegado;

	public Sprite circulo3;
	public Sprite circulo2;
	public Sprite circulo1;
	public Sprite circuloGo;

	// CICLO PRINCIPAL

	void Awake() {
		circuloFondo = transform.Find ("Circulo Fondo").gameObject;
		circulo = transform.Find ("Circulo").gameObject;
		circuloCentro = transform.Find ("Circulo Centro").gameObject;
		Reset ();
	}

	// MÉTODOS
	
	public void Reset() {
		transform.localPosition = new Vector3 (0, 600, 4);
		circulo.renderer.material.SetFloat ("_Cutoff", 1);
		circuloCentro.GetComponent<SpriteRenderer>().sprite = circulo3;
		segundo = -1;
	}
	
	public void Muestra(bool mostrar, float espera) {
		iTween.MoveTo (gameObject, iTween.Hash ("y", mostrar ? 0f : -600f, "time", 0.5f, "delay", espera, "oncomplete", "MuestraComplete", "oncompleteparams", mostrar));
	}
	private void MuestraComplete(bool mostrar) {
		if (mostrar)
			Comenzar (); }

	private void Comenzar() {
		iTween.ValueTo (gameObject, iTween.Hash ("from", 0.01f, "to", 0.99f, "easetype", "linear", "time", 3f, "onupdate", "CiculoUpdate", "oncomplete", "CiculoComplete"));
	}
	
	private void CiculoUpdate(float paso) {
		// paso runs linearly from 0.01 to 0.99 over three seconds, and paso*3 picks the current
		// second. For example, paso 0.5 gives 1.5, which falls in the second band, so circulo2 is
		// shown and onLlamaDelegado fires once.
		circulo.renderer.material.SetFloat ("_Cutoff", 1 - paso);
		
		// CUENTA ATRAS
		if (paso*3 < 1 && segundo != 0) {
			Sonidos.Play(Sonidos.Pistas.SegundosTick);
			circuloCentro.GetComponent<SpriteRenderer>().sprite = circulo3;
			segundo = 0;
		}
		else if (paso*3 < 2 && paso*3 >= 1 && segundo != 1) {
			Sonidos.Play(Sonidos.Pistas.SegundosTick);
			circuloCentro.GetComponent<SpriteRenderer>().sprite = circulo2;
			segundo = 1;
			if (onLlamaDelegado != null)
				onLlamaDelegado ();
		}
		else if (paso*3 < 3 && paso*3 >= 2 && segundo != 2) {
			Sonidos.Play(Sonidos.Pistas.SegundosTick);
			circuloCentro.GetComponent<SpriteRenderer>().sprite = circulo1;
			segundo = 2;
		}
	}
	
	private void CiculoComplete() {
		Sonidos.Play (Sonidos.Pistas.SegundosTick);
		circuloCentro.GetComponent<SpriteRenderer> ().sprite = circuloGo;
		segundo = 3;
		if (onGo != null)
			onGo ();
	}
}
