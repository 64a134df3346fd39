/*
 * Moves the rider along the Recorrido path and links the camera, controls and physics parts on its
 * "Moto" children. Update advances progress by 1/velocidad per second and places and faces the
 * rider using Punto and Direccion. Past 0.4 it pulls progress back by 0.2 and asks the path for a
 * new curve. Physics events go out as onMuereInmediato, a one-second-delayed onMuere, and onTime,
 * while accelerator plates lower velocidad. Reset puts every part back at the start.
 */
using UnityEngine;
using System.Collections;

public class PersonajeGuiado : MonoBehaviour {
	
	public delegate void OnArrancadoDelegate();
	public OnArrancadoDelegate onArrancado;
	public delegate void OnMuereDelegado();
	public OnMuereDelegado onMuere;
	public delegate void OnMuereInmediatoDelegado();
	public OnMuereDelegado onMuereInmediato;

	public delegate void OnTimeDelegado();
	public OnTimeDelegado onTime;

	/// <summary>
	/// The last instance to run Awake wins, and the static vel property reads and writes through
	/// it.
	/// </summary>
	static PersonajeGuiado instancia;
	
	Recorrido recorrido;
	PersonajeCamara personajeCamara;
	PersonajeControles personajeControles;
	PersonajeFisicas personajeFisicas;

	/// <summary>
	/// Seconds per unit of progress, so a higher value is slower: at 14, each 0.1 of progress takes
	/// 1.4 s.
	/// </summary>
	float velocidad = 14;
	float progreso = 0.1f;
	
	void Awake () {
		instancia = this;
		recorrido = transform.parent.Find("Recorrido").GetComponent<Recorrido>();
		personajeCamara = transform.Find("Moto").GetComponent<PersonajeCamara>();
		personajeControles = transform.Find("Moto").GetComponent<PersonajeControles>();
		personajeFisicas = transform.Find("Moto").Find("Moto").GetComponent<PersonajeFisicas>();
	}

	void Start () {
		transform.localPosition = recorrido.Punto(0.1f);
		transform.LookAt(recorrido.Punto(0.1f)+recorrido.Direccion(0.1f));
		
		ConfiguraAcciones ();
	}
	
	IEnumerator MuereConRetraso () {
		yield return new WaitForSeconds(1);
		if(onMuere != null)
			onMuere();
	}
	
	void ConfiguraAcciones () {
		// onMuereInmediato fires at once, and onMuere follows one second later through the
		// coroutine.
		personajeFisicas.onMuere = delegate () {
			if(onMuereInmediato != null)
				onMuereInmediato();
			StartCoroutine(MuereConRetraso());
		};
		
		personajeFisicas.onVelocidad = delegate () {
			// Each accelerator plate lowers velocidad by 0.5, so 14 becomes 13.5. From 8.5 it
			// drops to 8 and stops there.
			if(velocidad > 8) velocidad -= 0.5f;
		};
		
		personajeFisicas.onFake = delegate () {
			if(onMuere != null)
				onMuere();
		};
		personajeFisicas.onTime = delegate () {
			if(onTime != null)
				onTime();
		};
	}

	public void Reset () {
		corriendo = false;
		velocidad = 14;
		progreso = 0.1f;
		transform.localPosition = recorrido.Punto(0.1f);
		transform.LookAt(recorrido.Punto(0.1f)+recorrido.Direccion(0.1f));
		personajeCamara.Reset ();
		personajeControles.ReseteaAngulo ();
		personajeFisicas.Reset ();
	}
	
	public void Inicia (bool repetir = false) {
		// Replays use a 0.5 s delay, while the first run waits 2 s.
		personajeCamara.Inicia (repetir ? 0.5f : 2);
	}
	
	public void Arranca () {
		// The handler is replaced rather than added to, so repeated Arranca calls do not stack
		// callbacks.
		personajeCamara.onArrancado = delegate () {
			if(onArrancado != null)
				onArrancado();
		};
		personajeCamara.Arranca (0);
	}

	bool _corriendo;
	/// <summary>
	/// Forwards the flag to controls and physics; the null checks let the setter run when those
	/// references are not set.
	/// </summary>
	public bool corriendo {
		set {
			_corriendo = value;
			if(personajeControles != null)
				personajeControles.corriendo = value;
			if(personajeFisicas != null)
				personajeFisicas.corriendo = value;
		}
		get {
			return _corriendo;
		}
	}
	/// <summary>
	/// Changes only this object's flag: Update moves along the path, while controls and physics
	/// keep their own corriendo.
	/// </summary>
	public bool corriendoSinPasivaFisicas {
		set {
			_corriendo = value;
		}
	}

	public bool muerto {
		set {
			personajeFisicas.muerto = value;
		}
		get {
			return personajeFisicas.muerto;
		}
	}
	public bool cayendo {
		set {
			personajeFisicas.cayendo = value;
		}
		get {
			return personajeFisicas.cayendo;
		}
	}
	
	/// <summary>
	/// Requests an animated zoom, which is ignored while a previous zoom tween is still running.
	/// </summary>
	public bool zoom {
		set {
			personajeCamara.ModoZoom(value);
		}
	}

	void Update () {
		if(corriendo) {
			// At velocidad 14 and 60 frames per second, each frame adds about 0.0012.
			progreso += Time.deltaTime / velocidad;
			if(progreso > 1) progreso = 1;
			Vector3 point = recorrido.Punto(progreso);
			transform.localPosition = point;
			transform.LookAt(point+recorrido.Direccion(progreso));
			
			// Each 0.2 pulled back is paired with one NuevaCurva call. Because of the clamp to 1,
			// at most three passes run (1 to 0.8 to 0.6 to 0.4).
			while(progreso > 0.4f) {
				progreso -= 0.2f;
				recorrido.NuevaCurva();
			}
		}
	}
	
	public static float vel {
		set {
			instancia.velocidad = value;
		}
		get {
			return instancia.velocidad;
		}
	}
}
