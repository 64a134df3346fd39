/*
 * Singleton jump bar. The static estado property sets a target percentage clamped to 0 to 100.
 * Each frame, the shown value moves toward that target at 20 points per second and scales the bar.
 * estadoDirecto sets both values at once, with no easing and no clamping.
 */
using UnityEngine;

public class MarcadorSalto : MonoBehaviour {
	
	// REFERENCIAS
	
	private static MarcadorSalto instancia;
	private GameObject barra;
	
	private float _porcentaje;
	private float _porcentajeActual;

	// MÉTODOS PRINCIPALES
	
	void Awake() {
		instancia = this;
		barra = transform.Find ("Barra").gameObject;
	}
	
	void Update() {
		
		// PORCENTAJE ACTUAL SUBIENDO
		if (_porcentajeActual < _porcentaje) {
			// At 60 fps each frame adds about 0.33 points, so a rise from 0 to 100 takes five
			// seconds.
			_porcentajeActual += 20f*Time.deltaTime;
			if (_porcentajeActual > _porcentaje)
				_porcentajeActual = _porcentaje;
		}
		
		// PORCENTAJE ACTUAL BAJANDO
		if (_porcentajeActual > _porcentaje) {
			_porcentajeActual -= 20f*Time.deltaTime;
			if (_porcentajeActual < _porcentaje)
				_porcentajeActual = _porcentaje;
		}
		
		// REGLA DE TRES PARA LA BARRRA
		barra.transform.localScale = new Vector3 (_porcentajeActual*0.0725f, 1, 1);
	}
	
	// PROPIEDADES PRIVADAS
	
	private float porcentaje {
		get { return _porcentaje; }
		set {
			_porcentaje = value;
			if (_porcentaje > 100) _porcentaje = 100;
			if (_porcentaje < 0) _porcentaje = 0;
		}
	}
	
	private float porcentajeDirecto {
		set {
			_porcentaje = value;
			_porcentajeActual = value;
		}
	}
	
	public static float estado { 
		get { return instancia.porcentaje; }
		set {
			if (instancia != null)
				instancia.porcentaje = value;
		}
	}
	public static float estadoDirecto {
		set {
			if (instancia != null)
				instancia.porcentajeDirecto = value;
		}
	}
}
