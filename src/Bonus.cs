using UnityEngine;

/// <summary>
/// A power-up over a tile: the rider's Morro takes it on contact.
/// </summary>
public class Bonus : MonoBehaviour {

	void OnTriggerEnter (Collider otro) {
		PersonajeMorro morro = otro.GetComponent<PersonajeMorro>();
		if(morro != null) {
			morro.OnBonus();
			Destroy(gameObject);
		}
	}
}
