/*
 * Keeps sound, music, the record and twelve achievement flags in static fields mirrored to
 * PlayerPrefs. Every property setter updates its field and writes its key at once, and Awake loads
 * each stored value through those same setters. Flags are stored as 1 or 0, and any other stored
 * int reads as false. The sonido and musica setters also set the Sonidos mute flags to the
 * opposite value, so loading preferences mutes or unmutes the audio.
 */
using UnityEngine;

public class Preferencias : MonoBehaviour {

    private static bool _sonido;
    private static bool _musica;

    private static int _record;

    private static bool _logroSlow;
    private static bool _logroCaida;
    private static bool _logroTurbo;
    private static bool _logroBiturbo;
    private static bool _logroPilotoAltura;
    private static bool _logroRecordMan;
    private static bool _logroDobleONada;
    private static bool _logroEnBuscaDelTrono;
    private static bool _logroAstral;
    private static bool _logroSideral;
    private static bool _logroInterestelar;
    private static bool _logroHyperloop;

    /// <summary>
    /// Loads the stored achievement flags, a missing one as not earned.
    /// </summary>
    void Awake() {
        // Missing achievement keys read as 0 and so as false; assigning through the properties
        // writes every flag back, creating absent keys as 0.
        logroSlow = PlayerPrefs.GetInt("prefLogroSlow") == 1;
        logroCaida = PlayerPrefs.GetInt("prefLogroCaida") == 1;
        logroTurbo = PlayerPrefs.GetInt("prefLogroTurbo") == 1;
        logroBiturbo = PlayerPrefs.GetInt("prefLogroBiturbo") == 1;
        logroPilotoAltura = PlayerPrefs.GetInt("prefLogroPilotoAltura") == 1;
        logroRecordMan = PlayerPrefs.GetInt("prefLogroRecordMan") == 1;
        logroDobleONada = PlayerPrefs.GetInt("prefLogroDobleONada") == 1;
        logroEnBuscaDelTrono = PlayerPrefs.GetInt("prefLogroEnBuscaDelTrono") == 1;
        logroAstral = PlayerPrefs.GetInt("prefLogroAstral") == 1;
        logroSideral = PlayerPrefs.GetInt("prefLogroSideral") == 1;
        logroInterestelar = PlayerPrefs.GetInt("prefLogroInterestelar") == 1;
        logroHyperloop = PlayerPrefs.GetInt("prefLogroHyperloop") == 1;



        // HasKey is checked because sound and music default to on, while GetInt on a missing key
        // returns 0.
        if(PlayerPrefs.HasKey("prefSonido"))
            sonido = PlayerPrefs.GetInt("prefSonido") == 1;
        else
            sonido = true;

        if(PlayerPrefs.HasKey("prefMusica"))
            musica = PlayerPrefs.GetInt("prefMusica") == 1;
        else
            musica = true;

        // Both branches go through the record setter, which logs and stores the value.
        if(PlayerPrefs.HasKey("prefRecord"))
            record = PlayerPrefs.GetInt("prefRecord");
        else
            record = 0;
    }

    /* Funciones */

    public static void SwitchFullScreen() {
        // Toggles whatever the current full-screen state is.
        Screen.fullScreen = !Screen.fullScreen;
    }

    /* Getters & Setters */

    public static bool sonido { get { return _sonido; } set {
        _sonido = value;
        PlayerPrefs.SetInt("prefSonido", value ? 1 : 0);
        // Stored true means sound on, so the Sonidos flag takes the inverse.
        Sonidos.silencioSonidos = !value;
    }}
    public static bool musica { get { return _musica; } set {
        _musica = value;
        PlayerPrefs.SetInt("prefMusica", value ? 1 : 0);
        // The silencioMusica setter also stops or starts the off-game music when a Sonidos
        // instance exists.
        Sonidos.silencioMusica = !value;
    }}
    public static int record { get { return _record; } set {        
        // Stores any value without comparing it to the old one, so deciding whether a score beats
        // the record is up to the caller.
        _record = value;
        Debug.Log("Seteando nuevo record : "+_record);
        PlayerPrefs.SetInt("prefRecord", _record);
    }}

    /// <summary>
    /// Each achievement setter stores its flag under prefLogro followed by its name; setting false
    /// also clears the stored flag to 0.
    /// </summary>
    public static bool logroSlow { get { return _logroSlow; } set { _logroSlow = value; PlayerPrefs.SetInt("prefLogroSlow", value ? 1 : 0); }}
    public static bool logroCaida { get { return _logroCaida; } set { _logroCaida = value; PlayerPrefs.SetInt("prefLogroCaida", value ? 1 : 0); }}
    public static bool logroTurbo { get { return _logroTurbo; } set { _logroTurbo = value; PlayerPrefs.SetInt("prefLogroTurbo", value ? 1 : 0); }}
    public static bool logroBiturbo { get { return _logroBiturbo; } set { _logroBiturbo = value; PlayerPrefs.SetInt("prefLogroBiturbo", value ? 1 : 0); }}
    public static bool logroPilotoAltura { get { return _logroPilotoAltura; } set { _logroPilotoAltura = value; PlayerPrefs.SetInt("prefLogroPilotoAltura", value ? 1 : 0); }}
    public static bool logroRecordMan { get { return _logroRecordMan; } set { _logroRecordMan = value; PlayerPrefs.SetInt("prefLogroRecordMan", value ? 1 : 0); }}
    public static bool logroDobleONada { get { return _logroDobleONada; } set { _logroDobleONada = value; PlayerPrefs.SetInt("prefLogroDobleONada", value ? 1 : 0); }}
    public static bool logroEnBuscaDelTrono { get { return _logroEnBuscaDelTrono; } set { _logroEnBuscaDelTrono = value; PlayerPrefs.SetInt("prefLogroEnBuscaDelTrono", value ? 1 : 0); }}
    public static bool logroAstral { get { return _logroAstral; } set { _logroAstral = value; PlayerPrefs.SetInt("prefLogroAstral", value ? 1 : 0); }}
    public static bool logroSideral { get { return _logroSideral; } set { _logroSideral = value; PlayerPrefs.SetInt("prefLogroSideral", value ? 1 : 0); }}
    public static bool logroInterestelar { get { return _logroInterestelar; } set { _logroInterestelar = value; PlayerPrefs.SetInt("prefLogroInterestelar", value ? 1 : 0); }}
    public static bool logroHyperloop { get { return _logroHyperloop; } set { _logroHyperloop = value; PlayerPrefs.SetInt("prefLogroHyperloop", value ? 1 : 0); }}
}
