/*
 * Main menu. Three buttons report their choice through onClick. Muestra slides the buttons and
 * logo in or out with iTween and reports the finished direction through onMostrar. The OffGame
 * track plays on start.
 */
using UnityEngine;

public class PantallaPrincipal : MonoBehaviour
{
	#region Constructora

	public enum Botones
	{
		Comandos,
		Jugar,
		Opciones
	}

	public delegate void OnClickDelegate(Botones opcion);
	public delegate void OnMostrarDelegate(bool muestra);
	public OnClickDelegate onClick;
	public OnMostrarDelegate onMostrar;

	private bool _animando;
	private GameObject logoJuego;
	
	private Boton botonComandos;
	private Boton botonJugar;
	private Boton botonOpciones;

	/// <summary>
	/// Public, so other code can read or force the lock that Muestra checks.
	/// </summary>
	public bool animando
	{
		get { return _animando; }
		set { _animando = value; }
	}
	#endregion
	
	#region Métodos

	private void Awake()
	{
		animando = false;
		logoJuego = transform.Find("Logo Motor Speed").gameObject;

		botonComandos = transform.Find("Principal Boton Comandos").GetComponent<Boton>();
		botonJugar = transform.Find("Principal Boton Jugar").GetComponent<Boton>();
		botonOpciones = transform.Find("Principal Boton Opciones").GetComponent<Boton>();

		ConfiguraAcciones();
	}

	private void Start()
	{
		Sonidos.Play(Sonidos.Pistas.OffGame, 0);
	}

	private void ConfiguraAcciones()
	{
		// Clicks ignore animando, so they reach onClick even during a slide.
		botonComandos.onMouseUp = delegate()
		{
			if (onClick != null)
			{
				onClick(Botones.Comandos);
			}
		};
		botonJugar.onMouseUp = delegate()
		{
			if (onClick != null)
			{
				onClick(Botones.Jugar);
			}
		};
		botonOpciones.onMouseUp = delegate()
		{
			if (onClick != null)
			{
				onClick(Botones.Opciones);
			}
		};
	}

	public void Muestra(bool mostrar)
	{
		// A call made during a slide is dropped, not queued, so a show requested while hiding is
		// lost.
		if (!animando)
		{
			animando = true;

			if (mostrar)
			{
				// When shown, the buttons sit at y -272 and the logo at 0. When hidden, the
				// buttons drop to -422 and the logo rises to 800. Each move takes 0.5 s.
				iTween.MoveTo(botonComandos.gameObject, iTween.Hash("y", -272, "time", 0.5f, "ignoretimescale", true));
				iTween.MoveTo(botonJugar.gameObject, iTween.Hash("y", -272, "time", 0.5f, "ignoretimescale", true));
				iTween.MoveTo(botonOpciones.gameObject, iTween.Hash("y", -272, "time", 0.5f, "ignoretimescale", true));

				// Only the logo tween reports completion, and it carries mostrar to
				// MostrarComplete.
				iTween.MoveTo(logoJuego, iTween.Hash("y", 0, "time", 0.5f, "ignoretimescale", true, "oncompletetarget", gameObject, "oncomplete", "MostrarComplete", "oncompleteparams", mostrar));
			}
			else
			{
				iTween.MoveTo(botonComandos.gameObject, iTween.Hash("y", -422, "time", 0.5f, "ignoretimescale", true));
				iTween.MoveTo(botonJugar.gameObject, iTween.Hash("y", -422, "time", 0.5f, "ignoretimescale", true));
				iTween.MoveTo(botonOpciones.gameObject, iTween.Hash("y", -422, "time", 0.5f, "ignoretimescale", true));

				iTween.MoveTo(logoJuego, iTween.Hash("y", 800, "time", 0.5f, "ignoretimescale", true, "oncompletetarget", gameObject, "oncomplete", "MostrarComplete", "oncompleteparams", mostrar));
			}
		}
	}

	private void MostrarComplete(bool muestra)
	{
		animando = false;

		if(onMostrar != null)
		{
			onMostrar(muestra);
		}
	}

	#endregion
}
