/*
 * Slides a yes/no panel into or out of view and reports the outcome. Muestra tweens the object's y
 * to 0 or 800 over half a second, ignoring time scale, and MuestraComplete raises onMostrada or
 * onOcultada. Clicks on either button are ignored while animando is true; Muestra itself does not
 * check it.
 */
using UnityEngine;

public class PantallaSalir : MonoBehaviour {

    public delegate void OnPantallaSalirMostrada();
    public OnPantallaSalirMostrada onMostrada;

    public delegate void OnPantallaSalirOcultada();
    public OnPantallaSalirOcultada onOcultada;

    public delegate void OnPantallaSalirSi();
    public OnPantallaSalirSi onSi;

    public delegate void OnPantallaSalirNo();
    public OnPantallaSalirNo onNo;

    private Boton botonSi;
    private Boton botonNo;

    private bool animando;

    void Awake() {
        botonSi = transform.Find("Boton Si").GetComponent<Boton>();
        botonNo = transform.Find("Boton No").GetComponent<Boton>();

        ConfiguraAcciones();
    }

    void ConfiguraAcciones() {
        // Each button plays the click sound and only raises its callback; hiding the panel is left
        // to the subscriber.
        botonSi.onMouseUp = delegate {
            if(!animando) {
                Sonidos.Play(Sonidos.Pistas.Click);
                if(onSi != null)
                    onSi();        
            }
        };
        botonNo.onMouseUp = delegate {
            if(!animando) {
                Sonidos.Play(Sonidos.Pistas.Click);
                if(onNo != null)
                    onNo();
            }
        };
    }

    public void Muestra(bool mostrar) {
        animando = true;
        iTween.MoveTo(
            gameObject,
            iTween.Hash(
                "y", mostrar ? 0f : 800f,
                "time", 0.5f,
                "oncomplete", "MuestraComplete",
                "oncompleteparams", mostrar,
                "ignoretimescale", true
            )
        );
    }

    /// <summary>
    /// animando is cleared before either callback runs.
    /// </summary>
    void MuestraComplete(bool muestra) {
        animando = false;
        if(muestra == true) {
            if(onMostrada != null)
                onMostrada();
        }
        else {
            if(onOcultada != null)
                onOcultada();
        }
    }
}
