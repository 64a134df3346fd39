/*
 * Plays music and effects from named child AudioSources through static methods that forward to the
 * instance stored in Awake. Two music tracks, OffGame and InGame, are crossfaded by iTween value
 * tweens that call update methods by name. fadeando blocks a new off-game start or crossfade until
 * a tween completes. BajaVolumen lowers InGame to 0.3 while raising a slow-motion loop, and it
 * remembers that state so Cambia crossfades with a curve that also fades the loop.
 */
using UnityEngine;

public class Sonidos : MonoBehaviour {

    /// <summary>
    /// Play handles OffGame and the effect tracks but not InGame; Cambia treats every value other
    /// than OffGame as the in-game track.
    /// </summary>
    public enum Pistas {
        OffGame,
        InGame,

        Over,
        Click,
        Cartela1,
        Cartela2,
        Contador,
        SegundosTick,
        Muerte,
        PowerUp
    }

    private static bool _silencioMusica;
    private static bool _silencioSonidos;

    private bool _fadeando;
    private bool _audioBajado;
    
    AudioSource audioOffGame;
    AudioSource audioInGame;

    AudioSource audioOver;
    AudioSource audioClick;
    AudioSource audioCartela1;
    AudioSource audioCartela2;
    AudioSource audioContador;
    AudioSource audioSegundosTick;
    AudioSource audioMuerte;
    AudioSource audioSlow;
    AudioSource audioPowerUp;

    /// <summary>
    /// Play and Cambia do nothing while this is null; BajaVolumen, StopSlow and audioBajando use it
    /// unchecked and need an awakened instance.
    /// </summary>
    private static Sonidos instancia = null;


    void Awake() {
        instancia = this;
        
        audioOffGame = transform.Find("OffGame").GetComponent<AudioSource>();
        audioInGame = transform.Find("InGame").GetComponent<AudioSource>();

        audioOver = transform.Find("Over").GetComponent<AudioSource>();
        audioClick = transform.Find("Click").GetComponent<AudioSource>();
        audioCartela1 = transform.Find("Cartela 1").GetComponent<AudioSource>();
        audioCartela2 = transform.Find("Cartela 1").GetComponent<AudioSource>();
        audioContador = transform.Find("Contador").GetComponent<AudioSource>();
        audioSegundosTick = transform.Find("Segundos Tick").GetComponent<AudioSource>();
        audioMuerte = transform.Find("Muerte").GetComponent<AudioSource>();
        audioSlow = transform.Find("SlowMotion").GetComponent<AudioSource>();
        audioPowerUp = transform.Find("Power Up").GetComponent<AudioSource>();
    }

	public static void Play(Pistas pista, float espera = 0f) {
        if(instancia != null)
            instancia.PlayInstanciado(pista, espera);
	}
    public static void Cambia(Pistas pista) {
        if(instancia != null)
            instancia.CambiaInstanciado(pista);
    }
    public static void BajaVolumen(bool baja, bool inmediato = false) {
        instancia.BajaVolumenInstanciado(baja, inmediato);
    }

    private void BajaVolumenInstanciado(bool baja, bool inmediato) {
        // Recorded before either branch so a later Cambia picks the lowered crossfade curve.
        _audioBajado = baja;
        if(inmediato == true) {
            // Immediate mode sets final volumes at once: lowering plays the slow loop at full
            // volume unless effects are muted, and raising silences and stops it.
            audioInGame.volume = baja ? 0.3f : 1f;
            if(baja == false) {
                audioSlow.volume = 0f;
                audioSlow.Stop();
            }
            else {
                if(!silencioSonidos) {
                    if(!audioSlow.isPlaying) audioSlow.Play();
                    audioSlow.volume = 1f;
                }
            }
        }
        else {
            // Gradual mode starts the slow loop only when lowering; when raising, the tween fades
            // the loop out and stops it at completion.
            if(baja == true) {
                if(!audioSlow.isPlaying && !silencioSonidos) {
                    audioSlow.Play();
                }
            }
            // Lowering ends with FadeIngame(0.3), leaving InGame at 0.3 and the loop at 1; raising
            // ends with FadeInGameCorta(1), which stops the loop.
            iTween.ValueTo(
                gameObject,
                iTween.Hash(
                    "from", baja ? 1f : 0.3f,
                    "to", baja ? 0.3f : 1f,
                    "time", 0.5f,
                    "onupdate", "FadeIngame",
                    "oncomplete", baja ? "FadeIngame" : "FadeInGameCorta",
                    "oncompleteparams", baja ? 0.3f : 1f
                )
            );
        }
    }

    void FadeIngame(float paso) {
        audioInGame.volume = paso;
        // Slow-motion volume from in-game volume: at 0.3 it is 0.7/0.7 = 1; at 1 it is 0/0.7 = 0.
        audioSlow.volume = (0.7f-(paso-0.3f))/0.7f;
    }
    void FadeInGameCorta(float paso) {
        audioInGame.volume = paso;
        // At completion paso is 1, so InGame returns to full volume and the loop is stopped.
        audioSlow.volume = 1f-paso/0.3f;
        if(audioSlow.isPlaying) {
            audioSlow.Stop();
        }
    }

