/*
 * Drives the motorbike's intro and the camera framing. Inicia poses the bike and 3D camera, then
 * tweens them forward after a delay. Arranca uses two iTween value tweens as timers: one starts
 * the bike animation at one second, the other fires onArrancado at 2.6 seconds. ModoZoom switches
 * between a wide view and a zoomed view, either instantly or through a half-second tween whose
 * progress drives field of view, camera depth and vignette alpha together. ResetCamaraPosicion
 * restores the resting pose and forces the wide view, and both Start and Reset call it.
 */
using UnityEngine;

public class PersonajeCamara : MonoBehaviour {

	public delegate void OnArrancadoDelegate();
	public OnArrancadoDelegate onArrancado;
	
	public GameObject vinetaGameObject;

	Animator animacionMoto;
	GameObject camara3D;
	GameObject moto;
	SpriteRenderer vineta;

	bool animando;
	bool _modoZoom;
	bool animandoZoom = false;


	/// <summary>
	/// Children are found by exact name, so Awake throws if "Camara 3D", "Moto" or "Moto/Moto" is
	/// missing, or if vinetaGameObject is unassigned.
	/// </summary>
	void Awake () {
		camara3D = transform.Find("Camara 3D").gameObject;
		moto = transform.Find("Moto").gameObject;
		animacionMoto = moto.transform.Find("Moto").GetComponent<Animator>();
		vineta = vinetaGameObject.GetComponent<SpriteRenderer>();
	}
	
	void Start () {
		ResetCamaraPosicion();
		if(animacionMoto.gameObject.activeSelf)
			animacionMoto.SetBool("Arrancado", true);
	}
	
	public void Reset () {
		ResetCamaraPosicion();
		if(animacionMoto.gameObject.activeSelf)
			animacionMoto.SetBool("Arrancado", true);
	}
	
	/// <summary>
	/// Holds the bike on the first frame of START (speed 0) until IniciaAnimacion sets speed back
	/// to 1. All three tweens ignore time scale and share one delay, so with espera 2 they run from
	/// 2 s to 6 s.
	/// </summary>
	public void Inicia (float espera) {
		moto.transform.localPosition = new Vector3(5, -18.5f, 0);
		camara3D.transform.localPosition = new Vector3(0,0,20);
		camara3D.transform.localEulerAngles = new Vector3(30,0,0);
		
		animacionMoto.SetBool("Arrancado", false);
		animacionMoto.Play("START",0,0);
		animacionMoto.speed = 0;
		iTween.MoveTo(moto.gameObject,iTween.Hash("z",28,"time",4,"islocal",true,"delay",espera,"ignoretimescale",true));
		iTween.MoveTo(camara3D.gameObject,iTween.Hash("z",0,"time",4,"islocal",true,"delay",espera,"ignoretimescale",true));
		iTween.RotateTo(camara3D.gameObject,iTween.Hash("x",15,"time",4,"islocal",true,"delay",espera,"ignoretimescale",true));
	}
	
	public void Arranca (float espera) {
		iTween.MoveTo(camara3D.gameObject,iTween.Hash("z",8,"time",2.5f,"islocal",true,"delay",2,"ignoretimescale",true));
		// Both ValueTo tweens act only as timers. UpdateDummy discards their value, and their
		// oncomplete callbacks fire at 1 s and at 2.6 s.
		iTween.ValueTo(gameObject,iTween.Hash("from",0,"to",1,"time",1,"onupdate","UpdateDummy","oncomplete","IniciaAnimacion","ignoretimescale",true));
		iTween.ValueTo(gameObject,iTween.Hash("from",0,"to",1,"time",2.6f,"onupdate","UpdateDummy","oncomplete","ArrancaComplete","ignoretimescale",true));
	}

	/// <summary>
	/// Resumes the animator that Inicia froze and slides the bike from x 5 back to x 0 over one
	/// second, after a one-second delay.
	/// </summary>
	void IniciaAnimacion () {
		animacionMoto.speed = 1;
		iTween.MoveTo(moto.gameObject,iTween.Hash("x",0,"time",1,"delay",1,"islocal",true,"ignoretimescale",true));
	}
	
	void UpdateDummy (float paso) {
		
	}
	
	/// <summary>
	/// Arrancado is set before onArrancado is raised, so listeners already find the bike in its
	/// running state.
	/// </summary>
	void ArrancaComplete () {
		animacionMoto.SetBool("Arrancado", true);
		if(onArrancado != null)
			onArrancado();
	}

	void ResetCamaraPosicion () {
		moto.transform.localPosition = new Vector3(0,-18.5f,0);
		moto.transform.localEulerAngles = new Vector3(0,0,0);
		camara3D.transform.localPosition = new Vector3(0,0,0);
		camara3D.transform.localEulerAngles = new Vector3(0,0,0);
		vineta.color = new Color(1,0,0,0);
		// Clearing the flag keeps a later animated ModoZoom call from being blocked.
		animandoZoom = false;
		ModoZoom (false, true);
	}
	
	/// <summary>
	/// Immediate calls write the end state directly. Animated calls are dropped, not queued, while
	/// an earlier animated zoom is still running.
	/// </summary>
	public void ModoZoom (bool activo, bool inmediato=false) {
		if(inmediato) {
			if(activo) {
				camara3D.transform.localPosition = new Vector3(0,0,-8);
				camara3D.camera.fieldOfView = 50;
				vineta.color = new Color(1,0,0,0.5f);
			} else {
				camara3D.transform.localPosition = new Vector3(0,0,8);
				camara3D.camera.fieldOfView = 90;
				vineta.color = new Color(1,0,0,0);
			}
		} else {
			if(!animandoZoom) {
				animandoZoom = true;
				// The tween runs from 0 to 1 when zooming in and from 1 to 0 when zooming out, so
				// one update method serves both directions. Unlike the intro tweens, it follows
				// the time scale.
				iTween.ValueTo(gameObject,iTween.Hash("from",activo?0:1,"to",activo?1:0,"time",0.5f,"onupdate","ModoZoomUpdate","oncomplete","ModoZoomComplete"));
			}
		}
	}
	
	void ModoZoomUpdate (float paso) {
		// At paso 0 this gives FOV 90, z 8 and alpha 0, matching the immediate wide branch. At
		// paso 1 it gives FOV 50, z -8 and alpha 0.5. At paso 0.5 it gives FOV 70, z 0 and alpha
		// 0.25.
		camara3D.camera.fieldOfView = 90 - 40 * paso;
		camara3D.transform.localPosition = new Vector3(0,0,8 - paso * 16);
		vineta.color = new Color(1,0,0,0.5f*paso);
	}
	
	void ModoZoomComplete () {
		animandoZoom = false;
	}

	/// <summary>
	/// Stores a flag only: reading or writing it does not move the camera, which only ModoZoom
	/// does.
	/// </summary>
	public bool modo {
		set {
			_modoZoom = value;
		}
		get {
			return _modoZoom;
		}
	}
}
