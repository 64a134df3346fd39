using UnityEngine;

/// <summary>
/// Game flow: joins the menu screens, the countdown, the rider, the track, the score, the record and
/// the achievements. The state says where Escape and each screen's buttons act.
/// </summary>
public class Interfaz : MonoBehaviour {

	enum Estado {
		Menu,
		Comandos,
		Opciones,
		Salir,
		Inicio,			// menu hiding and countdown
		Jugando,
		Pausa,
		PausaComandos,
		Muerto,			// between onMuereInmediato and onMuere
		Final			// final screen up or hiding
	}

	// REFERENCIAS

	public PersonajeGuiado personaje;
	public Recorrido recorrido;

	private PantallaPrincipal pantallaPrincipal;
	private PantallaPrincipalComandos pantallaComandos;
	private PantallaPrincipalOpciones pantallaOpciones;
	private PantallaSalir pantallaSalir;
	private PantallaPausa pantallaPausa;
	private PantallaFinal pantallaFinal;
	private Contador contador;

	private Estado estado;
	private bool repetir;
	private bool lento;
	// Time scale of the run (0.5 in slow motion), given back when the pause ends.
	private float escala = 1f;

	// MÉTODOS PRINCIPALES

	void Awake() {
		pantallaPrincipal = transform.Find("Pantalla Principal").GetComponent<PantallaPrincipal>();
		pantallaComandos = transform.Find("Pantalla Principal Comandos").GetComponent<PantallaPrincipalComandos>();
		pantallaOpciones = transform.Find("Pantalla Principal Opciones").GetComponent<PantallaPrincipalOpciones>();
		pantallaSalir = transform.Find("Pantalla Salir").GetComponent<PantallaSalir>();
		pantallaPausa = transform.Find("Pantalla Pausa").GetComponent<PantallaPausa>();
		// Inactive while hidden; its Awake runs at each first activation and leaves the delegates.
		pantallaFinal = transform.Find("Pantalla Final").GetComponent<PantallaFinal>();
		contador = transform.Find("Contador").GetComponent<Contador>();

		ConfiguraAcciones();
	}

	void Start() {
		MuestraMenu();
	}

