/*
 * Word block with a background image and a text label; it stores its string and an enabled flag
 * and fades either colour over time, running one coroutine per graphic.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TextBlock : MonoBehaviour {
    [SerializeField]
    protected Image blockBG;
    [SerializeField]
    protected Text textObj;

    public string myText { get; protected set; }
    public bool isEnabled { get; protected set; }

    private Coroutine blockBGCo;
    private Coroutine textCo;

    public virtual void InitTextBlock(string text) {
        myText = text;

        isEnabled = true;
        SetText(text);
    }

    public virtual void ReleaseBlock() {
        // Only the stored string and the flag change, while the label keeps its last text.
        myText = " ";

        isEnabled = false;
    }

    public void SetText(string newText) {
        myText = newText;
        textObj.text = newText;
    }


    //fading....

    public void SetBgColor(Color bgColor, float time = 0.2f) {
        // Any running fade of the same graphic is stopped first, so two coroutines cannot fight
        // over its colour.
        if (blockBGCo != null)
            StopCoroutine(blockBGCo);

        // A time of zero or less applies the colour at once.
        if (time > 0) {
            blockBGCo = StartCoroutine(Fading(blockBG, blockBG.color, bgColor, time));
        } else {
            blockBG.color = bgColor;
        }
    }

    public void SetTextColor(Color textColor, float time = 0.2f) {
        if (textCo != null)
            StopCoroutine(textCo);

        if (time > 0) {
            textCo = StartCoroutine(Fading(textObj, textObj.color, textColor, time));
        } else {
            textObj.color = textColor;
        }
    }

    public virtual void SetEnabledBlock(bool enable) {
        isEnabled = enable;

        if (enable) {
            SetTextColor(Color.black);
            SetBgColor(Color.white);
        } else {
            // Disabling only turns the text white, and the background keeps its current colour.
            SetTextColor(Color.white);
        }
    }

    private IEnumerator Fading(Graphic obj, Color startColor, Color endColor, float time) {
        var currTime = 0.0f;

        while (currTime < time) {
            currTime += Time.deltaTime;
            float t = currTime / time;
            // Clamped because the last frame's deltaTime can carry currTime past time.
            if (t > 1) t = 1;
            obj.color = EasingUtil.EaseColor(EasingUtil.easeOutQuad, startColor, endColor, t);
            yield return null;
        }

        obj.color = endColor;
    }
}
