using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prefabs shared by several scenes, built once outside every scene as the missing prefab
/// files held them.
/// </summary>
public static class Prefabs {
    public static Transform PopupRoot;
    public static Image Dimming;
    public static Toast Toast;
    public static Transform Coin;

    public static void Make() {
        Host.MakePrefab(() => {
            PopupRoot = Build.Go("PopupRoot").transform;

            Dimming = Build.Add<Image>(Build.Go("Dimming"));
            Dimming.gameObject.AddComponent<Button>();

            GameObject toast = Build.Go("Toast");
            Toast = Build.Add<Toast>(toast, "rectTrs", toast.transform, "showTime", 0.3f);
            Coin = Build.Add<Image>(Build.Go("Coin")).transform;
            return 0;
        });
        Popups.Make();
        InGamePopups.Make();
        SelectStageScene.Make();
        SelectLevelScene.Make();
        InGameScene.Make();
    }
}
