/*
 * Sprite button that passes Unity mouse events on to callbacks the caller can assign. On hover it
 * can also swap its sprite, shift its local position and play a sound. Awake caches the renderer
 * and the resting position, which the enter and exit handlers use to apply and then undo the hover
 * effect. Hover handling runs only on the web platform, while the press and release callbacks fire
 * on every platform.
 */
using UnityEngine;

public class Boton : MonoBehaviour {
	public delegate void OnMouseEnterDelegado();
	public delegate void OnMouseExitDelegado();
	public delegate void OnMouseDownDelegado();
	public delegate void OnMouseUpDelegado();
	
	public bool sonidoOver;

	public bool efectoOver;
	public Sprite spriteNormal;
	public Sprite spriteOver;
	public Vector2 movimientoOver;
	
	public OnMouseEnterDelegado onMouseEnter;
	public OnMouseExitDelegado onMouseExit;
	public OnMouseDownDelegado onMouseDown;
	public OnMouseUpDelegado onMouseUp;
	
	private SpriteRenderer sprite;
	private Vector3 posicionOriginal;
	
	void Awake() {
		sprite = GetComponent<SpriteRenderer>();
		// Saved once so that exit restores this exact spot. Enter always sets the position to this
		// value plus the offset rather than adding to the current position, so repeated hovers
		// never drift.
		posicionOriginal = transform.localPosition;
}
	
	private void OnMouseEnter() {
		if (General.PLATAFORMA == General.Plataformas.WebPlayer) {
			if (onMouseEnter != null)
				onMouseEnter();
			if (efectoOver && spriteOver != null) {
				sprite.sprite = spriteOver;
			}
			if (efectoOver && movimientoOver != Vector2.zero) {
				transform.localPosition = posicionOriginal + new Vector3(movimientoOver.x, movimientoOver.y, 0);
			}
			if (sonidoOver)
				Sonidos.Play(Sonidos.Pistas.Over);
		}
	}
	
	private void OnMouseExit() {
		if (General.PLATAFORMA == General.Plataformas.WebPlayer) {
			if (onMouseExit != null)
				onMouseExit();
			if (efectoOver && spriteNormal != null){
				sprite.sprite = spriteNormal;
			}
			if (efectoOver && movimientoOver != Vector2.zero){
				transform.localPosition = posicionOriginal;
			}
		}
	}
	
	private void OnMouseDown() {
		if (onMouseDown != null)
			onMouseDown();
	}
	
	private void OnMouseUp() {
		if (onMouseUp != null)
			onMouseUp();
	}
}
