/*
 * Bundles the colours of one stage theme, which GameColor builds and the UI reads field by field.
 */
using UnityEngine;

public struct StageTheme
{
    public Color bg;
    public Color[] buttons;
    public Color[] lvButtons;
    public Color lvButtonDisableText;
    public Color card;
    public Color box;
    public Color boxDropShadow;
    public Color ansHint;
    public Color coinShadow;
    public Color collecting;
    public Color[] result;
    public Color[] resultParticle;
    public Color towerGradient;
    public Color ribbon;
    public Color[] startBtnDisable;
    /// <summary>
    /// Kept as the hex string passed in, e.g. "#BE6302FF" in the first theme, and not converted to
    /// a Color.
    /// </summary>
    public string textColor;

    /// <summary>
    /// Argument order differs from field order: lvButtonDisableText is the fourth parameter but is
    /// assigned last, so match positions to this signature and not to the field list. Array
    /// arguments are stored by reference.
    /// </summary>
    public StageTheme(Color bg, Color[] buttons, Color[] lvButtons, Color lvButtonDisableText,Color card, 
        Color box, Color boxDropShadow, Color ansHint,  Color coinShadow, Color collecting, Color[] result, 
        Color[] resultParticle, Color towerGradient, Color ribbon, Color[] startBtnDisable, string textColorHex)
    {
        this.bg = bg;
        this.buttons = buttons;
        this.lvButtons = lvButtons;
        this.card = card;
        this.box = box;
        this.boxDropShadow = boxDropShadow;
        this.ansHint = ansHint;
        this.coinShadow = coinShadow;
        this.collecting = collecting;
        this.result = result;
        this.resultParticle = resultParticle;
        this.towerGradient = towerGradient;
        this.ribbon = ribbon;
        this.startBtnDisable = startBtnDisable;
        this.textColor = textColorHex;
        this.lvButtonDisableText = lvButtonDisableText;
    }
}
