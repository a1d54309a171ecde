/*
 * Slide-in message. InitToast puts it on top of its siblings and resets its size and position,
 * ShowToastByKey fills in localized text and waits while it slides down, and HideToast snaps it
 * back.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Toast : MonoBehaviour {
    [SerializeField]
    private RectTransform rectTrs;
    [SerializeField]
    private Text messageText;
    [SerializeField]
    private float showTime;


    public void InitToast() {
        transform.SetAsLastSibling();
        transform.localScale = Vector3.one;
        rectTrs.sizeDelta = new Vector2(0, 135);
        rectTrs.anchoredPosition = Vector2.zero;
    }

    public IEnumerator ShowToastByKey(string key) {
        messageText.text = GameUtil.GetTextValue(key, messageText);

        yield return StartCoroutine(ShowToastRoutine());
    }

    public void HideToast() {
        rectTrs.anchoredPosition = Vector2.zero;
    }

    private IEnumerator ShowToastRoutine() {
        var currTime = 0.0f;
        // The slide starts from wherever the toast sits now, so a toast that was not reset first
        // slides from where it last stopped; over showTime it eases to y = -180 with easeOutBack.
        var startPos = rectTrs.anchoredPosition;
        var endPos = new Vector2(0.0f, -180);

        while (currTime < showTime) {
            currTime += Time.deltaTime;

            rectTrs.anchoredPosition = EasingUtil.EaseVector2(EasingUtil.easeOutBack, startPos, endPos, currTime / showTime);
            yield return null;
        }

        rectTrs.anchoredPosition = endPos;
    }
}
