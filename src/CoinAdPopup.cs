/*
 * Fills a coin-for-ad popup with localized texts and current theme colors in PreInit. While the
 * popup is visible it raises the coin counter above it, and on hide it restores the counter's
 * order. Pressing the watch button asks the ad manager for a rewarded video of type GetCoinX3.
 */
using UnityEngine;

using UnityEngine.UI;

public class CoinAdPopup : BasePopup
{
    [SerializeField] private Text costText;
    [SerializeField] private Text costMultipleText;
    [SerializeField] private Text descText;
    [SerializeField] private Text noText;
    [SerializeField] private Text watchImgText;
    [SerializeField] private Image noImg;
    [SerializeField] private Image watchImg;

    public override void PreInit()
    {
        base.PreInit();
        descText.text = GameUtil.GetFormatedTextValue("coinAdDesc", GlobalValue.hintCostMultiple, descText);
        costText.text = GlobalValue.adCost.ToString();
        noText.text = GameUtil.GetTextValue("close", noText);
        watchImgText.text = GameUtil.GetTextValue("watch", watchImgText);
        // Rich text draws the multiple with a larger number, e.g. a multiple of 3 becomes
        // "x<size=60>3</size>".
        costMultipleText.text = "x<size=60>" + GlobalValue.hintCostMultiple + "</size>";
        titleText.color = GameColor.GetCurrTheme().bg;
        watchImg.color = GameColor.GetCurrTheme().buttons[0];
        noImg.color = GameColor.GetCurrTheme().bg;
    }

    public override void ShowPopup()
    {
        base.ShowPopup();
        Singleton<CoinArea>.Instance.SetAsLastSibling(true);
    }

    public override void HidePopup()
    {
        base.HidePopup();
        Singleton<CoinArea>.Instance.ResetSibling();
    }

    public void OnPressedWatchButton()
    {
        Singleton<ADManager>.Instance.ShowRewardedVideo(RewardVideoType.GetCoinX3);
    }
}
