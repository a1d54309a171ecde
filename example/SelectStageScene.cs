/*
 * Builds the SelectStage scene: a top bar with the coin area and a sound toggle, a stage carousel
 * driven by StageScrollView, and a bottom bar of menu buttons, all wired to one
 * SelectStageController. Make's prefab callback builds the stage circle and keeps it in a static
 * field, which Scene later hands to StageScrollView as circleImgPrefab, so that callback must run
 * before Scene. MaxStages is also used by SelectLevelScene, so both builders make art for the same
 * stage count.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The SelectStage scene: top bar with coins and sound, the stage carousel with its info and
/// buttons, and the bottom bar with help, credit and collection.
/// </summary>
public static class SelectStageScene {
    /// <summary>
    /// Null until the Make callback runs.
    /// </summary>
    static GameObject circle;

    /// <summary>The most stages any country ships, so the carousel has art for each.</summary>
    public static int MaxStages() {
        // Largest Build.Stages length of the three language codes; lengths 5, 7 and 6 give 7.
        return new[] { "Kor", "Eng", "Jpa" }.Max(p => Build.Stages(p).Length);
    }

    public static void Make() {
        Host.MakePrefab(() => {
            circle = Build.Add<Image>(Build.Go("StageCircle")).gameObject;
            Build.Label("Lock", circle.transform, "Locked");
            // The coming-soon label starts hidden.
            Build.Label("CommingSoon", circle.transform, "Coming soon").gameObject.SetActive(false);
            return circle;
        });
    }

    public static void Scene() {
        Build.Add<Camera>(Build.Go("Main Camera"));
        GameObject canvas = Build.Go("Canvas");
        canvas.AddComponent<CanvasScaler>();
        SelectStageController ctrl = canvas.AddComponent<SelectStageController>();

        Transform top = Build.Add<SafeAreaSetter>("TopBar", canvas.transform, "isTopStretch", true).transform;
        Scenes.CoinArea(top, canvas.transform);
        Toggle sound = Build.Add<Toggle>("Sound", top);
        sound.gameObject.AddComponent<Image>();
        sound.onValueChanged.AddListener(ctrl.OnPressedSoundOnOff);

        GameObject root = Build.Go("Stages", canvas.transform);
        ScrollRect scroll = Build.Add<ScrollRect>("Carousel", root.transform);
        scroll.content = (RectTransform)Build.Go("Content", scroll.transform).transform;
        StageInfoView info = Build.Add<StageInfoView>("StageInfo", root.transform);
        // Prev and Next get their listeners below, once the scroll view exists.
        Button prev = Build.Button("Prev", root.transform, null);
        Button next = Build.Button("Next", root.transform, null);
        Button start = Build.Button("Start", root.transform, ctrl.OnPressedStart, "");
        // startText is the Start button's child named Title, so Build.Button must create a child
        // under that name; nextPrevButtons lists Prev before Next.
        StageScrollView sv = Build.Add<StageScrollView>(root, "snapTime", 0.3f, "stageImgSpace", 360f, "circleDefaultScaler", 0.7f,
            "circleImgPrefab", circle, "content", scroll.content, "scrollRect", scroll, "stageImages", Build.Arts("stage", MaxStages()),
            "stageInfoView", info, "startButton", start.GetComponent<Image>(), "startText", start.transform.FindChild("Title").GetComponent<Text>(),
            "nextPrevButtons", new[] { prev.GetComponent<Image>(), next.GetComponent<Image>() }, "startBtnAni", start.gameObject.AddComponent<Animator>());
        // Prev steps back with false, Next forward with true.
        prev.onClick.AddListener(() => sv.OnPressedNextButton(false));
        next.onClick.AddListener(() => sv.OnPressedNextButton(true));
        scroll.onValueChanged.AddListener(sv.OnValueChanged);
        // Pointer down and up on the carousel go to the scroll view through event triggers.
        Build.OnPointer(scroll, EventTriggerType.PointerDown, sv.OnPressedDown);
        Build.OnPointer(scroll, EventTriggerType.PointerUp, sv.OnPressedUp);

        Transform bottom = Build.Add<SafeAreaSetter>("BottomBar", canvas.transform, "isBottomStretch", true).transform;
        Build.Button("Help", bottom, ctrl.OnPressedHelp);
        Build.Button("Credit", bottom, ctrl.OnPressedCredit);
        Build.Button("Collect", bottom, ctrl.OnPressedCollect);

        // The controller's fields are set last, after every object they refer to exists.
        Build.Set(ctrl, "stageSV", sv);
        Build.Set(ctrl, "toggle", sound);
        Build.Set(ctrl, "crossInter", Build.Add<GarmeRen.CrossIntersitial>("CrossIntersitial", canvas.transform));
    }
}
