/*
 * Draws an orthographic camera by hand into a half-resolution render texture once per frame. Awake
 * sets up the texture and starts the render loop, and OnDestroy releases the texture.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class ParticleCamera : MonoBehaviour {
    [SerializeField] private Camera cam;

    private RenderTexture _renderTexture;

    #region UNITY FUNCTIONS

    private void Awake() {
        if(!cam.orthographic) {
            Debug.LogError("The particle camera must be orthographic in order to work.");
        }

        // Screen.height / 2 is integer division, so a 1080-pixel screen gives 540, which shows one
        // world unit per screen pixel vertically.
        cam.orthographicSize = Screen.height / 2;
        _renderTexture = new RenderTexture(Screen.width / 2, Screen.height / 2, 16);
        cam.targetTexture = _renderTexture;

        StartCoroutine(RenderParticles());

        // Disabling the camera stops Unity's automatic render, and the coroutine still calls
        // Render itself.
        cam.enabled = false;
    }

    private void OnDestroy() {
        _renderTexture.Release();
    }

    #endregion

    #region Coroutine

    private IEnumerator RenderParticles() {
        while(true) {
            var currentRT = RenderTexture.active;
            RenderTexture.active = cam.targetTexture;
            cam.Render();
            RenderTexture.active = currentRT;

            yield return new WaitForEndOfFrame();
        }
    }

    #endregion
}
