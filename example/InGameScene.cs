/*
 * Builds the InGame templates once, the three letter blocks and an answer cell root, then lays out
 * the scene in code: top bar, board, solving area, result screen and particle camera, with
 * InGameController added to the canvas last. Scene passes the statics Blocks and CellRoot to
 * SolvingArea, so it relies on Make having filled them. Buttons are created with no click action
 * and are wired to the result or controller handlers once those components exist.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The InGame scene: the letter board, the answer cells, the buttons and the result screen.
/// </summary>
public static class InGameScene {
    public static ExampleBlock[] Blocks;
    public static AnswerCellRoot CellRoot;

    public static void Make() {
        Host.MakePrefab(() => {
            // Blocks keeps the order Korean, English, Japanese, and that array goes to
            // SolvingArea's examplePrefabs unchanged.
            Blocks = new[] { Block("Korean"), Block("English"), Block("Japanese") };
            GameObject cell = Build.Go("AnswerCell");
            AnswerCell ac = Build.Add<AnswerCell>(cell, "blockBG", cell.AddComponent<Image>(), "textObj", Build.Label("Cell", cell.transform));
            // The AnswerCell is the root's cellPrefab, with space 70.
            CellRoot = Build.Add<AnswerCellRoot>(Build.Go("AnswerCellRoot"), "space", 70f, "cellPrefab", ac);
            return 0;
        });
    }

    /// <summary>A letter block; its "Block" text takes the pointer down and enter of a drag.</summary>
    static ExampleBlock Block(string country) {
        GameObject go = Build.Go("ExampleBlock" + country);
        Image bg = go.AddComponent<Image>();
        Text letter = Build.Label("Block", go.transform);
        ExampleBlock b = Build.Add<ExampleBlock>(go, "blockBG", bg, "textObj", letter, "shadow", go.AddComponent<Shadow>(), "ani", go.AddComponent<Animator>());
        // particle was not passed to Add, so Fill gave it a new child carrying a ParticleSystem;
        // that child is switched off here. Get throws if no type in ExampleBlock's chain declares
        // particle.
        Build.Get<ParticleSystem>(b, "particle").gameObject.SetActive(false);
        // The pointer handlers sit on the letter's Text, not on the block root, so a drag has to
        // press or enter the "Block" text to reach the block.
        Build.OnPointer(letter, EventTriggerType.PointerDown, e => b.OnPressedBlock());
        Build.OnPointer(letter, EventTriggerType.PointerEnter, e => b.OnEnterBlock());
        return b;
    }

    public static void Scene() {
        Build.Go("Main Camera").AddComponent<Camera>();
        GameObject canvas = Build.Go("Canvas");
        canvas.AddComponent<CanvasScaler>();

        // The top bar's transform is the parent for the coin area, the level text and both top
        // buttons.
        Transform top = Build.Add<SafeAreaSetter>("TopBar", canvas.transform, "isTopStretch", true).transform;
        Scenes.CoinArea(top, canvas.transform);
        Text level = Build.Label("LevelText", top);
        Button collect = Build.Button("Collect", top, null);
        // WatchAd's empty title makes its Title text available as freeBtnText; the separate AdCost
        // label under it becomes adCostText.
        Button ad = Build.Button("WatchAd", top, null, "");
        Text adCost = Build.Label("AdCost", ad.transform);

        GameObject board = Build.Go("InGameScene", canvas.transform);
        Text word = Build.Label("Word", board.transform);
        Transform answers = Build.Go("Answers", board.transform).transform;
        GameObject fx = Build.Go("CollectEffect", board.transform);
        // colorImg is given two Images, both named "color".
        CollectEffect effect = Build.Add<CollectEffect>(fx, "collectAni", fx.AddComponent<Animator>(),
            "colorImg", new[] { Build.Add<Image>("color", fx.transform), Build.Add<Image>("color", fx.transform) });
        Transform bottom = Build.Add<SafeAreaSetter>("BottomBar", board.transform, "isBottomStretch", true).transform;
        Button reset = Build.Button("Reset", bottom, null);
        Button hint = Build.Button("Hint", bottom, null, "");
        // Reset and Hint each get an Animator that SolvingArea takes as resetButtonAni and
        // hintButtonAni, while their clicks go to the controller below.
        SolvingArea area = Build.Add<SolvingArea>("SolvingArea", board.transform, "examplePrefabs", Blocks, "ansCellPrefab", CellRoot,
            "showText", word, "ansCellParent", answers, "collectEffect", effect,
            "resetButtonAni", reset.gameObject.AddComponent<Animator>(), "hintButtonAni", hint.gameObject.AddComponent<Animator>(),
            "hintRotateStartTime", 10f, "hintRotateInterval", 5f, "wrongCntMax", 3);

        // The result screen starts inactive, so Items lists none of its objects until something
        // activates it.
        GameObject res = Build.Go("ResultScene", canvas.transform, false);
        Text congrats = Build.Label("congratuelateText", res.transform);
        Button next = Build.Button("Next", res.transform, null, "");
        Button install = Build.Button("Install", res.transform, null);
        ResultScene result = Build.Add<ResultScene>(res, "ani", res.AddComponent<Animator>(), "giftBoxSprites", Build.Arts("giftBox", 3),
            "circles", new[] { Build.Add<Image>("circle", res.transform), Build.Add<Image>("circle", res.transform), Build.Add<Image>("circle", res.transform) },
            "congratuelateText", congrats,
            "nextButton", next.GetComponent<Image>(), "nextButtonText", Build.Title(next), "congratuelateWords", new[] { "GREAT!", "AWESOME!", "EXCELLENT!" });
        // The result buttons are bound to the ResultScene component, which exists only after Add.
        next.onClick.AddListener(result.OnPressedNextButton);
        install.onClick.AddListener(result.OnPressedInstallButton);

        // The particle camera is a separate root with its own Camera, passed as cam.
        GameObject particles = Build.Go("ParticleCamera");
        Build.Add<ParticleCamera>(particles, "cam", particles.AddComponent<Camera>());

        // Added last so its Awake, which starts the level, finds the solving area awake.
        InGameController ctrl = Build.Add<InGameController>(canvas, "solvingArea", area, "inGameScene", board, "resultScene", result,
            "coloringButtons", new[] { ad.GetComponent<Image>(), hint.GetComponent<Image>() }, "adCostText", adCost, "stageText", level,
            "freeBtnText", Build.Title(ad), "hintBtnText", Build.Title(hint), "endDelay", 0.8f, "effDelay", 1.2f);
        // Reset, Hint, Collect and WatchAd are wired here because the controller is the last
        // component created.
        reset.onClick.AddListener(ctrl.OnResetButton);
        hint.onClick.AddListener(ctrl.OnPressedHintButton);
        collect.onClick.AddListener(ctrl.OnPressedCollectButton);
        ad.onClick.AddListener(ctrl.OnPressedShowAdButton);
    }
}
