/*
 * A track plate whose type picks both its material and the effect PersonajeFisicas applies when
 * the bike rides over it. Setting tipo clears pisado and puts the type's material in the first two
 * slots, and Start does the same for the stored type. Accelerator plates scroll the texture of
 * their second material each frame. Explota blinks the renderer and leaves it hidden.
 */
using UnityEngine;
using System.Collections;

public class Placa : MonoBehaviour {
	public enum Tipo {
		Normal,
		Acelerador,
		Time,
		Fake
	}
	
	public Material materialNormal;
	public Material materialNormal2;
	
	public Material materialAcelerador;
	public Material materialTime;
	public Material materialFake;
	
	MeshRenderer pistaRenderer;
	
	float textureOffsetY;

	void Awake () {
		pistaRenderer = GetComponent<MeshRenderer>();
		textureOffsetY = 0;
	}

	void Start () {
		_pisado = false;
		if(pistaRenderer != null) {
			// Unity's materials getter returns an array that must be assigned back for changes to
			// apply, and at least two slots are required.
			Material[] mat = pistaRenderer.materials;
			if(_tipo == Tipo.Normal) {
				mat[0] = materialNormal2;
				mat[1] = materialNormal2;
			}
			if(_tipo == Tipo.Acelerador) {
				mat[0] = materialAcelerador;
				mat[1] = materialAcelerador;
			}
			if(_tipo == Tipo.Time) {
				mat[0] = materialTime;
				mat[1] = materialTime;
			}
			if(_tipo == Tipo.Fake) {
				mat[0] = materialFake;
				mat[1] = materialFake;
			}
			pistaRenderer.materials = mat;
		}
	}
	
	Tipo _tipo;
	public Tipo tipo {
		set {
			// The renderer is fetched lazily so tipo can be set before Awake runs. Without a
			// MeshRenderer, the whole assignment is dropped, _tipo included.
			if(pistaRenderer == null) pistaRenderer = GetComponent<MeshRenderer>();
			if(pistaRenderer != null) {
				_pisado = false;
				_tipo = value;
				Material[] mat = pistaRenderer.materials;
				if(_tipo == Tipo.Normal) {
					mat[0] = materialNormal2;
					mat[1] = materialNormal2;
				}
				if(_tipo == Tipo.Acelerador) {
					mat[0] = materialAcelerador;
					mat[1] = materialAcelerador;
				}
				if(_tipo == Tipo.Time) {
					mat[0] = materialTime;
					mat[1] = materialTime;
				}
				if(_tipo == Tipo.Fake) {
					mat[0] = materialFake;
					mat[1] = materialFake;
				}
				pistaRenderer.materials = mat;
			}
		}
		get {
			return _tipo;
		}
	}
	
	bool _pisado;
	public bool pisado {
		set {
			_pisado = value;
		}
		get {
			return _pisado;
		}
	}
	
	void Update () {
		if(tipo == Tipo.Acelerador) {
			// The offset grows 3 per second and wraps at 1, a full cycle every third of a second;
			// using 1 minus it reverses the scroll direction.
			textureOffsetY += Time.deltaTime * 3;
			if(textureOffsetY > 1) textureOffsetY -= 1;
			pistaRenderer.materials[1].SetTextureOffset("_MainTex",new Vector2(0,1-textureOffsetY));
		}
	}
	
	/// <summary>
	/// Starts the blink only while the plate is visible.
	/// </summary>
	public void Explota () {
		if(renderer.enabled) {
			StartCoroutine(ExplotaAnimacion());
		}
	}
	
	/// <summary>
	/// Alternates hidden and shown every 0.05 s, five times hidden and four times shown, for 0.4 s,
	/// and ends hidden. While hidden, the physics raycast no longer counts the plate as ground.
	/// </summary>
	IEnumerator ExplotaAnimacion () {
		renderer.enabled = false;
		yield return new WaitForSeconds(0.05f);
		renderer.enabled = true;
		yield return new WaitForSeconds(0.05f);
		renderer.enabled = false;
		yield return new WaitForSeconds(0.05f);
		renderer.enabled = true;
		yield return new WaitForSeconds(0.05f);
		renderer.enabled = false;
		yield return new WaitForSeconds(0.05f);
		renderer.enabled = true;
		yield return new WaitForSeconds(0.05f);
		renderer.enabled = false;
		yield return new WaitForSeconds(0.05f);
		renderer.enabled = true;
		yield return new WaitForSeconds(0.05f);
		renderer.enabled = false;
	}
}
