/*
 * Builds the shop card once in PreInit: a watch-ad cell, then a remove-ads cell unless ads are
 * already removed, then one cell per coin product, stacked downward. The card height is set by
 * platform and ad state. ShowPopup and ShowLackCoinPopup open the same card with different titles,
 * recolor the listed cells for the current theme and raise the coin area, which HidePopup
 * restores. The remove-ads cell opens RemoveAdsPopup over a dimming image.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using SmartLocalization;
public class ShopPopup : BasePopup {

    [SerializeField]  private ShopCell shopCellPrefab;
    [SerializeField]  private string[] prices;
    [SerializeField]  private int[] coinProducts;
    [SerializeField]  private Image titleImg;
    [SerializeField]  private Transform cellParent;
    [SerializeField]  private Text restoreText;


    [SerializeField]   private Image dimming;
    [SerializeField]   private RemoveAdsPopup removeAdPopup;
    [SerializeField]   private GameObject restoreButton;

    private List<ShopCell> cellList;

    private string noAdsPrice;

    public override void PreInit() {
        base.PreInit();

        Singleton<InAppPurchaser>.Instance.InitializePurchasing();
        removeAdPopup.PreInit();

        restoreText.text = GameUtil.GetTextValue("restore", restoreText);
        cellList = new List<ShopCell>();
        int currPosY = -150;
        int marginY = 110;

        // Number of cells beyond the coin products: 1 for the watch-ad cell, or 2 when the
        // remove-ads cell is also shown.
        int marginDefault = 1;
        if (!Singleton<PlayerPrefsManager>.Instance.GetIsRemovedAd()) {
            marginDefault++;
        }


        // Store product id 0 is the remove-ads item, so coin products start at id 1 and read
        // coinProducts[id - 1].
        int startProductIdx = 1;
        // With 3 coin products and ads not removed, five cells sit at Y -150, -260, -370, -480 and
        // -590: watch-ad, remove-ads, then ids 1 to 3.
        for (int i = 0 ; i < coinProducts.Length  + marginDefault ; i++) {
            ShopCell cell = Instantiate(shopCellPrefab);


            if (i == 0) {//watch ad
                // This cell is not added to cellList, so SetColorByTheme does not recolor it.
                cell.InitShopCell(ShopCellType.Ad, 0, LanguageManager.Instance.GetTextValue("watch"), i, null);


            } else if (i == 1 && marginDefault == 2) {  //remove ad
                noAdsPrice = Singleton<InAppPurchaser>.Instance.GetPriceById(0);

                cell.InitShopCell(ShopCellType.RemoveAd, 0, noAdsPrice, 1,this);
                cellList.Add(cell);

            } else { //IAP
                string price = Singleton<InAppPurchaser>.Instance.GetPriceById(startProductIdx);

                cell.InitShopCell(ShopCellType.Coin, coinProducts[startProductIdx - 1], price, startProductIdx, null);

                cellList.Add(cell);
                startProductIdx++;
            }

            RectTransform cellTrs = cell.GetComponent<RectTransform>();
            // Passing false keeps the prefab's local layout values under the new parent instead of
            // preserving its world position.
            cellTrs.SetParent(cellParent, false);
            cellTrs.anchoredPosition = new Vector2(0, currPosY);

            currPosY -= marginY;
        }

        SetHeightByPlatform();

        if (Application.platform == RuntimePlatform.Android) {
            restoreButton.SetActive(false);
        }


    }


    public override void ShowPopup() {
        SetColorByTheme();
        base.ShowPopup();
        titleText.text = GameUtil.GetTextValue("storeTitle", titleText);
        // Keeps the coin display above the popup while it is open; HidePopup undoes this with
        // ResetSibling.
        Singleton<CoinArea>.Instance.SetAsLastSibling(true);
        Singleton<InAppPurchaser>.Instance.InitializePurchasing();
    }

    public override void HidePopup() {
        base.HidePopup();
        Singleton<CoinArea>.Instance.ResetSibling();

    }

    public void ShowLackCoinPopup() {
        SetColorByTheme();
        // Calls the base show directly, so unlike ShowPopup it does not initialise purchasing
        // again.
        base.ShowPopup();
        titleText.text = GameUtil.GetTextValue("lackCoinTitle",titleText);
        Singleton<CoinArea>.Instance.SetAsLastSibling(true);
    }


    public void OnPressedRestore() {
        Singleton<InAppPurchaser>.Instance.RestorePurchase();
    }

    public void OnPrssedRemoveAdCell() {
        Singleton<SoundManager>.Instance.PlayEffect(EffectSound.Touch);
        SetDimmingImage(true, 0.2f);

        removeAdPopup.ShowRemoveAdsPopup(noAdsPrice, this);
    }

    #region Dimming
    private void SetDimmingImage(bool isEnable , float dur = 0.2f) {
        dimming.gameObject.SetActive(isEnable);
        if (isEnable) {
            dimming.color = Color.clear;
            // Starts from clear each time and tweens the alpha to 0.5 with DOTween.
            dimming.DOFade(0.5f, dur);
        }
    }

    public void OnPressedDimmingOnRemoveAdPopup() {
        SetDimmingImage(false, 0.2f);
        removeAdPopup.HidePopup();
    }
    #endregion 

    private void SetColorByTheme() {
        titleImg.color = GameColor.GetCurrTheme().bg;
        for (int i = 0 ; i < cellList.Count ; i ++) {
            cellList[i].ChangeColorByCurrStage();
        }
    }

    /// <summary>
    /// When ads are not removed, the card moves up to Y 40 and gets the taller height for the extra
    /// cell. The non-Android height also applies to every platform other than Android.
    /// </summary>
    private void SetHeightByPlatform() {
        bool isNoAd = Singleton<PlayerPrefsManager>.Instance.GetIsRemovedAd();
        RectTransform card = GetComponent<RectTransform>();

        if (!isNoAd) {
            transform.localPosition = new Vector2(0, 40);
        }

        switch (Application.platform) {
            case RuntimePlatform.Android:
                card.sizeDelta = (isNoAd) ? new Vector2(card.sizeDelta.x, 800) : new Vector2(card.sizeDelta.x, 880);
                break;

            case RuntimePlatform.IPhonePlayer:
                card.sizeDelta = (isNoAd) ? new Vector2(card.sizeDelta.x, 850) : new Vector2(card.sizeDelta.x, 940);
                break;

            default:
                card.sizeDelta = (isNoAd) ? new Vector2(card.sizeDelta.x, 850) : new Vector2(card.sizeDelta.x, 940);
                break;
        }

    }





}
