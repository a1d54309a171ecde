/*
 * Builds the SelectLevel scene, and through Host.MakePrefab a level button plus one word tower per
 * stage, registered as the resources Stages/Stage<n>_new. Each tower puts a 1440 by 2880
 * background, three clouds, a gradient and roots for buttons and level texts under one Content
 * object. The level button and the unparented level text are shared by every tower as prefabs. The
 * scene itself is a ScrollRect whose TowerParent content goes to SelectLevelController as
 * wordTowerParnet, under a top bar with Back and the coin area.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The SelectLevel scene and the word tower prefabs it loads from Resources, one per stage.
/// </summary>
public static class SelectLevelScene {
    public static void Make() {
        Host.MakePrefab(() => {
            GameObject button = Build.Go("Level");
            Build.Add<Image>(button);
            Button b = button.AddComponent<Button>();
            // The button wires its own Image, Button, number label and start icon into
            // LevelButton.
            LevelButton lb = Build.Add<LevelButton>(button, "buttonBg", button.GetComponent<Image>(), "lvButton", b,
                "levelText", Build.Label("Num", button.transform), "startIcon", Build.Add<Image>("StartIcon", button.transform).gameObject);
            // A click on the prefab button goes to its LevelButton.
            b.onClick.AddListener(lb.OnPressedLevelButton);
            // Created with no parent, so it exists only as the prefab handed to every tower.
            Text levelText = Build.Label("LevelText", null);

            // Towers cover the largest stage count of any language: with 5 Kor, 7 Eng and 6 Jpa
            // stages, Stage1_new through Stage7_new are made.
            for (int n = 1; n <= SelectStageScene.MaxStages(); n++) {
                GameObject tower = Build.Go("WordTower" + n);
                Transform content = Build.Go("Content", tower.transform).transform;
                Image bg = Build.Add<Image>("Bg", content, "sprite", Build.Art("tower" + n, 1440, 2880));
                bg.rectTransform.sizeDelta = new Vector2(1440, 2880);
                Cloud[] clouds = new Cloud[3];
                for (int i = 0; i < clouds.Length; i++) {
                    clouds[i] = Build.Add<Cloud>("Cloud", content);
                    // Clouds alternate sides and rise 400 each: i=0 at (-250, 300), i=1 at (250,
                    // 700), i=2 at (-250, 1100).
                    clouds[i].transform.localPosition = new Vector2(i % 2 == 0 ? -250 : 250, 300 + 400 * i);
                }
                Build.Add<WordTower>(tower, "clouds", clouds, "levelButtonPrefab", lb, "gradinetBg", Build.Add<Image>("Gradient", content),
                    "levelScrollContent", content, "bgImgTrs", bg.transform, "levelTextPrefab", levelText,
                    "btnRoot", Build.Go("ButtonRoot", content.transform).transform, "levelTextRoot", Build.Go("LevelTexts", content.transform).transform);
                Host.RegisterResource("Stages/Stage" + n + "_new", tower);
            }
            return 0;
        });
    }

    public static void Scene() {
        Build.Add<Camera>(Build.Go("Main Camera"));
        GameObject canvas = Build.Go("Canvas");
        canvas.AddComponent<CanvasScaler>();
        ScrollRect scroll = Build.Add<ScrollRect>("LevelScroll", canvas.transform);
        scroll.content = (RectTransform)Build.Go("TowerParent", scroll.transform).transform;
        SelectLevelController ctrl = Build.Add<SelectLevelController>(canvas, "wordTowerParnet", scroll.content, "fallDelay", 0.05f, "fallTime", 0.3f, "scrollRect", scroll);
        Transform top = Build.Add<SafeAreaSetter>("TopBar", canvas.transform, "isTopStretch", true).transform;
        // Back calls the controller's OnBack.
        Build.Button("Back", top, ctrl.OnBack);
        Scenes.CoinArea(top, canvas.transform);
    }
}
