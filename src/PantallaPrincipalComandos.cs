/*
 * Instructions screen over a fading background. Muestra slides the instructions and back button in
 * or out and fades the background. The back-button tween's completion ends the transition, sets
 * activa and raises onMostrar or onOcultar. While activa is set, Update turns arrow keys or the
 * ControlesMoviles zones into slide moves, and Escape or A into onBotonAtras.
 */
using UnityEngine;

public class PantallaPrincipalComandos : MonoBehaviour
{
	#region Constructora

	public delegate void OnMostrarDelegado();
	public OnMostrarDelegado onMostrar;
	public delegate void OnOcultarDelegado();
	public OnOcultarDelegado onOcultar;
	public delegate void OnBotonAtrasDelegado();
	public OnBotonAtrasDelegado onBotonAtras;

	private GameObject fondo;
	private Instrucciones instrucciones;
	private Boton botonAtras;
	private bool animando;
	private bool activa;

	#endregion

	#region Métodos

	private void Awake()
	{
		animando = false;
		activa = false;
		fondo = transform.Find("Fondo").gameObject;
		instrucciones = transform.Find("Instrucciones").GetComponent<Instrucciones>();
		botonAtras = transform.Find("Boton Atras").GetComponent<Boton>();

		ConfiguraAcciones();
	}

	private void Start()
	{
		fondo.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
		// The background starts transparent and disabled until the first show.
		fondo.SetActive(false);
	}

	private void Update()
	{
		if(activa)
		{
			if (Input.GetKeyUp(KeyCode.LeftArrow) || ControlesMoviles.zonaIzquierda)
			{
				instrucciones.MueveDiapositiva(-1);
			}
			if (Input.GetKeyUp(KeyCode.RightArrow) || ControlesMoviles.zonaDerecha)
			{
				instrucciones.MueveDiapositiva(1);
			}
			if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.A))
			{
				if(onBotonAtras != null)
				{
					onBotonAtras();
				}
			}
		}
	}

	private void ConfiguraAcciones()
	{
		botonAtras.onMouseUp = delegate()
		{
			if (!animando && onBotonAtras != null)
			{
				onBotonAtras();
			}
		};
	}

	public void Muestra(bool mostrar, bool ingame = false)
	{
		if (!animando)
		{
			animando = true;

			if (mostrar)
			{
				fondo.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
				fondo.SetActive(true);
			}
			else
			{
				// Input stops as soon as hiding begins, not when it ends.
				activa = false;
			}

			// Deslizar menú comandos desde arriba y deshabilitar acceso a instrucciones hasta que el menú esté arriba a 0
			iTween.MoveTo(instrucciones.gameObject, iTween.Hash("y", mostrar ? 0f : 575f, "time", 0.5f, "delay", mostrar ? 0.15f : 0f, "islocal", true, "ignoretimescale", true));
			// When showing, both slides wait 0.15 s so the background fade leads. When hiding, the
			// fade waits 0.15 s instead.
			iTween.MoveTo(botonAtras.gameObject, iTween.Hash("y", mostrar ? -280f : -420f, "time", 0.5f, "delay", mostrar ? 0.15f : 0f, "islocal", true, "ignoretimescale", true, "oncompletetarget", gameObject, "oncompleteparams", mostrar, "oncomplete", "MuestraComplete"));

			// Alpha runs 0 to 1 on show (0 to 0.5 in game) and 1 to 0 on hide (0.5 to 0 in game).
			// Hiding therefore starts from the shown alpha only when ingame matches the value used
			// when showing.
			iTween.ValueTo(gameObject, iTween.Hash("from", mostrar ? 0f : ingame ? 0.5f : 1f, "to", mostrar ? ingame ? 0.5f : 1f : 0f, "time", 0.25f, "delay", mostrar ? 0f : 0.15f, "islocal", true, "ignoretimescale", true, "onupdatetarget", gameObject, "onupdate", "FondoUpdate"));
		}
	}

	private void MuestraComplete(bool mostrar)
	{
		if (mostrar)
		{
			activa = true;
			animando = false;
			if(onMostrar != null)
			{
				onMostrar();
			}
		}
		else
		{
			fondo.SetActive(false);
			animando = false;
			if (onOcultar != null)
			{
				onOcultar();
			}
		}
	}

	private void FondoUpdate(float paso)
	{
		fondo.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, paso);
	}

	#endregion
}
