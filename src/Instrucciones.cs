/*
 * Three-slide instructions panel with dot buttons that jump to a given slide. A move fades the
 * current image out, swaps the image and the dot indicator at the midpoint, then fades back in.
 * The animando flag blocks new moves until the fade-in ends. The first slide's image depends on
 * the platform: the desktop image on the web, the mobile image elsewhere.
 */
using UnityEngine;

public class Instrucciones : MonoBehaviour {
	
	// TEXTURAS
	
	public Sprite instrucciones1Mobile;
	public Sprite instrucciones1Desktop;
	public Sprite instrucciones2;
	public Sprite instrucciones3;
	
	public Sprite punto1;
	public Sprite punto2;
	public Sprite punto3;
	
	// REFERENCIAS
	
	private SpriteRenderer spriteInstrucciones;
	private SpriteRenderer spritePuntos;
	
	private Boton botonPunto1;
	private Boton botonPunto2;
	private Boton botonPunto3;
	
	/// <summary>
	/// Current slide, from 1 to 3.
	/// </summary>
	private int pantalla;
	private bool animando;
	
	// MÉTODOS PRINCIPALES ///////////////////////////////////////////

	void Awake() {
		pantalla = 1;
		animando = false;

		spriteInstrucciones = (SpriteRenderer) transform.Find ("Comandos Instrucciones").GetComponent<SpriteRenderer>();
		spritePuntos = (SpriteRenderer) transform.Find ("Puntos").GetComponent<SpriteRenderer>();

		if (General.PLATAFORMA == General.Plataformas.WebPlayer)
			spriteInstrucciones.sprite = instrucciones1Desktop;

		if (General.PLATAFORMA != General.Plataformas.WebPlayer)
			spriteInstrucciones.sprite = instrucciones1Mobile;
		
		spritePuntos.sprite = punto1;
		
		botonPunto1 = (Boton) transform.Find ("Punto 1").GetComponent<Boton>();
		botonPunto2 = (Boton) transform.Find ("Punto 2").GetComponent<Boton>();
		botonPunto3 = (Boton) transform.Find ("Punto 3").GetComponent<Boton>();
		
		ConfiguraAcciones();
	}
	
	
	// MÉTODOS PRIVADOS
	
	private void ConfiguraAcciones() {
		// Each dot passes its own slide number minus the current slide, and MueveDiapositiva adds
		// the current slide back to land on that dot's slide. For example, on slide 3, dot 1
		// passes -2.
		botonPunto1.onMouseUp = () => {
			Sonidos.Play(Sonidos.Pistas.Click);
			MueveDiapositiva(1-pantalla);
		};
		botonPunto2.onMouseUp = () => {
			Sonidos.Play(Sonidos.Pistas.Click);
			MueveDiapositiva(2-pantalla);
		};
		botonPunto3.onMouseUp = () => {
			Sonidos.Play(Sonidos.Pistas.Click);
			MueveDiapositiva(3-pantalla);
		};
	}
	
	// MÉTODOS PÚBLICOS
	
	public void MueveDiapositiva(int sentido) {
		
		if (!animando) {
			animando = true;
			int siguiente = pantalla + sentido;
			// Out-of-range targets wrap around: +1 from slide 3 goes to slide 1, and -1 from slide
			// 1 goes to slide 3.
			if (siguiente > 3)
				siguiente = 1;
			if (siguiente < 1)
				siguiente = 3;
		
			iTween.ValueTo(gameObject, iTween.Hash(
				"from", 1f,
				"to", 0f,
				"time", 0.15f,
				"ignoretimescale", true,
				"onupdatetarget", gameObject,
				"onupdate", "DiapositivaFade",
				"oncompletetarget", gameObject,
				"oncompleteparams", siguiente,
				"oncomplete", "DiapositivaFadeCompleta"));
		}
	}
	
	private void DiapositivaFade(float paso) {
		spriteInstrucciones.color = new Color(1, 1, 1, paso);
	}
	
	private void DiapositivaFadeCompleta(int destino) {
		// The same completion handler ends both fades. A positive destino means the fade-out has
		// finished, so the content is swapped and a fade-in starts with parameter 0. The 0 that
		// comes back when the fade-in ends releases animando. Clicking the dot for the current
		// slide passes 0 as the move, so the panel fades out and back in on the same slide.
		if (destino > 0) {
			
			if (destino == 1) {
				if (General.PLATAFORMA == General.Plataformas.WebPlayer)
					spriteInstrucciones.sprite = instrucciones1Desktop;
				
				if (General.PLATAFORMA != General.Plataformas.WebPlayer)
					spriteInstrucciones.sprite = instrucciones1Mobile;
				
				spritePuntos.sprite = punto1;
			}
			else if (destino == 2) {
				spriteInstrucciones.sprite = instrucciones2;
				spritePuntos.sprite = punto2;
			}
			else if (destino == 3) {
				spriteInstrucciones.sprite = instrucciones3;
				spritePuntos.sprite = punto3;
			}
			
			iTween.ValueTo(gameObject, iTween.Hash(
				"from", 0f,
				"to", 1f,
				"time", 0.15f,
				"ignoretimescale", true,
				"onupdatetarget", gameObject,
				"onupdate", "DiapositivaFade",
				"oncompletetarget", gameObject,
				"oncompleteparams", 0,
				"oncomplete", "DiapositivaFadeCompleta"));
			
			pantalla = destino;
		}
		else
			animando = false;
	}
}
