/*
 * Pause panel that slides in and out with iTween and turns button clicks into callbacks. Each
 * button plays a click and acts only while no slide runs. Continue, menu and commands raise their
 * callbacks. Sound and music flip their own state and copy it into Preferencias. Mostrar starts
 * the slide, and MostrarComplete reports its end.
 */
using UnityEngine;

public class PantallaPausa : MonoBehaviour
{
	#region Constructora
	
	public delegate void OnPantallaPausaMostrada();
	public OnPantallaPausaMostrada onMostrada;
	public delegate void OnPantallaPausaOcultada();
	public OnPantallaPausaOcultada onOcultada;

	public delegate void OnPantallaPausaContinuar();
	public OnPantallaPausaContinuar onContinuar;
	public delegate void OnPantallaPausaMenu();
	public OnPantallaPausaMenu onMenu;
	public delegate void OnPantallaPausaComandos();
	public OnPantallaPausaComandos onComandos;

	private Boton botonContinuar;
	private Boton botonMenu;
	private Boton botonComandos;
	private BotonSwitch botonSonido;
	private BotonSwitch botonMusica;
	private Boton botonPantallaCompleta;
	private bool animando;

	#endregion
	
	#region Métodos

	private void Awake()
	{
		botonContinuar = transform.Find("Boton Continuar").GetComponent<Boton>();
		botonMenu = transform.Find("Boton Menu").GetComponent<Boton>();
		botonComandos = transform.Find("Boton Comandos").GetComponent<Boton>();
		botonSonido = transform.Find("Boton Sonido").GetComponent<BotonSwitch>();
		botonMusica = transform.Find("Boton Musica").GetComponent<BotonSwitch>();
		botonPantallaCompleta = transform.Find("Boton Pantalla Completa").GetComponent<Boton>();

		// Outside the web player, the fullscreen button is hidden and the sound and music buttons
		// move 50 units right into its space.
		if (General.PLATAFORMA != General.Plataformas.WebPlayer)
		{
			botonPantallaCompleta.gameObject.SetActive(false);
			botonSonido.transform.localPosition += new Vector3(50, 0, 0);
			botonMusica.transform.localPosition += new Vector3(50, 0, 0);
		}
		
		ConfiguraAcciones();
	}

	private void ConfiguraAcciones()
	{
		botonContinuar.onMouseUp = delegate()
		{
			// animando starts false, so buttons work before the first Mostrar. Clicks don't set
			// it, so each repeated click raises the callback again until Mostrar runs.
			if (!animando)
			{
				Sonidos.Play(Sonidos.Pistas.Click, 0f);
				if(onContinuar != null)
				{
					onContinuar();
				}
			}
		};
		botonMenu.onMouseUp = delegate()
		{
			if (!animando)
			{
				Sonidos.Play(Sonidos.Pistas.Click, 0f);
				if(onMenu != null)
				{
					onMenu();
				}
			}
		};
		botonComandos.onMouseUp = delegate()
		{
			if (!animando)
			{
				Sonidos.Play(Sonidos.Pistas.Click, 0f);
				if(onComandos != null)
				{
					onComandos();
				}
			}
		};
		botonSonido.onMouseUp = delegate()
		{
			if (!animando)
			{
				Sonidos.Play(Sonidos.Pistas.Click, 0f);
				// The button flips first, and its new state is then copied, so the button and
				// Preferencias match.
				botonSonido.SetEstado(!botonSonido.estado);
				Preferencias.sonido = botonSonido.estado;
			}
		};
		botonMusica.onMouseUp = delegate()
		{
			if (!animando)
			{
				Sonidos.Play(Sonidos.Pistas.Click, 0f);
				botonMusica.SetEstado(!botonMusica.estado);
				Preferencias.musica = botonMusica.estado;
			}
		};
		botonPantallaCompleta.onMouseUp = delegate()
		{
			if (!animando)
			{
				Sonidos.Play(Sonidos.Pistas.Click, 0f);
				Preferencias.SwitchFullScreen();
			}
		};
	}

	public void Mostrar(bool muestra)
	{
		animando = true;

		if(muestra)
		{
			// The toggles show the inverse of the silence flags, so silenced sound shows as off.
			botonSonido.SetEstado(!Sonidos.silencioSonidos);
			botonMusica.SetEstado(!Sonidos.silencioMusica);
		}

		// y 0 is on screen and -800 is off it. oncompleteparams hands muestra to MostrarComplete
		// to pick which callback to raise.
		iTween.MoveTo(gameObject, iTween.Hash("y", muestra ? 0f : -800f, "time", 0.5f, "oncomplete", "MostrarComplete", "oncompleteparams", muestra, "ignoretimescale", true));
	}

	private void MostrarComplete(bool muestra)
	{
		animando = false;

		if (muestra)
		{
			if (onMostrada != null)
			{
				onMostrada();
			}
		}
		else
		{
			if (onOcultada != null)
			{
				onOcultada();
			}
		}

	}

	#endregion
}
