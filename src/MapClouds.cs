/*
 * Runs each rendered camera frame through one material as a full-screen effect, and keeps itself
 * disabled where image effects are unsupported.
 */
using UnityEngine;

public class MapClouds : MonoBehaviour {
    public Material material;

    public MapClouds() {
    }

    void Awake() {
        if (!SystemInfo.supportsImageEffects) {
            this.SetEnabled(false);
        }
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination) {
        Graphics.Blit(source, destination, this.material);
    }

    public void SetEnabled(bool enable) {
        // Even SetEnabled(true) leaves the component off on such hardware.
        this.enabled = (enable && SystemInfo.supportsImageEffects);
    }
}
