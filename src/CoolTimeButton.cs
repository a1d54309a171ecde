/*
 * Greys out an ad button and shows the remaining reset time while ads cannot be shown. It
 * registers itself in the ad manager's button list so that OnEnable(bool) can switch it back.
 * Buttons added from code are set up through InitCoolTimeButton; buttons placed with isAttached
 * set run the same setup on their first enable only, because the flag is cleared there.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoolTimeButton : MonoBehaviour, AdTimeListener
{
    [SerializeField] private Image buttonBG;
    [SerializeField] private Text buttonText;

    [SerializeField] private bool isAttached;

    private bool isCoolTime;

    private Color oriColor;
    /// <summary>
    /// Captured before any cooldown text is written, so the original label and color can be
    /// restored by OnEnable(true).
    /// </summary>
    private string oriText = string.Empty;

    public void InitCoolTimeButton(Image img, Text text)
    {
        buttonBG = img;
        buttonText = text;
        oriText = buttonText.text;
        oriColor = img.color;

        Singleton<ADManager>.Instance.adTimeButtonList.Add(this);

        if (!Singleton<ADManager>.Instance.CanShowAdVideo())
        {
            buttonBG.color = GameColor.hexToColor("#bab6b1");
            isCoolTime = true;
        }
    }

    private void OnEnable()
    {
        if (!isAttached) return;

        isAttached = false;

        oriText = buttonText.text;
        oriColor = buttonBG.color;
        Singleton<ADManager>.Instance.adTimeButtonList.Add(this);

        if (!Singleton<ADManager>.Instance.CanShowAdVideo())
        {
            buttonBG.color = GameColor.hexToColor("#bab6b1");
            isCoolTime = true;
        }
    }

    private void Update()
    {
        if (isCoolTime)
        {
            buttonText.text = Singleton<ADManager>.Instance.GetDiffResetTime();
        }
    }

    public void OnEnable(bool enable)
    {
        isCoolTime = !enable;

        if (enable)
        {
            buttonText.text = oriText;
            buttonBG.color = oriColor;
        }
        else
        {
            buttonBG.color = GameColor.hexToColor("#bab6b1");
        }
    }
}
