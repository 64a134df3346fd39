/*
 * Turns left, right and jump input from the keyboard or the ControlesMoviles touch zones into a
 * roll angle and a jump state, and acts only while corriendo is true. Update turns the bike at 270
 * degrees per second and spends the jump budget at 20 per second while jumping. It also times how
 * long one turn direction is held, or how long a jump lasts, to raise achievements. When no turn
 * is held, FixedUpdate eases the angle to the nearest of eight 45-degree positions. ReseteaAngulo
 * restores the start state, and PowerUp adds jump budget.
 */
using UnityEngine;

public class PersonajeControles : MonoBehaviour {
	
	Animator animacionMoto;

	bool _corriendo;
	bool _saltando;
	float angulo;
	bool moviendo;
	bool animando;
	/// <summary>
	/// Jump budget, starting at 100. It drains while jumping, rises only through PowerUp or
	/// ReseteaAngulo, and is copied to MarcadorSalto every frame.
	/// </summary>
	float _saltandoDisponible = 100;
	/// <summary>
	/// -1 while left is held, 1 while right is held, 0 when neither is held. FixedUpdate snaps the
	/// angle only in state 0.
	/// </summary>
	int sentidoGiro;
	
	void Awake () {
		animacionMoto = transform.Find("Moto").Find("Moto").GetComponent<Animator>();
	}
	
	float movimiento;
	string mensaje;

	void Update () {
		// At 20 per second, a full budget of 100 lasts five seconds of jumping.
		if(saltando) _saltandoDisponible -= Time.deltaTime * 20;
		MarcadorSalto.estado = _saltandoDisponible;
		if(corriendo) {
			// On WebPlayer the bike can steer during a jump; on other platforms steering is
			// blocked while _saltando is true.
			if((General.PLATAFORMA == General.Plataformas.WebPlayer) ||
				(!_saltando && (General.PLATAFORMA != General.Plataformas.WebPlayer))) {
				if(Input.GetKey (KeyCode.LeftArrow) || ControlesMoviles.zonaIzquierda) {
					movimiento = -1;
					if(animacionMoto.gameObject.activeSelf)
						animacionMoto.SetBool ("Izquierda", true);
					// At 60 frames per second this subtracts 4.5 degrees per frame.
					if(!moviendo) angulo -= 270 * Time.deltaTime;
					// The first frame in a new direction records the time. Holding that direction
					// for more than 3 s notifies Hyperloop, and it keeps notifying on every frame
					// after that.
					if(sentidoGiro != -1) {
						sentidoGiro = -1;
						Logros.tiempoGiro = Logros.tiempoTranscurrido;
					} else {
						if(Logros.tiempoTranscurrido - Logros.tiempoGiro > 3) {
							Logros.Notifica(Logros.Logro.Hyperloop);
						}
					}
				}
				// Touching both mobile zones runs both branches in one frame: the angle changes
				// cancel, movimiento ends at 1, sentidoGiro flips each frame, and the same touch
				// also counts as a jump below.
				if(Input.GetKey (KeyCode.RightArrow) || ControlesMoviles.zonaDerecha) {
					movimiento = 1;
					if(animacionMoto.gameObject.activeSelf)
						animacionMoto.SetBool ("Derecha", true);
					if(!moviendo) angulo += 270 * Time.deltaTime;
					if(sentidoGiro != 1) {
						sentidoGiro = 1;
						Logros.tiempoGiro = Logros.tiempoTranscurrido;
					} else {
						if(Logros.tiempoTranscurrido - Logros.tiempoGiro > 3) {
							Logros.Notifica(Logros.Logro.Hyperloop);
						}
					}
				}
			}
			if(Input.GetKey (KeyCode.Space) || (ControlesMoviles.zonaDerecha && ControlesMoviles.zonaIzquierda)) {
				// A jump starts only with budget above zero. Once the budget reaches zero the jump
				// ends even if the input is still held.
				if(!_saltando && _saltandoDisponible > 0) {
					_saltando = true;
					Logros.tiempoSalto = Logros.tiempoTranscurrido;
					if(animacionMoto.gameObject.activeSelf)
						animacionMoto.SetBool("Saltando", true);
				}
				if(_saltando && _saltandoDisponible <= 0) {
					_saltando = false;
					if(animacionMoto.gameObject.activeSelf)
						animacionMoto.SetBool("Saltando", false);
				}
			} else if(_saltando){
				_saltando = false;
				if(Logros.tiempoSalto != 0) {
					if(Logros.tiempoTranscurrido - Logros.tiempoSalto > 2) {
						Logros.Notifica(Logros.Logro.PilotoAltura);
					}
				}
				if(animacionMoto.gameObject.activeSelf)
						animacionMoto.SetBool("Saltando", false);
			}
			// C# % keeps the sign, so the angle stays in (-360, 360) and can be negative.
			angulo = angulo % 360;
			if(!Input.GetKey (KeyCode.LeftArrow) &&
				!Input.GetKey (KeyCode.RightArrow) &&
				!ControlesMoviles.zonaDerecha &&
				!ControlesMoviles.zonaIzquierda)  {
				if(sentidoGiro != 0) {
					sentidoGiro = 0;
				}
				if(animacionMoto.gameObject.activeSelf) {
					animacionMoto.SetBool ("Izquierda", false);
					animacionMoto.SetBool ("Derecha", false);
				}
				movimiento = 0;
			}
			transform.localEulerAngles = new Vector3(0, 0, angulo);
			// Tilts the child Moto 2 degrees in yaw and -2 in roll toward the turn, and levels it
			// when movimiento is 0.
			transform.Find ("Moto").transform.localEulerAngles = new Vector3( 0, movimiento*2, movimiento*-2);
		}
	}

