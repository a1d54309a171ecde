/*
 * Builds the five popup templates used in InGame inside one Host.MakePrefab call and keeps them in
 * static fields. Assign later copies whatever those fields hold into a PopupManager's prefab
 * fields, so it writes nulls if Make has not run. Each popup gets its title and other texts from
 * Labels, which Add puts ahead of the popup's remaining field pairs. Its buttons are wired to the
 * new component's handlers once that component exists.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prefabs of the popups PopupManager creates only in InGame.
/// </summary>
public static class InGamePopups {
    static HintPopup hint;
    static StageClearPopup stageClear;
    static ShowAdPopup showAd;
    static CollectDetailPopup collectDetail;
    static InterstitialTutoPopup koreanTuto;

    public static void Make() {
        Host.MakePrefab(() => {
            GameObject h = Build.Go("HintPopup");
            object[] texts = Labels(h, "descText");
            // Buy and No get empty titles so that Build.Title can hand their Title texts to
            // costText and noText. The buttons' Images, not the Buttons, go to buyButton and
            // noButton.
            Button buy = Build.Button("Buy", h.transform, null, ""), no = Build.Button("No", h.transform, null, "");
            hint = Add<HintPopup>(h, texts, "titleTextKey", "hintTitle", "buyButton", buy.GetComponent<Image>(), "noButton", no.GetComponent<Image>(),
                "costText", Build.Title(buy), "noText", Build.Title(no));
            // Listeners are added after Add, because they are bound to the popup component Add
            // created.
            buy.onClick.AddListener(hint.OnPressedBuyButton);
            no.onClick.AddListener(hint.OnPressedNoButton);

            GameObject s = Build.Go("StageClearPopup");
            texts = Labels(s, "stageText", "unlockText");
            Button skip = Build.Button("Skip", s.transform, null);
            // stageSprite gets one sprite per stage, as SelectStageScene.MaxStages counts them,
            // and ribbonSprite gets three. particles is an array holding a single Image.
            stageClear = Add<StageClearPopup>(s, texts, "titleTextKey", "stageClearTitle", "ani", s.AddComponent<Animator>(), "autoHideDelay", 2f,
                "stageSprite", Build.Arts("stage", SelectStageScene.MaxStages()), "ribbonSprite", Build.Arts("ribbon", 3), "particles", new[] { Build.Add<Image>("particle", s.transform) });
            skip.onClick.AddListener(stageClear.OnPressedSkip);

            GameObject a = Build.Go("ShowAdPopup");
            texts = Labels(a, "showAdDesc");
            Button watch = Build.Button("Watch", a.transform, null, ""), close = Build.Button("No", a.transform, null, "");
            showAd = Add<ShowAdPopup>(a, texts, "titleTextKey", "showAdTitle", "watchImg", watch.GetComponent<Image>(), "noImg", close.GetComponent<Image>(),
                "watchImgText", Build.Title(watch), "noText", Build.Title(close));
            watch.onClick.AddListener(showAd.OnPressedWatchButton);
            close.onClick.AddListener(showAd.OnPressedNoButton);

            GameObject k = Build.Go("KoreanTuto");
            // Labels with no names gives only the titleText pair.
            texts = Labels(k);
            Button ok = Build.Button("Ok", k.transform, null);
            koreanTuto = Add<InterstitialTutoPopup>(k, texts, "titleTextKey", "koreanTuto");
            ok.onClick.AddListener(koreanTuto.OnPressedUp);

            // Built with no parent and no onClose, so its close button calls the popup's own
            // OnPressedClose.
            collectDetail = Popups.CollectDetail(null);
            // The popups are kept in the static fields above; the lambda returns only 0.
            return 0;
        });
    }

    /// <summary>The popup's title and the given texts, first on screen, as ("field", Text) pairs.</summary>
    static object[] Labels(GameObject popup, params string[] names) {
        // Every list starts with titleText: Labels(h, "descText") gives { "titleText", Text,
        // "descText", Text }, already in the name-then-value shape that Build.Add reads. Each name
        // is also used as the label's object name.
        return names.Prepend("titleText").SelectMany(n => new object[] { n, Build.Label(n, popup.transform) }).ToArray();
    }

    static T Add<T>(GameObject popup, object[] texts, params object[] pairs) where T : BasePopup {
        // The texts come first. A later pair naming the same field overwrites it, because Set runs
        // in order.
        return Build.Add<T>(popup, texts.Concat(pairs).ToArray());
    }

    public static void Assign(PopupManager pm) {
        // Each name has to match a field declared on PopupManager or one of its base types;
        // otherwise Set throws MissingFieldException.
        Build.Set(pm, "hintPopupPrefab", hint);
        Build.Set(pm, "stageClearPopupPrefab", stageClear);
        Build.Set(pm, "showAdPopupPrefab", showAd);
        Build.Set(pm, "collectDetailPopupPrefab", collectDetail);
        Build.Set(pm, "koreanTutoPrefab", koreanTuto);
    }
}
