/*
 * Offers coins for watching a rewarded video. PreInit fills the localized texts with
 * GlobalValue.adCost, applies theme colors and attaches a CoolTimeButton to the watch button.
 * While the popup is shown, the coin area is lifted above it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class ShowAdPopup : BasePopup {
    [SerializeField] private Image circleImg;
    [SerializeField] private Image noImg;
    [SerializeField] private Image watchImg;
    [SerializeField] private Text noText;
    [SerializeField] private Text watchImgText;
    [SerializeField] private Text showAdDesc;

    public override void PreInit() {
        base.PreInit();
        showAdDesc.text = GameUtil.GetFormatedTextValue("showAdDesc", GlobalValue.adCost,showAdDesc);
        noText.text = GameUtil.GetTextValue("close", noText);
        watchImgText.text = GameUtil.GetTextValue("watch", watchImgText);

        titleText.color = GameColor.GetCurrTheme().bg;
        watchImg.color = GameColor.GetCurrTheme().buttons[0];
        noImg.color = GameColor.GetCurrTheme().bg;


        // Attaches the cool-time behavior to the watch image and its text at runtime.
        CoolTimeButton cb = watchImg.gameObject.AddComponent<CoolTimeButton>();
        cb.InitCoolTimeButton(watchImg, watchImgText);
    }

    public override void ShowPopup() {
        base.ShowPopup();
        Singleton<CoinArea>.Instance.SetAsLastSibling(true);
    }

    public override void HidePopup() {
        base.HidePopup();
        Singleton<CoinArea>.Instance.ResetSibling();
    }

    public void OnPressedWatchButton() {
        // The video is requested only when ADManager reports that one can be shown. Otherwise the
        // press does nothing and the popup stays open.
        if (Singleton<ADManager>.Instance.CanShowAdVideo()) {
            Singleton<ADManager>.Instance.ShowRewardedVideo(RewardVideoType.GetCoin);
        }
    }

    public void OnPressedNoButton() {

        Singleton<PopupManager>.Instance.OnPressedDimming();
    }
}
