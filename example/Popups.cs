using UnityEngine;
using UnityEngine.UI;

public static class Popups {
    public static void Make() {
    }

    public static void Assign(PopupManager popups) {
    }
}
