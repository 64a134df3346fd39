/*
 * Collecting a bonus plays a sound, adds jump budget and notifies Turbo.
 */
using UnityEngine;

public class PersonajeMorro : MonoBehaviour {
	public void OnBonus () {
		Sonidos.Play(Sonidos.Pistas.PowerUp);
		transform.parent.parent.GetComponent<PersonajeControles>().PowerUp ();
		Logros.Notifica(Logros.Logro.Turbo);
	}
}