	void Update() {
		// PantallaPrincipalComandos and PantallaFinal take their own keys.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (estado == Estado.Menu) {
				estado = Estado.Salir;
				pantallaSalir.Muestra(true);
			}
			else if (estado == Estado.Jugando) {
				estado = Estado.Pausa;
				Time.timeScale = 0f;
				pantallaPausa.Mostrar(true);
			}
		}

		// MARCADOR
		if (estado == Estado.Jugando)
			Marcador.voxels += Time.deltaTime * 140f / PersonajeGuiado.vel;
	}

	void ConfiguraAcciones() {
		// MENÚ PRINCIPAL
		pantallaPrincipal.onClick = delegate(PantallaPrincipal.Botones opcion) {
			// A click during the menu's own slide would be lost by its Muestra.
			if (estado != Estado.Menu || pantallaPrincipal.animando)
				return;
			if (opcion == PantallaPrincipal.Botones.Comandos) {
				estado = Estado.Comandos;
				pantallaComandos.Muestra(true);
			}
			else if (opcion == PantallaPrincipal.Botones.Opciones) {
				estado = Estado.Opciones;
				pantallaOpciones.Muestra(true);
			}
			else {
				estado = Estado.Inicio;
				pantallaPrincipal.Muestra(false);
			}
		};
		pantallaPrincipal.onMostrar = delegate(bool muestra) {
			if (!muestra)
				IniciaCarrera(false);
		};

		// COMANDOS (from the menu or from the pause)
		pantallaComandos.onBotonAtras = delegate() {
			pantallaComandos.Muestra(false, estado == Estado.PausaComandos);
		};
		pantallaComandos.onOcultar = delegate() {
			estado = estado == Estado.PausaComandos ? Estado.Pausa : Estado.Menu;
		};

		// OPCIONES
		pantallaOpciones.onBotonCerrar = delegate() {
			pantallaOpciones.Muestra(false);
		};
		pantallaOpciones.onOcultar = delegate() {
			estado = Estado.Menu;
		};

		// SALIR
		pantallaSalir.onSi = delegate() {
			Application.Quit();
		};
		pantallaSalir.onNo = delegate() {
			pantallaSalir.Muestra(false);
		};
		pantallaSalir.onOcultada = delegate() {
			estado = Estado.Menu;
		};

		// PAUSA
		pantallaPausa.onContinuar = delegate() {
			if (estado != Estado.Pausa)
				return;
			estado = Estado.Jugando;
			Time.timeScale = escala;
			pantallaPausa.Mostrar(false);
		};
		pantallaPausa.onComandos = delegate() {
			if (estado != Estado.Pausa)
				return;
			estado = Estado.PausaComandos;
			pantallaComandos.Muestra(true, true);
		};
		pantallaPausa.onMenu = delegate() {
			if (estado != Estado.Pausa)
				return;
			pantallaPausa.Mostrar(false);
			CortaSlow();
			Time.timeScale = 1f;
			personaje.Reset();
			Sonidos.Cambia(Sonidos.Pistas.OffGame);
			MuestraMenu();
		};

		// CONTADOR
		contador.onLlamaDelegado = delegate() {
			personaje.Arranca();
		};
		contador.onGo = delegate() {
			estado = Estado.Jugando;
			personaje.corriendo = true;
			Sonidos.Cambia(Sonidos.Pistas.InGame);
			contador.Muestra(false, 0f);
		};

		// PERSONAJE
		personaje.onTime = delegate() {
			IniciaSlow();
		};
		// A late death of a run left through the pause menu is ignored by the state checks.
		personaje.onMuereInmediato = delegate() {
			if (estado != Estado.Jugando)
				return;
			estado = Estado.Muerto;
			CortaSlow();
		};
		personaje.onMuere = delegate() {
			if (estado == Estado.Muerto)
				Muere();
		};

		// PANTALLA FINAL
		pantallaFinal.onBotonRepetir = delegate() {
			repetir = true;
			pantallaFinal.Muestra(false);
		};
		pantallaFinal.onBotonMenu = delegate() {
			repetir = false;
			pantallaFinal.Muestra(false);
		};
		pantallaFinal.onOcultada = delegate() {
			pantallaFinal.gameObject.SetActive(false);
			if (repetir) {
				IniciaCarrera(true);
			}
			else {
				personaje.Reset();
				MuestraMenu();
			}
		};
	}

	// MÉTODOS

	void MuestraMenu() {
		estado = Estado.Menu;
		pantallaPrincipal.Muestra(true);
	}

	void IniciaCarrera(bool repite) {
		estado = Estado.Inicio;
		recorrido.Reset();
		recorrido.Inicia();
		personaje.Reset();
		personaje.Inicia(repite);
		Marcador.voxels = 0;
		contador.Reset();
		// The intro camera waits 2 s (0.5 s on repeat) and runs 4 s; the countdown slides in for
		// 0.5 s, so it starts counting as the intro ends.
		contador.Muestra(true, (repite ? 0.5f : 2f) + 3.5f);
	}

	void Muere() {
		estado = Estado.Final;
		personaje.corriendo = false;
		Sonidos.Cambia(Sonidos.Pistas.OffGame);
		int metros = Mathf.FloorToInt(Marcador.voxels);

		// LOGROS
		int record = Preferencias.record;
		Logros.Notifica(Logros.Logro.Distancia, metros);
		if (record > 0) {
			if (metros > record)
				Logros.Notifica(Logros.Logro.RecordMan);
			if (metros >= 2 * record)
				Logros.Notifica(Logros.Logro.DobleONada);
			if (metros * 10 >= record * 9 && metros <= record)
				Logros.Notifica(Logros.Logro.EnBuscaDelTrono);
		}
		if (metros >= 1000)
			Logros.Notifica(Logros.Logro.Astral);
		if (metros >= 2500)
			Logros.Notifica(Logros.Logro.Sideral);
		if (metros >= 5000)
			Logros.Notifica(Logros.Logro.Interestelar);
		if (metros > record)
			Preferencias.record = metros;

		pantallaFinal.gameObject.SetActive(true);
		pantallaFinal.metros = metros;
		pantallaFinal.Muestra(true);
	}

	// CÁMARA LENTA

	void IniciaSlow() {
		if (!lento) {
			lento = true;
			escala = 0.5f;
			Time.timeScale = escala;
			Sonidos.BajaVolumen(true);
			personaje.zoom = true;
		}
		// Another Time tile restarts the 3 s of real time.
		iTween.Stop(gameObject);
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 3, "onupdate", "UpdateDummy", "oncomplete", "FinSlow", "ignoretimescale", true));
	}

	void UpdateDummy(float paso) {

	}

	/// <summary>
	/// End of the 3 s. While paused the scale stays 0 and escala keeps the 1 to give back.
	/// </summary>
	void FinSlow() {
		RestauraSlow(false);
	}

	/// <summary>
	/// Death and leaving the run end slow motion at once: the timer, the music fade and the loop.
	/// </summary>
	void CortaSlow() {
		if (lento) {
			iTween.Stop(gameObject);
			RestauraSlow(true);
			Sonidos.StopSlow();
		}
	}

	void RestauraSlow(bool inmediato) {
		lento = false;
		escala = 1f;
		if (Time.timeScale > 0f)
			Time.timeScale = escala;
		// The immediate raise silences and stops the slow-motion loop at once.
		Sonidos.BajaVolumen(false, inmediato);
		personaje.zoom = false;
	}
}
