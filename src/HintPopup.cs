/*
 * Offers a hint for coins. PreInit fills the localized texts with the hint cost and applies the
 * current theme colors, and the buy button spends coins only when a hint is actually given.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintPopup : BasePopup {
    [SerializeField] private Text descText;
    [SerializeField] private Image buyButton;
    [SerializeField] private Image noButton;
    [SerializeField] private Text costText;
    [SerializeField] private Text noText;

    public override void PreInit() {
        base.PreInit();
        descText.text = GameUtil.GetFormatedTextValue("useHintDesc",GlobalValue.hintCost,descText);
        costText.text = GameUtil.GetFormatedTextValue("coin", GlobalValue.hintCost,costText);
        noText.text = GameUtil.GetTextValue("close",noText);

        buyButton.color = GameColor.GetCurrTheme().buttons[0];
        noButton.color = GameColor.GetCurrTheme().bg;
        titleText.color = GameColor.GetCurrTheme().bg;
    }

    public void OnPressedNoButton() {

        Singleton<PopupManager>.Instance.OnPressedDimming();
    }

    public void OnPressedBuyButton() {

        // Coins are checked before the hint and deducted only if UseHint reports success. The
        // popup closes in every case, including when there are too few coins.
        if (Singleton<CoinArea>.Instance.currCoin >= GlobalValue.hintCost) {
            bool isSuccess = Singleton<InGameController>.Instance.UseHint();

            if (isSuccess) {
                Singleton<CoinArea>.Instance.AddCoinAndApply(-GlobalValue.hintCost);
            }
        }

        Singleton<PopupManager>.Instance.OnPressedDimming();
    }


}
