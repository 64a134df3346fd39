/*
 * Each physics step while running, casts a ray from the bike toward its "Contacto" child and reads
 * the Placa it hits. Accelerator and time plates fire onVelocidad or onTime once per plate.
 * Staying on fake plates for 0.07 s kills the bike. Going 0.15 s without a visible plate starts a
 * fall that ends in an explosion and onMuere. Setting corriendo starts a self-repeating bob tween
 * through SubeBaja, and setting muerto to false revives the bike through Reset.
 */
using UnityEngine;
using System.Collections;

public class PersonajeFisicas : MonoBehaviour {

	public delegate void OnMuere();
	public OnMuere onMuere;
	public delegate void OnCae();
	public OnCae onCae;

	public delegate void OnVelocidadDelegado();
	public OnVelocidadDelegado onVelocidad;
	public delegate void OnTimeDelegado();
	public OnTimeDelegado onTime;
	public delegate void OnFakeDelegado();
	public OnFakeDelegado onFake;
	
	PersonajeControles personajeControles;
	
	SphereCollider control;
	GameObject moto;
	GameObject cola;
	ParticleSystem particulas;
	ParticleSystem particulasChispas;
	
	void Awake () {
		moto = transform.Find("Moto").gameObject;
		cola = transform.Find("Cola").gameObject;
		personajeControles = transform.parent.GetComponent<PersonajeControles>();
		particulas = transform.Find("Particulas Explosion").GetComponent<ParticleSystem>();
		particulasChispas = transform.Find("Particulas Velocidad").GetComponent<ParticleSystem>();
	}
	
	bool suelo;

	float tiempoFuera;
	float tiempoFake;
	
	void Update () {
		// In debug mode, the 0 key toggles immunity, which blocks both ways of dying below.
		if(General.DEBUG_MODE) {
			if(Input.GetKeyUp (KeyCode.Alpha0)) {
				inmune = !inmune;
			}
		}
	}

	bool _muerto;
	public bool muerto {
		set {
			_muerto = value;
			// Clearing muerto also zeroes the off-track timer and shows the bike again through
			// Reset. Setting it to true changes only the flag.
			if(value == false) {
				tiempoFuera = 0;
				Reset ();
			}
		}
		get {
			return _muerto;
		}
	}
	
	bool _cayendo;
	public bool cayendo {
		set {
			_cayendo = value;
		}
		get {
			return _cayendo;
		}
	}

	bool _corriendo;
	public bool corriendo {
		set {
			_corriendo = value;
			cola.SetActive(value);
			if(value == true) {
				// Starts the bob loop: each 0.2 s move passes its target y to SubeBaja through
				// oncompleteparams, and SubeBaja chains the next move. iTween.Stop cancels every
				// tween on this object, the loop included.
				iTween.MoveTo(gameObject,iTween.Hash("y",-18.25f,"time",0.2f,"islocal",true,"easetype","easeInOutSine","oncompletetarget",gameObject,"oncompleteparams",-18.25f,"oncomplete","SubeBaja"));
			} else {
				iTween.Stop(gameObject);
			}
		}
		get {
			return _corriendo;
		}
	}

	bool _inmune;
	public bool inmune {
		set {
			_inmune = value;
		}
		get {
			return _inmune;
		}
	}

