/*
 * Runs an options bar over a fading background sprite. Muestra snaps the bar to its start height
 * and tweens it into or out of view over half a second while the background alpha fades alongside.
 * MuestraComplete then clears the busy flag and raises onMostrar or onOcultar. While animando is
 * set, further Muestra calls and all four button handlers do nothing. The sound and music switches
 * write Preferencias, whose setters also update the Sonidos mute flags that Muestra reads back
 * into the switches when showing.
 */
using UnityEngine;

public class PantallaPrincipalOpciones : MonoBehaviour {

    public delegate void OnMostrarDelegado();
    public OnMostrarDelegado onMostrar;
    public delegate void OnOcultarDelegado();
    public OnOcultarDelegado onOcultar;
    public delegate void OnBotonCerrarDelegado();
    public OnBotonCerrarDelegado onBotonCerrar;

    private GameObject fondoPantalla;
    private GameObject barra;
    private BotonSwitch botonSonido;
    private BotonSwitch botonMusica;
    private Boton botonPantallaCompleta;
    private Boton botonCerrar;

    public Camera camaraGUI;
    private float ancho;
    /// <summary>
    /// True from a Muestra call until its bar tween completes.
    /// </summary>
    private bool animando;
    
    void Awake() {
        fondoPantalla = transform.Find("Fondo").gameObject;
        barra = transform.Find("Barra").gameObject;
        botonSonido = transform.Find("Barra/Boton Sonido").GetComponent<BotonSwitch>();
        botonMusica = transform.Find("Barra/Boton Musica").GetComponent<BotonSwitch>();
        botonPantallaCompleta = transform.Find("Barra/Boton Pantalla Completa").GetComponent<Boton>();
        botonCerrar = transform.Find("Barra/Boton Cerrar").GetComponent<Boton>();

        // Outside WebPlayer the full-screen button is hidden and the sound and music buttons move
        // 55 units to the right.
        if (General.PLATAFORMA != General.Plataformas.WebPlayer) {
            botonPantallaCompleta.gameObject.SetActive(false);
            botonSonido.transform.localPosition += new Vector3(55f, 0f, 0f);
            botonMusica.transform.localPosition += new Vector3(55f, 0f, 0f);
        }

        animando = false;

        ConfiguraAcciones();
    }

    void Start() {
        // The background starts transparent and inactive so the first show fades in from alpha 0.
        fondoPantalla.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
        fondoPantalla.SetActive(false);

        // Half the view width in world units, since orthographicSize is half the view height:
        // 1280x720 pixels at size 360 gives 1280 * 0.5 = 640.
        ancho = camaraGUI.pixelWidth * (camaraGUI.orthographicSize / camaraGUI.pixelHeight);

        botonCerrar.transform.localPosition = new Vector3(ancho-80f, botonCerrar.transform.localPosition.y, botonCerrar.transform.localPosition.z);
    }

    public void Muestra(bool mostrar) {
        // A call made during an animation is dropped, not queued.
        if(!animando) {
            if(mostrar == true) {
                botonSonido.SetEstado(!Sonidos.silencioSonidos);
                botonMusica.SetEstado(!Sonidos.silencioMusica);
            }        
            animando = true;

            // Showing snaps the bar to y 500 and moves it to 0; hiding starts it from 0 and moves
            // it to -500, so both slide downward.
            barra.transform.localPosition = new Vector3(barra.transform.localPosition.x, mostrar ? 500f : 0f, barra.transform.localPosition.z);
            iTween.MoveTo(
                barra,
                iTween.Hash(
                    "y", mostrar ? 0f : -500f,
                    "time", 0.5f,
                    "easetype", "easeInOutCirc",
                    "islocal", true,
                    "ignoretimescale", true,
                    "oncompletetarget", gameObject,
                    "oncompleteparams", mostrar,
                    "oncomplete", "MuestraComplete"
                )
            );
            if(mostrar == true) {
                fondoPantalla.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
                fondoPantalla.SetActive(true);
            }
            // Tweens a value between 0 and 1 over the same half second and passes it to
            // FondoUpdate as the background alpha; ignoretimescale keeps both tweens running when
            // the time scale is 0.
            iTween.ValueTo(
                gameObject,
                iTween.Hash(
                    "from", mostrar ? 0f : 1f,
                    "to", mostrar ? 1f : 0f,
                    "time", 0.5f,
                    "islocal", true,
                    "ignoretimescale", true,
                    "onupdatetarget", gameObject,
                    "onupdate", "FondoUpdate"
                )
            );
        }
    }

    void FondoUpdate(float paso) {
        fondoPantalla.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, paso);
    }

    /// <summary>
    /// Gets mostrar back through oncompleteparams; animando is cleared before the callback, so a
    /// callback may call Muestra again at once, and hiding also deactivates the background.
    /// </summary>
    void MuestraComplete(bool mostrar) {
        if(mostrar == true) {
            animando = false;
            if(onMostrar != null)
                onMostrar();
        }
        else {
            fondoPantalla.SetActive(false);
            animando = false;
            if(onOcultar != null)
                onOcultar();
        }
    }

    void ConfiguraAcciones() {
        botonSonido.onMouseUp = delegate {
            if(!animando) {
                Sonidos.Play(Sonidos.Pistas.Click);
                // Flips the switch, then stores it through Preferencias.sonido, whose setter also
                // sets Sonidos.silencioSonidos to the opposite value.
                botonSonido.SetEstado(!botonSonido.estado);
                Preferencias.sonido = botonSonido.estado;
            }
        };
        botonMusica.onMouseUp = delegate {
            if(!animando) {
                Sonidos.Play(Sonidos.Pistas.Click);
                botonMusica.SetEstado(!botonMusica.estado);
                // Preferencias.musica also updates Sonidos.silencioMusica, which stops or starts
                // the off-game music.
                Preferencias.musica = botonMusica.estado;
            }
        };
        botonPantallaCompleta.onMouseUp = delegate {
            if(!animando) {
                Sonidos.Play(Sonidos.Pistas.Click);
                Preferencias.SwitchFullScreen();
            }
        };
        botonCerrar.onMouseUp = delegate {
            if(!animando) {
                Sonidos.Play(Sonidos.Pistas.Click);
                // Only raises onBotonCerrar; hiding the screen is left to the subscriber.
                if(onBotonCerrar != null)
                    onBotonCerrar();
            }
        };
    }
}
