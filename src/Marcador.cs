/*
 * Singleton score display. Its static voxels property stores the value and rewrites the text as
 * the value rounded down plus a unit suffix. The most recently awakened instance is the one used.
 */
using UnityEngine;

public class Marcador : MonoBehaviour {
	
	private static Marcador instancia;
	private TextMesh texto;
	private float _voxels;
	
	private static string sufijoUnidades = " Vx";
	
	void Awake() {
		instancia = this;
		texto = (TextMesh) transform.Find ("Texto Marcador").GetComponent<TextMesh>();
	}

	public static float voxels {
		get { return instancia._voxels; }
		set {
			instancia._voxels = value;
			instancia.texto.text = Mathf.FloorToInt(instancia._voxels).ToString() + sufijoUnidades;
		}
	}
}