    private void PlayInstanciado(Pistas pista, float espera) {
        // OffGame starts only if it is not already playing, music is unmuted and no fade runs; it
        // starts at volume 0 after espera and fades to 1 over 0.3 s, and FadeaFin then clears
        // fadeando.
        if(pista==Pistas.OffGame && !audioOffGame.isPlaying && !silencioMusica && !fadeando) {
            audioOffGame.volume = 0f;
            audioOffGame.PlayDelayed(espera);
            fadeando = true;
            // The fade tween begins at once, not after espera.
            iTween.ValueTo(
                gameObject,
                iTween.Hash(
                    "from", 0f,
                    "to", 1f,
                    "time", 0.3f,
                    "onupdate", "FadeaOffGame",
                    "oncomplete", "FadeaFin",
                    "ignoretimescale", true
                )
            );
        }

        // Each effect plays only when sounds are unmuted, after espera seconds, on its own source.
        if(pista==Pistas.Over && !silencioSonidos)
            audioOver.PlayDelayed(espera);
        if(pista==Pistas.Click && !silencioSonidos)
            audioClick.PlayDelayed(espera);
        if(pista==Pistas.Cartela1 && !silencioSonidos)
            audioCartela1.PlayDelayed(espera);
        if(pista==Pistas.Cartela2 && !silencioSonidos)
            audioCartela2.PlayDelayed(espera);
        if(pista==Pistas.Contador && !silencioSonidos)
            audioContador.PlayDelayed(espera);
        if(pista==Pistas.SegundosTick && !silencioSonidos)
            audioSegundosTick.PlayDelayed(espera);
        if(pista==Pistas.Muerte && !silencioSonidos)
            audioMuerte.PlayDelayed(espera);
        if(pista==Pistas.PowerUp && !silencioSonidos)
            audioPowerUp.PlayDelayed(espera);
    }
    private void CambiaInstanciado(Pistas pista) {
        // Nothing happens while music is muted or another fade is running.
        if(!silencioMusica && !fadeando) {
            if(pista==Pistas.OffGame) {
                // An off-game track already near silence is reset to 0 and started if stopped; an
                // audible one keeps playing.
                if(audioOffGame.volume<0.1) audioOffGame.volume = 0f;
                if(!audioOffGame.isPlaying) audioOffGame.Play();
            }
            else {
                // InGame is silenced and started if needed; the tween below raises it from 0.
                audioInGame.volume = 0f;
                if(!audioInGame.isPlaying) audioInGame.Play();
            }
            // Groups as (OffGame with volume below 0.1) or InGame; other non-OffGame values run
            // the in-game fade without setting fadeando.
            if(pista==Pistas.OffGame && audioOffGame.volume < 0.1f || pista==Pistas.InGame) {
                fadeando = true;
            }
            
            if(_audioBajado == true) {
                // paso runs from 0 to 1 for OffGame and from 1 to 0 otherwise over 0.3 s; both
                // paths end in CambiaComplete.
                iTween.ValueTo(
                    gameObject,
                    iTween.Hash(
                        "from", pista==Pistas.OffGame ? 0f : 1f,
                        "to", pista==Pistas.OffGame ? 1f : 0f,
                        "time", 0.3f,
                        "onupdate", "CambiaBajadoUpdate",
                        "oncomplete", "CambiaComplete",
                        "oncompleteparams", pista,
                        "ignoretimescale", true
                    )
                );
            } else {
                iTween.ValueTo(
                    gameObject,
                    iTween.Hash(
                        "from", pista==Pistas.OffGame ? 0f : 1f,
                        "to", pista==Pistas.OffGame ? 1f : 0f,
                        "time", 0.3f,
                        "onupdate", "CambiaUpdate",
                        "oncomplete", "CambiaComplete",
                        "oncompleteparams", pista,
                        "ignoretimescale", true
                    )
                );
            }
        }
    }
    void CambiaUpdate(float paso) {
        audioOffGame.volume = paso;
        // Linear crossfade: paso 0.25 gives OffGame 0.25 and InGame 0.75.
        audioInGame.volume = 1f-paso;
    }
    void CambiaBajadoUpdate(float paso) {
        audioOffGame.volume = paso;
        // The lowered crossfade keeps InGame within 0.3 and fades the slow loop opposite OffGame:
        // paso 0.25 gives InGame 0.225 and the loop 0.75.
        audioInGame.volume = (1f-paso)*0.3f;
        audioSlow.volume = 1f-paso;
    }
    void CambiaComplete(Pistas pista) {
        fadeando = false;
    }
    void FadeaOffGame(float paso) {
        audioOffGame.volume = paso;
    }
    void FadeaFin() {
        fadeando = false;
    }

    public static void StopSlow() {
        if(instancia.audioSlow.isPlaying) instancia.audioSlow.Stop();
    }

    /* Getters & Setters */

    public static bool silencioMusica { get { return _silencioMusica; } set {
        // Only OffGame is stopped or started here; InGame is left as it is.
        _silencioMusica = value;
        if(instancia != null) {
            if(value == true) {
                if(instancia.audioOffGame.isPlaying)
                    instancia.audioOffGame.Stop();
            }
            else {
                if(!instancia.audioOffGame.isPlaying)
                    instancia.audioOffGame.Play();
            }


        }
    }}

    /// <summary>
    /// Only stores the flag; sounds already playing continue, and the flag is checked on the next
    /// play.
    /// </summary>
    public static bool silencioSonidos { get { return _silencioSonidos; } set { _silencioSonidos = value; } }

    public bool fadeando { get { return _fadeando; } set { _fadeando = value; } }

    /// <summary>
    /// Reads or writes the lowered state directly, without the volume changes BajaVolumen makes.
    /// </summary>
    public static bool audioBajando { get { return instancia._audioBajado; } set { instancia._audioBajado = value; } }
}
