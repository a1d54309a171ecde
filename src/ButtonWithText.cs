/*
 * Extends the UI button so its child text named Title follows the press state: it takes the
 * button's pressed color while a pointer holds it, and turns white on release or when the pointer
 * leaves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonWithText : UnityEngine.UI.Button {

	//need awake find component
	private Text colorText;

	void Awake() {
		// The Title child must exist, because every pointer handler below writes to colorText with
		// no null check.
		colorText = transform.FindChild ("Title").GetComponent<Text> ();
	}

	public override void OnPointerDown(PointerEventData eventData) {
		base.OnPointerDown (eventData);
		colorText.color = colors.pressedColor;
	}

	public override void OnPointerUp(PointerEventData eventData) {
		base.OnPointerUp (eventData);
		colorText.color = Color.white;
	}

	public override void OnPointerExit(PointerEventData eventData) {
		base.OnPointerExit (eventData);
		colorText.color = Color.white;
	}

	public override void OnPointerEnter(PointerEventData eventData) {
		base.OnPointerEnter(eventData);
		// Coming back over the button while still held restores the pressed color that
		// OnPointerExit had replaced with white.
		if (IsPressed ()) {
			colorText.color = colors.pressedColor;
		}
	}

}
