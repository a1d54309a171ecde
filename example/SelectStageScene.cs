using UnityEngine;
using UnityEngine.UI;

public static class SelectStageScene {
    public static void Make() {
    }

    public static void Scene() {
    }
}
