using UnityEngine;

/// <summary>
/// Hides the Android navigation bar by asking for full screen (immersive mode).
/// </summary>
public class DisableSystemUI {
    public void DisableNavUI() {
        Screen.fullScreen = true;
    }

    public void Run() {
        Screen.fullScreen = true;
    }
}
