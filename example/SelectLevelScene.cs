using UnityEngine;
using UnityEngine.UI;

public static class SelectLevelScene {
    public static void Make() {
    }

    public static void Scene() {
    }
}
