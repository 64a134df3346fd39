/*
 * Root controller that finds the interface and sound components in its hierarchy and sends a start
 * design event through GA.API. On the web platform it also initializes MiniJuegos. PLATAFORMA is
 * the static value the other scripts check.
 */
using UnityEngine;

public class General : MonoBehaviour {
	
	public enum Plataformas {
		Debug,
		WebPlayer,
		iOS,
		Android
	}
	
	public static bool DEBUG_MODE;
	public static Plataformas PLATAFORMA = Plataformas.Android;
	
	private Interfaz interfaz;
	private Sonidos sonidos;
	
	private bool _animando;
	
	void Awake() {
		interfaz = (Interfaz) transform.Find ("Interfaz").GetComponent<Interfaz>();
		sonidos = (Sonidos) interfaz.transform.Find ("Sonidos").GetComponent<Sonidos>();
		animando = false;
	}
	
	void Start() {
		// DATOS DE EMPIEZO
		GA.API.Design.NewEvent ("JuegoIniciado:" + General.PLATAFORMA);
		
		
		if (General.PLATAFORMA == Plataformas.WebPlayer)
			MiniJuegos.Inicializa(gameObject, "YOUR_GAME_ID");
	}
	
	void Update() {
		// Holding 1 and 8 and then pressing 9 toggles DEBUG_MODE.
		if (Input.GetKey(KeyCode.Alpha1) && Input.GetKey(KeyCode.Alpha8) && Input.GetKeyDown(KeyCode.Alpha9)) {
			DEBUG_MODE = !DEBUG_MODE;
		}
	}
	
	public bool animando {
		get { return _animando; }
		set { _animando = value; }
	}
}
