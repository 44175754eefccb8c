/*
 * Applies a full-screen image effect through a material built from the assigned shader. The hue
 * angle reaches the shader as two values between 0 and 1, taken from the angle's cosine and sine.
 * Start creates the material and pushes the serialized angle, SetValue recomputes the shader
 * values at any time, and OnRenderImage blits each frame through the material.
 */
using UnityEngine;

public class Hue : MonoBehaviour
{
    [Header("Hue")]
    [SerializeField]
    private Shader shader;
    [SerializeField]
    [Range(0.0f, 360.0f)]
    private float value;

    private Material material;

    private int propertyVsuId;
    private int propertyVswId;

    private void Awake()
    {
        propertyVsuId = Shader.PropertyToID("_VSU");
        propertyVswId = Shader.PropertyToID("_VSW");
    }

    private void Start()
    {
        material = new Material(shader);
        // The material exists only at runtime and is neither shown nor saved, so OnDestroy
        // destroys it explicitly.
        material.hideFlags = HideFlags.HideAndDontSave;

        // The material must exist before this call, because SetValue skips the shader update while
        // it is null.
        SetValue(value);

        // Disable if we don't support image effects
        if (!SystemInfo.supportsImageEffects)
        {
            enabled = false;
            return;
        }

        // Disable the image effect if the shader can't run on the users graphics card
        if ((shader == null) || (!shader.isSupported))
        {
            enabled = false;
        }
    }

    private void OnDestroy()
    {
        if (material != null)
        {
            Destroy(material);
        }
    }

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (material != null)
        {
            Graphics.Blit(source, destination, material);
        }
    }

    public void SetValue(float value)
    {
        // C# remainder keeps the sign: 450 becomes 90, while -30 stays -30.
        this.value = value % 360.0f;

        if (material != null)
        {
            float cacheValue = this.value * Mathf.Deg2Rad;
            // Cosine and sine are remapped from -1..1 to 0..1. At 90 degrees, _VSU gets 0.5 and
            // _VSW gets 1.0.
            material.SetFloat(propertyVsuId, (Mathf.Cos(cacheValue) * 0.5f) + 0.5f);
            material.SetFloat(propertyVswId, (Mathf.Sin(cacheValue) * 0.5f) + 0.5f);
        }
    }
}
