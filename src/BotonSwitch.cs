/*
 * Two-state toggle button that, like a plain hover button, passes mouse events on to callbacks. It
 * chooses its hover and normal sprites from the on pair or the off pair according to estado. Hover
 * effects here are not limited to one platform. Callers change the state through SetEstado, which
 * swaps the shown sprite for its counterpart in the other pair, so a hovered button stays hovered.
 */
using UnityEngine;

public class BotonSwitch : MonoBehaviour {
	public delegate void OnMouseEnterDelegado();
	public delegate void OnMouseExitDelegado();
	public delegate void OnMouseDownDelegado();
	public delegate void OnMouseUpDelegado();
	
	public bool sonidoOver;
	
	public bool efectoOver;
	public bool estado;
	
	public Sprite spriteOnNormal;
	public Sprite spriteOnOver;
	public Sprite spriteOffNormal;
	public Sprite spriteOffOver;
	
	public Vector2 movimientoOver;
	
	public OnMouseEnterDelegado onMouseEnter;
	public OnMouseExitDelegado onMouseExit;
	public OnMouseDownDelegado onMouseDown;
	public OnMouseUpDelegado onMouseUp;
	
	private SpriteRenderer sprite;
	private Vector3 posicionOriginal;
	
	void Awake() {
		sprite = GetComponent<SpriteRenderer>();
		posicionOriginal = transform.localPosition;
	}
	
	private void OnMouseEnter() {
		if (onMouseEnter != null)
			onMouseEnter();
		if (estado) {
			if (efectoOver && spriteOnOver != null) {
				sprite.sprite = spriteOnOver;
			}
		}
		else if (efectoOver && spriteOffOver != null) {
			sprite.sprite = spriteOffOver;
		}
		if (efectoOver && movimientoOver != Vector2.zero) {
			transform.localPosition = posicionOriginal + new Vector3(movimientoOver.x, movimientoOver.y, 0);
		}
		if (sonidoOver)
			Sonidos.Play(Sonidos.Pistas.Over);
	}
	
	private void OnMouseExit() {
		if (onMouseExit != null)
			onMouseExit();
		if (estado) {
			if (efectoOver && spriteOnNormal != null){
				sprite.sprite = spriteOnNormal;
			}
		}
		else if (efectoOver && spriteOffNormal != null){
			sprite.sprite = spriteOffNormal;
		}
		if (efectoOver && movimientoOver != Vector2.zero){
			transform.localPosition = posicionOriginal;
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
	
	/// <summary>
	/// With efectoOver set, the current sprite is matched against the opposite pair, so the hover
	/// look is kept: switching on while spriteOffOver is shown gives spriteOnOver. If no sprite in
	/// that pair matches, the sprite is left as it is. Without efectoOver, only the normal sprite
	/// of the new state is set, and only if that sprite is assigned.
	/// </summary>
	public void SetEstado(bool nuevoEstado) {
		estado = nuevoEstado;
		if (efectoOver) {
			if (nuevoEstado) {
				if (sprite.sprite == spriteOffNormal)
					sprite.sprite = spriteOnNormal;
				if (sprite.sprite == spriteOffOver)
					sprite.sprite = spriteOnOver;
			} else {
				if (sprite.sprite == spriteOnNormal)
					sprite.sprite = spriteOffNormal;
				if (sprite.sprite == spriteOnOver)
					sprite.sprite = spriteOffOver;
			}
		} else {
			if (nuevoEstado && spriteOnNormal != null) {
				sprite.sprite = spriteOnNormal;
			} 
			if (!nuevoEstado && spriteOffNormal != null) {
				sprite.sprite = spriteOffNormal;
			} 
		}
	}
}
