using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds the tube the rider runs on: rings of eight tiles along each curve of the Recorrido, in the
/// rider's frame (face k is the bike rolled k * 45 degrees), with holes, special tiles and bonuses
/// past the start.
/// </summary>
public class Paredes : MonoBehaviour {

	// REFERENCIAS
	public GameObject plantillaPlaca;
	public GameObject plantillaBonus;

	Recorrido recorrido;

	// TRAZADO
	// The bike rides 18.5 below the axis, so the tiles' inner side (19.5) lies just beyond the wheels.
	const float radio = 20;
	const float grosor = 1;
	const float alturaBonus = 17.5f;
	const float separacion = 10;
	const int caras = 8;

	/// <summary>
	/// Tiles and bonuses of each curve, in the Recorrido's order.
	/// </summary>
	List<List<GameObject>> curvas = new List<List<GameObject>>();
	/// <summary>
	/// Rings left in the obstacle run of each face, and whether that run is a hole or Fake tiles.
	/// </summary>
	int[] restantes = new int[caras];
	bool[] huecos = new bool[caras];

	void Awake () {
		recorrido = GetComponent<Recorrido>();
	}

	// MÉTODOS PRINCIPALES

	/// <summary>
	/// Recorrido.Reset has already destroyed the tiles.
	/// </summary>
	public void Reset () {
		curvas.Clear();
		restantes = new int[caras];
	}

	/// <summary>
	/// The first two curves, where a run starts, are all Normal and without bonuses.
	/// </summary>
	public void Inicia () {
		for(int c = 0; c < recorrido.curvas; c++) {
			curvas.Add(ConstruyeCurva(c, c < 2));
		}
	}

	/// <summary>
	/// Recorrido.NuevaCurva has moved the points one curve on: drops the first curve's tiles and
	/// builds the new last one.
	/// </summary>
	public void NuevasParedes () {
		foreach(GameObject go in curvas[0]) {
			if(go != null) Destroy(go);
		}
		curvas.RemoveAt(0);
		curvas.Add(ConstruyeCurva(recorrido.curvas - 1, false));
	}

	// MÉTODOS PRIVADOS

	List<GameObject> ConstruyeCurva (int c, bool inicio) {
		List<GameObject> lista = new List<GameObject>();
		float n = recorrido.curvas;
		// Length from 20 samples, for rings about separacion apart.
		float longitud = 0;
		Vector3 anterior = recorrido.Punto(c / n);
		for(int i = 1; i <= 20; i++) {
			Vector3 punto = recorrido.Punto((c + i / 20f) / n);
			longitud += (punto - anterior).magnitude;
			anterior = punto;
		}
		int anillos = Mathf.CeilToInt(longitud / separacion);
		// Width closes the octagon; the extra length covers the outer side of bends.
		Vector3 escala = new Vector3(2 * radio * Mathf.Tan(Mathf.PI / caras), grosor, longitud / anillos + 3);

		for(int j = 0; j < anillos; j++) {
			float t = (c + (j + 0.5f) / anillos) / n;
			Vector3 centro = recorrido.Punto(t);
			Quaternion giro = Quaternion.LookRotation(recorrido.Direccion(t), Vector3.up);
			// About one bonus every 20 rings, on a Normal tile.
			int caraBonus = (!inicio && Random.value < 0.05f) ? Random.Range(0, caras) : -1;
			for(int k = 0; k < caras; k++) {
				Quaternion rot = giro * Quaternion.Euler(0, 0, k * 360 / caras);
				Placa.Tipo tipo = Placa.Tipo.Normal;
				if(!inicio && !EligeTipo(k, out tipo)) continue;
				GameObject placa = Crea(plantillaPlaca, centro + rot * new Vector3(0, -radio, 0), rot);
				placa.transform.localScale = escala;
				placa.GetComponent<Placa>().tipo = tipo;
				lista.Add(placa);
				if(k == caraBonus && tipo == Placa.Tipo.Normal) {
					lista.Add(Crea(plantillaBonus, centro + rot * new Vector3(0, -alturaBonus, 0), rot));
				}
			}
			for(int k = 0; k < caras; k++) {
				if(restantes[k] > 0) restantes[k]--;
			}
		}
		return lista;
	}

	/// <summary>
	/// Type of face k on this ring; false for a hole. An obstacle run (3 to 5 rings of hole or Fake)
	/// never starts beside another, so both neighbours of an obstacle are free and no ring closes.
	/// </summary>
	bool EligeTipo (int k, out Placa.Tipo tipo) {
		tipo = Placa.Tipo.Normal;
		if(restantes[k] == 0 && restantes[(k + 1) % caras] == 0 && restantes[(k + caras - 1) % caras] == 0 && Random.value < 0.02f) {
			restantes[k] = Random.Range(3, 6);
			huecos[k] = Random.value < 0.5f;
		}
		if(restantes[k] > 0) {
			tipo = Placa.Tipo.Fake;
			return !huecos[k];
		}
		float r = Random.value;
		if(r < 0.02f) tipo = Placa.Tipo.Acelerador;
		else if(r < 0.03f) tipo = Placa.Tipo.Time;
		return true;
	}

	GameObject Crea (GameObject plantilla, Vector3 posicion, Quaternion rotacion) {
		GameObject go = (GameObject)Object.Instantiate(plantilla);
		go.transform.parent = transform;
		go.transform.position = posicion;
		go.transform.rotation = rotacion;
		go.SetActive(true);
		return go;
	}
}
