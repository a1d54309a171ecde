/*
 * A tutorial overlay that appears and disappears instantly by toggling its GameObject instead of
 * using the base show and hide. It closes itself through PopupManager when pressed.
 */
using UnityEngine;

public class InterstitialTutoPopup : BasePopup {

    public override void SetTexts(){
        base.SetTexts();
    }

    public override void ShowPopup() {
        gameObject.SetActive(true);
        transform.localScale = Vector3.one;
        isShown = true;
    }

    public override void HidePopup() {
        isShown = false;
        gameObject.SetActive(false);
    }

    public void OnPressedUp() {
        Singleton<PopupManager>.Instance.PopHidePopup();
    }
}
