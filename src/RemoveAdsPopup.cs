/*
 * Sub-popup of ShopPopup that offers the remove-ads purchase. ShowRemoveAdsPopup must be called
 * first, because it stores the ShopPopup that OnPressedRemoveAd asks to close this popup and its
 * dimming after starting the purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
public class RemoveAdsPopup : BasePopup {
    [SerializeField] private Text priceText;
    [SerializeField] private Text descText;
    [SerializeField] private Text noText;

    private ShopPopup parent;
    public override void PreInit() {
        base.PreInit();
        descText.text = GameUtil.GetTextValue("removeAdDesc", descText);
        noText.text = GameUtil.GetTextValue("close", noText);
    }

    public void ShowRemoveAdsPopup(string price, ShopPopup parent) {
        ShowPopup();
        priceText.text = price;

        this.parent = parent;
    }

    public void OnPressedRemoveAd() {
        Singleton<InAppPurchaser>.Instance.BuyRemoveAds();
        parent.OnPressedDimmingOnRemoveAdPopup();
    }
}