	void FixedUpdate () {
		if(sentidoGiro == 0) {
			// The slot is q = floor((angulo+25.5)/45) after wrapping. For angulo 20, a is 45.5, so
			// q is 1 and the target is 45. For angulo 19, q is 0. For angulo -30, a wraps to
			// 355.5, q is 7, and angulo becomes 330 on its way to 315.
			float a = angulo + 25.5f;
			if ( a > 360 ) {
				a %= 360;
			}
			if ( a < 0.0f ) {
				a = 360 + a%360;
			}
			float q = Mathf.Floor ( a / 360.0f * 8.0f );
			if (angulo < 0.0f) {
				angulo += 360;
			}
			float d = (q*45)-angulo;
			// Handles the wrap past 360. For angulo 350, q is 0 and d is -350, which becomes 10,
			// so the angle climbs to just under 360 and then snaps to 0.
			if(d < -45) d += 360;
			if(d > 1) {
				angulo += 100 * Time.fixedDeltaTime;
			} else if(d < -1) {
				angulo -= 100 * Time.fixedDeltaTime;
			} else {
				// Within 1 degree of the target, the angle snaps exactly to q*45, which ends the
				// correction.
				angulo = q * 45;
			}
			transform.localEulerAngles = new Vector3(0, 0, angulo);
			transform.Find ("Moto").transform.localEulerAngles = new Vector3( 0, movimiento*2, movimiento*-2);
		}
	}
	
	public void ReseteaAngulo () {
		sentidoGiro = 0;
		_saltando = false;
		_saltandoDisponible = 100;
		MarcadorSalto.estadoDirecto = 100;
		angulo = 0;
		transform.localEulerAngles = new Vector3(0, 0, angulo);
	}
	
	/// <summary>
	/// There is no upper cap, so the budget can exceed 100.
	/// </summary>
	public void PowerUp () {
		_saltandoDisponible += 10;
	}

	public bool corriendo {
		set {
			_corriendo = value;
		}
		get {
			return _corriendo;
		}
	}
	
	public bool saltando {
		set {
			_saltando = value;
		}
		get {
			return _saltando;
		}
	}
}
