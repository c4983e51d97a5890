/*
 * Applies motion blur as a camera image effect by keeping a persistent, downsampled buffer that
 * stays alive across frames. Each frame, the source is blitted through the blur material into that
 * buffer, and the buffer is then copied to the destination. The Strength setter clamps the value,
 * sends it to the material and turns the component off at zero. The justEnabled flag makes the
 * first frame after enabling fill the buffer with the plain source image first.
 */
using UnityEngine;

public sealed class MotionBlurEffect : MonoBehaviour {
    public int downsamplingFactor = 1;
    public float strength = 0.6f;

    public Shader mobileMotionBlurShader;
    private Material mobileMotionBlurMaterial;
    private RenderTexture motionBlurBuffer;

    private bool justEnabled;

    public float Strength {
        get {
            return strength;
        }
        set {
            var strengthClamp = Mathf.Clamp01(value);
            if(strength != strengthClamp) {
                strength = strengthClamp;
                updateStrength();
                updateEnabled();
            }
        }
    }

    private void Awake() {
        mobileMotionBlurMaterial = new Material(mobileMotionBlurShader);
        mobileMotionBlurMaterial.name = "MobileMotionBlurMaterial";
        mobileMotionBlurMaterial.hideFlags = HideFlags.HideAndDontSave;

        // The casts run before the division, so this is integer division: a downsamplingFactor of
        // 2 on a 1280x720 camera gives a 640x360 buffer.
        int width = (int) camera.pixelWidth / downsamplingFactor;
        int height = (int) camera.pixelHeight / downsamplingFactor;
        motionBlurBuffer = new RenderTexture(width, height, 0);
        motionBlurBuffer.wrapMode = TextureWrapMode.Clamp;
        motionBlurBuffer.useMipMap = false;
        motionBlurBuffer.isPowerOfTwo = true;
        motionBlurBuffer.filterMode = FilterMode.Bilinear;
        motionBlurBuffer.hideFlags = HideFlags.HideAndDontSave;
        motionBlurBuffer.Create();

        updateStrength();
        updateEnabled();

        justEnabled = true;
    }

    private void OnDestroy() {
        Destroy(motionBlurBuffer);
        Destroy(mobileMotionBlurMaterial);
    }

    // Called by camera to apply image effect
    private void OnRenderImage (RenderTexture source, RenderTexture destination)
    {
        // The buffer can lose its hardware resource, so it is recreated before use whenever
        // IsCreated reports false.
        if(!motionBlurBuffer.IsCreated()) {
            motionBlurBuffer.Create();
        }

        // Seeding with the unblurred frame keeps whatever the buffer held before enabling out of
        // the blend.
        if(justEnabled) {
            motionBlurBuffer.DiscardContents();
            Graphics.Blit(source, motionBlurBuffer);
            RenderTexture.active = null;
            justEnabled = false;
        }

        mobileMotionBlurMaterial.SetTexture("_MotionBlurTex", motionBlurBuffer);

        // The material reads the buffer's previous contents through _MotionBlurTex while this blit
        // writes the new frame into that same buffer, so each frame builds on the last.
        Graphics.Blit(source, motionBlurBuffer, mobileMotionBlurMaterial);
        RenderTexture.active = null;

        Graphics.Blit(motionBlurBuffer, destination);
        RenderTexture.active = null;
    }

    private void updateStrength() {
        mobileMotionBlurMaterial.SetFloat("_Strength", strength);
    }

    private void updateEnabled() {
        // Only a strength of exactly zero disables the effect. Any change of enabled state also
        // sets justEnabled, so the buffer is reseeded on the next rendered frame.
        bool shouldBeEnabled = strength > 0;
        if(enabled != shouldBeEnabled) {
            justEnabled = true;
            enabled = shouldBeEnabled;
        }
    }
}
