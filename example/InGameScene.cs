using UnityEngine;
using UnityEngine.UI;

public static class InGameScene {
    public static void Make() {
    }

    public static void Scene() {
    }
}
