/*
 * Game-over panel that shows the distance reached. Muestra(true) runs a chain of iTween steps,
 * each started from the previous step's oncomplete: the background fades in, the scoreboard drops,
 * metros counts up and the buttons rise, then onMostrada fires. Muestra(false) slides everything
 * out, fades the background and raises onOcultada. While animando is set, it blocks the repeat and
 * menu actions from buttons and from the R and Escape keys.
 */
using UnityEngine;

public class PantallaFinal : MonoBehaviour
{
	#region Constructora

	public delegate void OnPantallaFinalMostrada();
	public OnPantallaFinalMostrada onMostrada;
	public delegate void OnPantallaFinalOcultada();
	public OnPantallaFinalOcultada onOcultada;
	public delegate void OnBotonMenuDelegado();
	public OnBotonMenuDelegado onBotonMenu;
	public delegate void OnBotonRepetirDelegado();
	public OnBotonRepetirDelegado onBotonRepetir;

	private GameObject fondo;
	private GameObject marcador;
	private Boton botonMenu;
	private Boton botonRepetir;
	private TextMesh textoMetros;
	/// <summary>
	/// Set this before the count-up starts, since ActualizaMetrosUpdate reads it on each frame of
	/// that tween.
	/// </summary>
	private int _metros;
	private bool animando;

	public int metros
	{
		get { return _metros; }
		set { _metros = value; }
	}
	#endregion

	#region Métodos

	private void Awake()
	{
		fondo = transform.Find("Fondo").gameObject;
		marcador = transform.Find("Marcador").gameObject;
		botonMenu = transform.Find("Boton Menu").GetComponent<Boton>();
		botonRepetir = transform.Find("Boton Repetir").GetComponent<Boton>();
		textoMetros = marcador.transform.Find("Texto Metros").GetComponent<TextMesh>();

		fondo.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
		// Input stays blocked from creation until MuestraComplete ends the first show.
		animando = true;

		ConfiguraAcciones();
	}

	private void ConfiguraAcciones()
	{
		botonMenu.onMouseUp = delegate()
		{
			if (onBotonMenu != null && !animando)
			{
				// Set before the callback so that another click or key press during the caller's
				// response is ignored.
				animando = true;
				onBotonMenu();
			}
		};

		botonRepetir.onMouseUp = delegate()
		{
			if (onBotonRepetir != null && !animando)
			{
				animando = true;
				onBotonRepetir();
			}
		};
	}

	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.R) && !animando)
		{
			if(onBotonRepetir != null)
			{
				animando = true;
				onBotonRepetir();
			}
		}

		if(Input.GetKeyDown(KeyCode.Escape) && !animando)
		{
			if(onBotonMenu != null)
			{
				animando = true;
				onBotonMenu();
			}
		}
	}

	public void Muestra(bool mostrar)
	{
		if(mostrar)
		{
			textoMetros.text = "0";
			animando = true;

			Sonidos.Play(Sonidos.Pistas.Cartela1, 0);
			
			// ignoretimescale keeps the tweens running at Time.timeScale 0. The oncomplete methods
			// are looked up by name, so renaming any of them stops the chain.
			iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.5f, "onupdate", "FadeFondoUpdate", "oncomplete", "MuestraDelay", "ignoretimescale", true));
		}
		else
		{
			animando = true;

			iTween.MoveTo(botonRepetir.gameObject, iTween.Hash("y", -450f, "time", 0.5f, "ignoretimescale", true));
			iTween.MoveTo(botonMenu.gameObject, iTween.Hash("y", -450f, "time", 0.5f, "oncompletetarget", gameObject, "ignoretimescale", true));
			// Only the scoreboard tween has oncomplete. All three tweens take 0.5 s, so the
			// buttons are already out when the fade starts.
			iTween.MoveTo(marcador, iTween.Hash("y", 550f, "time", 0.5f, "oncompletetarget", gameObject, "oncomplete", "OcultaDelay", "ignoretimescale", true));
		}
	}

	private void FadeFondoUpdate(float paso)
	{
		fondo.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, paso);
	}

	private void MuestraDelay()
	{
		iTween.MoveTo(marcador, iTween.Hash("y", 0f, "time", 0.5f, "oncompletetarget", gameObject, "oncomplete", "ActualizaMetros", "ignoretimescale", true));
	}

	private void OcultaDelay()
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.5f, "onupdate", "FadeFondoUpdate", "oncomplete", "OcultaComplete", "ignoretimescale", true));
	}

	private void OcultaComplete()
	{
		animando = false;

		if (onOcultada != null)
		{
			onOcultada();
		}
	}

	private void ActualizaMetros()
	{
		Sonidos.Play(Sonidos.Pistas.Contador, 0);
		Sonidos.Play(Sonidos.Pistas.Cartela2, 1.5f);
		// easeOutCirc makes the counter climb quickly at first and then slow near the final value.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.6f, "easetype", "easeOutCirc", "onupdate", "ActualizaMetrosUpdate", "oncomplete", "ActualizaMetrosComplete", "ignoretimescale", true));
	}

	private void ActualizaMetrosUpdate(float paso)
	{
		// With metros 250, paso 0.5 shows 125, and paso 0.001 shows 1 because CeilToInt rounds a
		// positive fraction up.
		textoMetros.text = Mathf.CeilToInt(paso * metros).ToString();
	}

	private void ActualizaMetrosComplete()
	{
		iTween.MoveTo(botonRepetir.gameObject, iTween.Hash("y", -250f, "time", 0.5f, "ignoretimescale", true));
		iTween.MoveTo(botonMenu.gameObject, iTween.Hash("y", -250f, "time", 0.5f, "oncompletetarget", gameObject, "oncomplete", "MuestraComplete", "ignoretimescale", true));
	}

	private void MuestraComplete()
	{
		animando = false;

		if (onMostrada != null)
		{
			onMostrada();
		}
	}

	#endregion
}
