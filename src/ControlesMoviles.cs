/*
 * Reads mouse and touch input each frame and casts rays from the GUI camera. It exposes, as static
 * flags, whether a collider named "Zona Tactil" is pressed to the left or right of centre. The
 * flags are recomputed every frame and cleared when nothing is pressed. The component disables
 * itself on the web platform.
 */
using UnityEngine;
using System.Collections.Generic;

public class ControlesMoviles : MonoBehaviour {
	
	public Camera camaraGUI;
	
	private List<Ray> rayos;
	
	public static bool zonaDerecha { get { return _zonaDerecha; } }
	public static bool zonaIzquierda { get { return _zonaIzquierda; } }
	private static bool _zonaDerecha = false;
	private static bool _zonaIzquierda = false;
	
	private bool escuchando;
	private bool hay_touch;
	
	private Vector2 puntoEntrada;
	private Vector2 puntoSalida;

	void Awake() {
		escuchando = true;
	}
	
	void Start() {
		// EN UN JUEGO WEB NO PUEDE HABER CONTROLES MÓVILES
		if (General.PLATAFORMA == General.Plataformas.WebPlayer)
			gameObject.SetActive (false);
	}

	void Update() {

		hay_touch = false;
		
		if (escuchando) {
			// RATON
			if (Input.GetMouseButton (0)) {
				rayos = new List<Ray>();
				rayos.Add (camaraGUI.ScreenPointToRay (Input.mousePosition));
				hay_touch = true;
			}
			// TOUCHES
			if (Input.touchCount > 0) {
				// When a mouse press and touches happen in the same frame, the touch rays replace
				// the mouse ray.
				rayos = new List<Ray>();
				for (int i=0; i<Input.touchCount; i++) {
					rayos.Add (camaraGUI.ScreenPointToRay (Input.GetTouch (i).position));
				}
				hay_touch = true;
			}
		}
		
		// DETECCION DE TOQUE
		
		if (hay_touch) {
			_zonaDerecha = false;
			_zonaIzquierda = false;
			RaycastHit hit;
			for (int i=0; i<rayos.Count; i++) {
				if (Physics.Raycast (rayos[i], out hit)) {
					GameObject objeto = hit.collider.gameObject;
					if (objeto.name == "Zona Tactil") {
						// Hits with x between -10 and 10 set neither flag, which leaves a dead
						// band in the middle.
						if (hit.point.x < -10) _zonaIzquierda = true;
						if (hit.point.x > 10) _zonaDerecha = true;
					}
				}
			}
		}
		else {
			_zonaDerecha = false;
			_zonaIzquierda = false;
		}
	}	
}
