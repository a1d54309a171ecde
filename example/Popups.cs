/*
 * Builds the SelectStage and SelectLevel popup templates in one Host.MakePrefab call: shop,
 * tutorial, credit, collect album, coin ad and setting tutorial. They are kept in statics until
 * Assign copies them into a PopupManager. Root gives each popup a child Text named after the popup
 * plus "Title", and Add finds that child by name and passes it as titleText along with the title
 * key. Each builder makes cells and nested popups first, adds the popup component with them, then
 * wires buttons to that component. CollectDetail is public, so InGamePopups builds its detail
 * popup the same way.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The popups PopupManager creates on SelectStage and SelectLevel, and the collect detail popup.
/// </summary>
public static class Popups {
    static ShopPopup shop;
    static TutorialPopup tutorial;
    static CreditPopup credit;
    static CollectPopup collect;
    static CoinAdPopup coinAd;
    static InterstitialTutoPopup settingTuto;

    public static void Make() {
        Host.MakePrefab(() => {
            shop = Shop();
            tutorial = Tutorial();
            credit = Credit();
            collect = Collect();
            coinAd = CoinAd();
            // The setting tutorial has no button. It carries an Image and reacts to a pointer up
            // on the popup object itself, and it is both stored in settingTuto and returned from
            // the lambda.
            GameObject go = Root("SettingTuto");
            go.AddComponent<Image>();
            InterstitialTutoPopup tuto = Add<InterstitialTutoPopup>(go, "settingTuto");
            Build.OnPointer(tuto, EventTriggerType.PointerUp, e => tuto.OnPressedUp());
            return settingTuto = tuto;
        });
    }

    public static void Assign(PopupManager pm) {
        Build.Set(pm, "shopPopupPrefab", shop);
        Build.Set(pm, "tutorialPopupPrefab", tutorial);
        Build.Set(pm, "creditPopupPrefab", credit);
        Build.Set(pm, "collectPopupPrefab", collect);
        Build.Set(pm, "coinAdPopupPrefab", coinAd);
        Build.Set(pm, "settingTutoPrefab", settingTuto);
    }

    /// <summary>A popup's object with its title text, named after it.</summary>
    static GameObject Root(string name, Transform parent = null) {
        GameObject go = Build.Go(name, parent);
        Build.Label(name + "Title", go.transform);
        return go;
    }

    static T Add<T>(GameObject go, string titleKey, params object[] pairs) where T : BasePopup {
        // Only objects made by Root carry the expected name plus "Title" child.
        Text title = go.transform.FindChild(go.name + "Title").GetComponent<Text>();
        // titleText and titleTextKey are appended after the caller's pairs, so they overwrite any
        // pair of the same name.
        return Build.Add<T>(go, pairs.Concat(new object[] { "titleText", title, "titleTextKey", titleKey }).ToArray());
    }

    static Button Dimming(string name, Transform parent) {
        // Dimming buttons start inactive and carry an Image beside the Button.
        GameObject go = Build.Go(name, parent, false);
        go.AddComponent<Image>();
        return go.AddComponent<Button>();
    }

    static int Categories() {
        // Reads the three collecting files and, for each, counts the lines that start with "*";
        // the largest count sizes the icon arrays, so counts of 5, 7 and 6 give 7. Data throws if
        // any of the files is absent.
        return new[] { "Kor", "Eng", "Jpa" }.Max(c => Build.Data("Collecting/" + c + ".txt").text.Split('\n').Count(l => l.StartsWith("*")));
    }

    static ShopPopup Shop() {
        GameObject c = Build.Go("ShopCell");
        Image icon = Build.Add<Image>("Icon", c.transform);
        Text product = Build.Label("Product", c.transform);
        Button buy = Build.Button("Buy", c.transform, null, "");
        // The cell's buy button calls the cell's own handler, not the popup's.
        ShopCell cell = Build.Add<ShopCell>(c, "cellIcon", icon, "productNameText", product, "buyButtonImg", buy.GetComponent<Image>(), "buyButtonText", Build.Title(buy));
        buy.onClick.AddListener(cell.OnPressedBuyIcon);

        GameObject go = Root("ShopPopup");
        Transform cells = Build.Go("Cells", go.transform).transform;
        Button restore = Build.Button("Restore", go.transform, null, "");
        Button close = Build.Button("Close", go.transform, null);
        Button dim = Dimming("AdDimming", go.transform);
        // The remove-ads popup is nested inside the shop and built with Root, so Add can find its
        // title.
        GameObject ra = Root("RemoveAdsPopup", go.transform);
        Text desc = Build.Label("Desc", ra.transform);
        Button buyNoAds = Build.Button("BuyNoAds", ra.transform, null, "");
        Button no = Build.Button("No", ra.transform, null, "");
        RemoveAdsPopup remove = Add<RemoveAdsPopup>(ra, "removeAdTitle", "priceText", Build.Title(buyNoAds), "descText", desc, "noText", Build.Title(no));
        // restoreButton takes the Restore GameObject, while restoreText takes its Title text.
        ShopPopup p = Add<ShopPopup>(go, "storeTitle", "shopCellPrefab", cell, "prices", new[] { "$0.99", "$2.99", "$5.99", "$12.99", "$19.99" },
            "coinProducts", new[] { 650, 1800, 4000, 10000, 20000 }, "cellParent", cells, "restoreText", Build.Title(restore),
            "dimming", dim.GetComponent<Image>(), "removeAdPopup", remove, "restoreButton", restore.gameObject);
        restore.onClick.AddListener(p.OnPressedRestore);
        close.onClick.AddListener(p.OnPressedClose);
        dim.onClick.AddListener(p.OnPressedDimmingOnRemoveAdPopup);
        buyNoAds.onClick.AddListener(remove.OnPressedRemoveAd);
        // The remove-ads No button calls the same handler as the dimming button.
        no.onClick.AddListener(p.OnPressedDimmingOnRemoveAdPopup);
        return p;
    }

    static TutorialPopup Tutorial() {
        GameObject go = Root("TutorialPopup");
        GameObject pages = Build.Go("Pages", go.transform);
        ScrollRect scroll = pages.AddComponent<ScrollRect>();
        // Pages sit at x 0, 720 and 1440, and the content width is 1440, matching the contentSpace
        // of 720 given to SnapScrollView.
        scroll.content = (RectTransform)Build.Go("Content", pages.transform).transform;
        scroll.content.sizeDelta = new Vector2(1440, 0);
        Text[] descs = new Text[3];
        Animator[] anis = new Animator[3];
        Text[][] slots = new Text[3][];
        // Slot counts per page of 4, 6 and 4 match the lengths of the English sample words TREE,
        // CATDOG and STAR given below.
        int[] letters = { 4, 6, 4 };
        for (int i = 0; i < 3; i++) {
            GameObject page = Build.Go("Page" + (i + 1), scroll.content);
            page.transform.localPosition = new Vector2(720 * i, 0);
            anis[i] = page.AddComponent<Animator>();
            descs[i] = Build.Label("Desc", page.transform);
            // Each page gets one Desc label and its row of "Letter" labels, and slots[i] keeps
            // that row for t1Texts, t2Texts or t3Texts.
            slots[i] = Enumerable.Range(0, letters[i]).Select(k => Build.Label("Letter", page.transform)).ToArray();
        }
        SnapScrollView snap = Build.Add<SnapScrollView>(pages, "snapTime", 0.3f, "contentSpace", 720f, "contentRoot", scroll.content,
            "dotPrefab", Build.Add<Image>(Build.Go("Dot")), "dotsRoot", Build.Go("Dots", go.transform).transform,
            "highlightDotColor", Color.white, "commonDotColor", new Color(1, 1, 1, 0.4f));
        // Scroll movement and pointer down and up on the pages drive the snap view.
        scroll.onValueChanged.AddListener(snap.OnValueChanged);
        Build.OnPointer(snap, EventTriggerType.PointerDown, e => snap.OnPressedDown());
        Build.OnPointer(snap, EventTriggerType.PointerUp, e => snap.OnPressedUp());
        Button close = Build.Button("Close", go.transform, null);
        TutorialPopup p = Add<TutorialPopup>(go, "tutorialTitle", "snapScroll", snap, "tutoDescs", descs, "anis", anis,
            "t1Tutorial", new[] { "사과나무", "TREE", "ともだち" }, "t2Tutorial", new[] { "고양이강아지", "CATDOG", "りんごみかん" },
            "t3Tutorial", new[] { "하늘바다", "STAR", "そらうみ" }, "t1Texts", slots[0], "t2Texts", slots[1], "t3Texts", slots[2]);
        close.onClick.AddListener(p.OnPressedClose);
        return p;
    }

    static CreditPopup Credit() {
        GameObject go = Root("CreditPopup");
        Text language = Build.Label("Language", go.transform);
        string[] names = { "Korean", "English", "Japanese" };
        string[] labels = { "한국어", "English", "日本語" };
        // Each button is titled with its language's own name.
        Button[] buttons = names.Select((n, i) => Build.Button(n, go.transform, null, labels[i])).ToArray();
        Text creditText = Build.Label("Credit", go.transform);
        Button close = Build.Button("Close", go.transform, null);
        CreditPopup p = Add<CreditPopup>(go, "creditTitle", "langaugeText", language, "creditText", creditText, "buttons", buttons);
        // Country binds each button to its own country parameter; a lambda written here would
        // capture the shared loop variable i, which reads 3 when clicked and overruns names.
        for (int i = 0; i < 3; i++) Country(buttons[i], p, names[i]);
        close.onClick.AddListener(p.OnPressedClose);
        return p;
    }

    static void Country(Button b, CreditPopup p, string country) {
        b.onClick.AddListener(() => p.OnPressedCountryButton(country));
    }

    static CollectPopup Collect() {
        GameObject c = Build.Go("CollectCell");
        Image icon = Build.Add<Image>("Icon", c.transform);
        Text category = Build.Label("Category", c.transform);
        Text count = Build.Label("Count", c.transform);
        Button more = Build.Button("SeeMore", c.transform, null, "");
        CollectCell cell = Build.Add<CollectCell>(c, "iconImg", icon, "categoryText", category, "countText", count, "seeMoreButton", more,
            "seeMoreText", Build.Title(more), "underLine", Build.Add<Image>("UnderLine", c.transform));

        GameObject go = Root("CollectPopup");
        RectTransform cells = (RectTransform)Build.Go("Cells", go.transform).transform;
        Button close = Build.Button("Close", go.transform, null);
        Button dim = Dimming("DetailDimming", go.transform);
        // p starts null because the detail popup's onClose lambda refers to it. The lambda reads p
        // only when clicked, which is after Add has set it.
        CollectPopup p = null;
        CollectDetailPopup detail = CollectDetail(go.transform, () => p.OnPresssDimming());
        // One count sizes both the coloured and the gray icon arrays, so they have equal lengths.
        int n = Categories();
        p = Add<CollectPopup>(go, "collectTitle", "collectCellPrefab", cell, "collectCellParent", cells, "collectIcons", Build.Arts("collect", n),
            "grayCollectIcons", Build.Arts("collectGray", n), "dimming", dim.GetComponent<Image>(), "detailPopup", detail);
        close.onClick.AddListener(p.OnPressedClose);
        // The dimming button and the nested detail popup's close button both call OnPresssDimming.
        dim.onClick.AddListener(p.OnPresssDimming);
        return p;
    }

    /// <summary>
    /// A collect detail popup (call inside Host.MakePrefab); its close button pops the popup, or
    /// calls onClose when given (the album's own detail view).
    /// </summary>
    public static CollectDetailPopup CollectDetail(Transform parent, UnityAction onClose = null) {
        // Each detail popup gets its own AnswerCell template and AnswerCellRoot.
        GameObject cell = Build.Go("AnswerCell");
        AnswerCell answerCell = Build.Add<AnswerCell>(cell, "blockBG", Build.Add<Image>(cell), "textObj", Build.Label("Letter", cell.transform));
        AnswerCellRoot answers = Build.Add<AnswerCellRoot>(Build.Go("AnswerCellRoot"), "space", 70f, "cellPrefab", answerCell);

        GameObject go = Build.Go("CollectDetailPopup", parent);
        Transform bg = Build.Add<Image>("Bg", go.transform).transform;
        Image icon = Build.Add<Image>("Icon", go.transform);
        Text category = Build.Label("Category", go.transform);
        Text count = Build.Label("Count", go.transform);
        Transform words = Build.Go("Words", go.transform).transform;
        GameObject reward = Build.Go("Reward", go.transform, false);
        Text rewardText = Build.Label("RewardText", reward.transform);
        Text cost = Build.Label("Cost", reward.transform);
        Button close = Build.Button("Close", go.transform, null);
        // The category Text serves as both titleText and categoryText. wordPrefab is a label with
        // no parent, and icons is sized by Categories, which reads the data files again on each
        // call.
        CollectDetailPopup p = Build.Add<CollectDetailPopup>(go, "titleText", category, "mainIcon", icon, "wordParent", words, "categoryText", category,
            "countText", count, "wordPrefab", Build.Label("CollectWord", null), "leftPosX", -140, "icons", Build.Arts("collect", Categories()),
            "bgTrs", bg, "collectRewardObj", reward, "collectRewardText", rewardText, "collectingCost", cost, "ansCellRootPrefab", answers, "closeTrs", close.transform);
        // A given onClose replaces the popup's own OnPressedClose rather than being added to it.
        close.onClick.AddListener(onClose ?? p.OnPressedClose);
        return p;
    }

    static CoinAdPopup CoinAd() {
        GameObject go = Root("CoinAdPopup");
        Text desc = Build.Label("Desc", go.transform);
        Text cost = Build.Label("Cost", go.transform);
        Text multiple = Build.Label("Multiple", go.transform);
        Button watch = Build.Button("Watch", go.transform, null, "");
        Button no = Build.Button("No", go.transform, null, "");
        // The costs go to separate Cost and Multiple texts; Watch is wired to the watch handler
        // and No to OnPressedClose.
        CoinAdPopup p = Add<CoinAdPopup>(go, "coinAdTitle", "costText", cost, "costMultipleText", multiple, "descText", desc, "noText", Build.Title(no),
            "watchImgText", Build.Title(watch), "noImg", no.GetComponent<Image>(), "watchImg", watch.GetComponent<Image>());
        watch.onClick.AddListener(p.OnPressedWatchButton);
        no.onClick.AddListener(p.OnPressedClose);
        return p;
    }
}
