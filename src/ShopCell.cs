/*
 * Builds one shop row, configured by InitShopCell according to its cell type. An ad row offers
 * free coins behind a cooldown button, a remove-ad row forwards presses to its ShopPopup, and a
 * coin row starts an in-app coin purchase. OnPressedBuyIcon dispatches on the type stored at init,
 * so InitShopCell must run before any press.
 */
using UnityEngine;

using UnityEngine.UI;

public class ShopCell : MonoBehaviour
{
    [SerializeField] private Image cellIcon;
    [SerializeField] private Text productNameText;
    [SerializeField] private Image buyButtonImg;
    [SerializeField] private Text buyButtonText;

    [SerializeField] private Sprite adIcon;
    [SerializeField] private Sprite removeAdIcon;

    private ShopCellType myCellType;
    private int myId;
    private ShopPopup parent;

    public void InitShopCell(ShopCellType cellType, int productCost, string price, int id, ShopPopup shopPopup = null)
    {
        myCellType = cellType;
        // The price is the default label; the Ad case replaces it with a localized watch text.
        buyButtonText.text = price;
        myId = id;

        switch (cellType)
        {
            case ShopCellType.Ad:
                cellIcon.sprite = adIcon;
                buyButtonText.text = GameUtil.GetTextValue("watch", buyButtonText);
                productNameText.text = GameUtil.GetFormatedTextValue("freeCoin", GlobalValue.adCost, productNameText);
                buyButtonImg.color = GameColor.hexToColor("75BCAF");

                // The cooldown component is added at runtime and captures the watch label and
                // green color set above as the values it restores.
                CoolTimeButton coolButton = gameObject.AddComponent<CoolTimeButton>();
                coolButton.InitCoolTimeButton(buyButtonImg, buyButtonText);
                break;
            case ShopCellType.RemoveAd:
                cellIcon.sprite = removeAdIcon;
                buyButtonText.text = price;
                productNameText.text = GameUtil.GetTextValue("removeAdTitle", productNameText);
                // Only the remove-ad row keeps the popup reference; other rows leave parent unset,
                // so their presses never reach it.
                parent = shopPopup;
                break;
            case ShopCellType.Coin:
                productNameText.text = GameUtil.GetFormatedTextValue("coin", productCost, productNameText);
                break;
            default:
                productNameText.text = GameUtil.GetFormatedTextValue("coin", productCost, productNameText);
                break;
        }
    }

    public void ChangeColorByCurrStage()
    {
        buyButtonImg.color = GameColor.GetCurrTheme().buttons[0];
    }

    public void OnPressedBuyIcon()
    {
        // A button whose text is exactly "unknown" ignores presses for every cell type.
        if (buyButtonText.text == "unknown")
        {
            return;
        }

        switch (myCellType)
        {
            case ShopCellType.Ad:
                if (Singleton<ADManager>.Instance.CanShowAdVideo())
                {
                    Singleton<ADManager>.Instance.ShowRewardedVideo(RewardVideoType.GetCoin);
                }
                break;
            case ShopCellType.RemoveAd:
                // Ignored once the player has already removed ads.
                if (Singleton<PlayerPrefsManager>.Instance.GetIsRemovedAd()) return;

                if (parent != null)
                    parent.OnPrssedRemoveAdCell();
                break;
            case ShopCellType.Coin:
                // The purchase effect starts 2.4 world units left of the cell, e.g. a cell at
                // (1.0, -3.0) gives (-1.4, -3.0).
                Vector2 effectPos = new Vector2(transform.position.x - 2.4f, transform.position.y);
                Singleton<InAppPurchaser>.Instance.BuyCoin(myId, effectPos);
                break;
        }
    }

    public Text GetProductText()
    {
        return productNameText;
    }
}
