/*
 * Each curve maps start, end and a progress t to a value between them; the Ease helpers apply one
 * curve to every component of a vector or colour. All four curves clamp t to 0..1, linear through
 * Mathf.Lerp.
 */
using System;
using UnityEngine;

/// <summary>
/// Easing functions as (start, end, t) with t from 0 to 1, and helpers that apply one to vectors
/// and colours.
/// </summary>
public static class EasingUtil {
    public static float linear(float start, float end, float t) {
        return Mathf.Lerp(start, end, t);
    }

    public static float easeOutQuad(float start, float end, float t) {
        t = Mathf.Clamp01(t);
        // Slope 2 - 2t: fast start, flat at the end; t = 0.5 gives 75% of the way.
        return start + (end - start) * t * (2f - t);
    }

    public static float smoothstep(float start, float end, float t) {
        t = Mathf.Clamp01(t);
        // Slope zero at both ends; t = 0.5 gives exactly halfway.
        return start + (end - start) * t * t * (3f - 2f * t);
    }

    public static float easeOutBack(float start, float end, float t) {
        const float s = 1.70158f;
        // t becomes -1..0, and the curve overshoots end by about 10% near t = 0.58 before settling
        // at end when t = 1.
        t = Mathf.Clamp01(t) - 1f;
        return start + (end - start) * (t * t * ((s + 1f) * t + s) + 1f);
    }

    public static Vector2 EaseVector2(Func<float, float, float, float> ease, Vector2 start, Vector2 end, float t) {
        return new Vector2(ease(start.x, end.x, t), ease(start.y, end.y, t));
    }

    public static Vector3 EaseVector3(Func<float, float, float, float> ease, Vector3 start, Vector3 end, float t) {
        return new Vector3(ease(start.x, end.x, t), ease(start.y, end.y, t), ease(start.z, end.z, t));
    }

    public static Color EaseColor(Func<float, float, float, float> ease, Color start, Color end, float t) {
        return new Color(ease(start.r, end.r, t), ease(start.g, end.g, t), ease(start.b, end.b, t), ease(start.a, end.a, t));
    }
}
