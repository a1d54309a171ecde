using UnityEngine;
using UnityEngine.UI;

public static class InGamePopups {
    public static void Make() {
    }

    public static void Assign(PopupManager popups) {
    }
}
