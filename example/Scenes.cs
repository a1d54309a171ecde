/*
 * Builds scenes in code and registers each builder with Host under its scene name. Each builder
 * makes GameObjects through Build, then fills serialized fields by name, either with Build.Set or
 * with the name/value pairs passed to Build.Add. Managers runs only inside Splash, so the managers
 * are created when the splash scene is built. CoinArea is shared with the SelectStage and
 * SelectLevel builders, which put it in their own top bars.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Splash and Loading scenes, as the missing scene files held them, and the registration of
/// every scene by its name.
/// </summary>
public static class Scenes {
    /// <summary>
    /// Host keeps each builder under these names; the three game scenes come from their own builder
    /// classes.
    /// </summary>
    public static void Register() {
        Host.RegisterScene("Splash", Splash);
        Host.RegisterScene("Loading", Loading);
        Host.RegisterScene("SelectStage", SelectStageScene.Scene);
        Host.RegisterScene("SelectLevel", SelectLevelScene.Scene);
        Host.RegisterScene("InGame", InGameScene.Scene);
    }

    /// <summary>The persistent managers, in the order that lets each Awake find what it reads.</summary>
    static void Managers() {
        // Each language code gets its own stage list, under the field named for it.
        Build.Add<StageMapManager>(Build.Go("StageMapManager"), "stageKor", Build.Stages("Kor"), "stageEng", Build.Stages("Eng"), "stageJpa", Build.Stages("Jpa"));
        // collectTextAsset and collectEng are given the same English file.
        Build.Add<CollectingManager>(Build.Go("CollectingManager"), "collectTextAsset", Build.Data("Collecting/Eng.txt"),
            "collectKor", Build.Data("Collecting/Kor.txt"), "collectEng", Build.Data("Collecting/Eng.txt"), "collectJpa", Build.Data("Collecting/Jpa.txt"));
        Build.Add<CountryManager>(Build.Go("CountryManager"));
        Build.Add<PlayerPrefsManager>(Build.Go("PlayerPrefsManager"));
        Build.Add<ADManager>(Build.Go("ADManager"));
        Build.Add<SoundManager>(Build.Go("SoundManager"));
        // One PopupManager is made, and Popups and InGamePopups both receive that same instance.
        PopupManager popups = Build.Add<PopupManager>(Build.Go("PopupManager"), "popupRootPrefab", Prefabs.PopupRoot, "dimmingImgPrefab", Prefabs.Dimming);
        Popups.Assign(popups);
        InGamePopups.Assign(popups);
        Build.Add<ToastManager>(Build.Go("ToastManager"), "toastPrefab", Prefabs.Toast, "viewTime", 1.5f, "toastWaitInterval", 0.3f);
        Build.Add<BackKeyManager>(Build.Go("BackKeyManager"));
        Build.Add<InAppPurchaser>(Build.Go("InAppPurchaser"));
        Build.Add<NativeReviewManager>(Build.Go("NativeReviewManager"), "email", "support@example.com");
    }

    /// <summary>
    /// Creates the managers before anything else in the scene.
    /// </summary>
    static void Splash() {
        Managers();
        GameObject canvas = Build.Go("Canvas");
        canvas.AddComponent<CanvasScaler>();
        Splash splash = canvas.AddComponent<Splash>();
        Image bg = Build.Add<Image>("bgImage", canvas.transform);
        bg.rectTransform.sizeDelta = new Vector2(720, 1280);
        Image logo = Build.Add<Image>("logoImage", canvas.transform);

        GameObject panel = Build.Go("CountryPanel", canvas.transform);
        CheckCountry check = panel.AddComponent<CheckCountry>();
        Build.Label("titleText", panel.transform);
        // Each language button calls OnPressedCountry with its CountryType cast to int.
        Button english = Build.Button("English", panel.transform, () => splash.OnPressedCountry((int)CountryType.English));
        Button korean = Build.Button("Korean", panel.transform, () => splash.OnPressedCountry((int)CountryType.Korean));
        Button japanese = Build.Button("Japanese", panel.transform, () => splash.OnPressedCountry((int)CountryType.Japanese));
        // titleText is looked up by name under the panel, so the label created above must keep the
        // name titleText.
        Build.Set(check, "titleText", panel.transform.FindChild("titleText").GetComponent<Text>());
        // Each button's label is created as the button's child and handed to CheckCountry; korObj
        // and japObj are the Korean and Japanese button objects themselves.
        Build.Set(check, "englishText", Build.Label("englishText", english.transform));
        Build.Set(check, "koreanText", Build.Label("koreanText", korean.transform));
        Build.Set(check, "japanText", Build.Label("japanText", japanese.transform));
        Build.Set(check, "korObj", korean.gameObject);
        Build.Set(check, "japObj", japanese.gameObject);

        Build.Set(splash, "bgImage", bg);
        Build.Set(splash, "logoImage", logo);
        Build.Set(splash, "checkCountry", check);
        Build.Set(splash, "splash", Build.Arts("splash", 3));
    }

    /// <summary>
    /// The coin counter of the top bar, with its shop button; canvas is the scene's "Canvas".
    /// </summary>
    public static CoinArea CoinArea(Transform topBar, Transform canvas) {
        // The area is made a child of topBar; canvas is passed on separately because the area's
        // parent is the bar, not the canvas.
        CoinArea area = Build.Add<CoinArea>("CoinArea", topBar, "coinPrefab", Prefabs.Coin, "coinCnt", 10, "localParent", topBar, "canvas", canvas);
        // The shop button is a child of the area and calls the area's own handler.
        Build.Button("Shop", area.transform, area.OnPressedShopButton);
        return area;
    }

    static void Loading() {
        GameObject canvas = Build.Go("Canvas");
        canvas.AddComponent<CanvasScaler>();
        // The loading scene adds no managers; Loading gets its minDelay and art through the Add
        // pairs.
        Loading loading = Build.Add<Loading>(canvas, "minDelay", 1f, "splash", Build.Arts("loading", 3));
        // bgImage is read back from the Loading component rather than created here, then sized 720
        // by 1280 like the splash background.
        Build.Get<Image>(loading, "bgImage").rectTransform.sizeDelta = new Vector2(720, 1280);
    }
}