	void FixedUpdate () {
		if(corriendo){
			Ray debugRay = new Ray (transform.position,transform.Find("Contacto").transform.position-transform.position);
			RaycastHit hit;
			if(Physics.Raycast (debugRay, out hit, 100)) {
				// Only plates tagged Paredes with their renderer enabled count as ground, so a
				// plate blinking hidden during Explota reads as empty space. Every Paredes object
				// is expected to carry a Placa.
				if(hit.transform.CompareTag ("Paredes") && hit.transform.renderer.enabled) {
					Placa p = hit.transform.GetComponent<Placa>();
					// The pisado flag limits each plate's effect to once, until Placa's tipo
					// setter or Start clears it. No plate effect fires while jumping.
					if(p.tipo == Placa.Tipo.Acelerador && !p.pisado && !personajeControles.saltando) {
						if(onVelocidad != null)
							onVelocidad();
						p.pisado = true;
						particulasChispas.Play();
					}
					if(p.tipo == Placa.Tipo.Time && !p.pisado && !personajeControles.saltando) {
						Logros.Notifica(Logros.Logro.SlowMotion);
						if(onTime != null)
							onTime();
						p.pisado = true;
					}
					// Caida is notified on every step spent on a fake plate. tiempoFake grows only
					// over consecutive fake-plate steps, and any other hit clears it. At a 0.02 s
					// step, the fourth step reaches 0.08 and kills the bike.
					if(p.tipo == Placa.Tipo.Fake && !personajeControles.saltando) {
						Logros.Notifica(Logros.Logro.Caida);
						tiempoFake += Time.fixedDeltaTime;
						if(tiempoFake >= 0.07f && !inmune && !_muerto) {
							_muerto = true;
							p.Explota ();
							Explota ();
							if(onMuere != null)
								onMuere();
						}
					} else {
						tiempoFake = 0;
					}
					suelo = true;
					tiempoFuera = 0;
				} else if(!personajeControles.saltando) {
					suelo = false;
					tiempoFuera += Time.fixedDeltaTime;
				}
			} else if(!personajeControles.saltando) {
				suelo = false;
				tiempoFuera += Time.fixedDeltaTime;
			}
			// 0.15 s is roughly eight 0.02 s steps. The backing fields are written directly so the
			// corriendo setter does not restart the bob. The bob loop is then stopped and the bike
			// dropped down and forward. _cayendo keeps this from firing twice.
			if(tiempoFuera >= 0.15f && !inmune && !_muerto && !_cayendo) {
				_cayendo = true;
				_corriendo = false;
				cola.SetActive(false);
				iTween.Stop(gameObject);
				iTween.MoveTo(gameObject,iTween.Hash("y",-45,"z",55,"time",0.5f,"easetype","easeOutQuad","islocal",true,"ignoretimescale",true));
				StartCoroutine(MuereConRetraso());
			}
		}
	}
	
	/// <summary>
	/// The short delay lets the fall tween start before the bike hides and listeners learn of the
	/// death.
	/// </summary>
	IEnumerator MuereConRetraso () {
		yield return new WaitForSeconds(0.05f);
		Sonidos.Play(Sonidos.Pistas.Muerte);
		Explota();
		if(onMuere != null)
			onMuere();
	}

	void OnGUI () {
		if(General.DEBUG_MODE) {
			GUI.Label (new Rect(10,150,200,20),corriendo.ToString());
			GUI.Label (new Rect(10,250,200,20),inmune?"GOD MODE":"normal mode");
		}
	}
	
	/// <summary>
	/// Shows the model again but leaves the tail hidden; setting corriendo to true shows it.
	/// </summary>
	public void Reset () {
		moto.SetActive(true);
		_muerto = false;
		_cayendo = false;
	}

	void Explota () {
		moto.SetActive(false);
		cola.SetActive(false);
		particulas.Play();
	}
	
	/// <summary>
	/// While jumping, the bike alternates between -16.75 and -17; on the ground, between -18.25 and
	/// -18. The exact float comparisons hold because each value comes back unchanged through
	/// oncompleteparams.
	/// </summary>
	void SubeBaja (float ultimo) {
		float nuevaY = 0;
		if(personajeControles.saltando) {
			nuevaY = (ultimo == -18.25f || ultimo == -16.75f)? -17 : -16.75f;
		} else {
			nuevaY = (ultimo == -18.25f || ultimo == -16.75f)? -18 : -18.25f;
		}
		iTween.MoveTo(gameObject,iTween.Hash("y",nuevaY,"time",0.2f,"islocal",true,"easetype","easeInOutSine","oncompletetarget",gameObject,"oncompleteparams",nuevaY,"oncomplete","SubeBaja"));
	}
}
