/*
 * Adds a glow post-effect to the camera it sits on. Awake creates two downsampled render textures,
 * a material and a child camera. Before each frame, the child camera copies the main camera and
 * renders the scene with the replacement shader into bufferA. OnRenderImage thresholds that image
 * into bufferB, blurs it by ping-ponging between the buffers, then blends it over the source into
 * the destination. Glow settings reach the material only in Start.
 */
using UnityEngine;

public sealed class MobileGlowScript : MonoBehaviour
{
	// Variables
	public Shader mobileGlowHiddenShader; 
	public Shader mobileGlowReplaceShader;
	
	private RenderTexture bufferA;
	private RenderTexture bufferB;

	private Material mobileGlowMaterial;
	private Camera mobileGlowCamera;

	public float glowIntensity = 1.0f;
	public float glowThreshold = 0.7f;
	public float glowBlurStrength = 1.0f;
	public int blurIterations = 4;
	public int downsamplingFactor = 4;

	// Methods
	private void Awake()
	{
		// This uses integer division: a 1280 by 720 camera with factor 4 gives 320 by 180 buffers.
		var bufferWidth = (int)GetComponent<Camera>().pixelWidth / downsamplingFactor;
		var bufferHeight = (int)GetComponent<Camera>().pixelHeight / downsamplingFactor;

		bufferA = new RenderTexture(bufferWidth, bufferHeight, 0);
		bufferA.wrapMode = TextureWrapMode.Clamp;
		bufferA.useMipMap = false;
		bufferA.isPowerOfTwo = true;
		bufferA.filterMode = FilterMode.Bilinear;
		bufferA.hideFlags = HideFlags.DontSave;
		bufferA.Create();

		bufferB = new RenderTexture(bufferWidth, bufferHeight, 0);
		bufferB.wrapMode = TextureWrapMode.Clamp;
		bufferB.useMipMap = false;
		bufferB.isPowerOfTwo = true;
		bufferB.filterMode = FilterMode.Bilinear;
		bufferB.hideFlags = HideFlags.DontSave;
		bufferB.Create();

		mobileGlowMaterial = new Material(mobileGlowHiddenShader);
		mobileGlowMaterial.hideFlags = HideFlags.DontSave;

		var mobileGlowCameraGameObject = new GameObject("MobileGlowCamera");
		mobileGlowCamera = mobileGlowCameraGameObject.AddComponent<Camera>();
		mobileGlowCamera.transform.parent = transform;
		mobileGlowCamera.hideFlags = HideFlags.DontSave;
		mobileGlowCamera.renderingPath = RenderingPath.Forward;

		mobileGlowMaterial.SetTexture("_GlowTexA", bufferA);
		mobileGlowMaterial.SetTexture("_GlowTexB", bufferB);
	}

	private void Start()
	{
		updateGlowIntensity();
		updateGlowThreshold();
		updateGlowBlurStrength();
		mobileGlowCamera.renderingPath = RenderingPath.Forward;
		mobileGlowCamera.targetTexture = bufferA;
	}

	private void OnDestroy()
	{
		Destroy(bufferA);
		Destroy(bufferB);
		Destroy(mobileGlowMaterial);
	}

	private void OnPreRender()
	{
		mobileGlowCamera.CopyFrom(GetComponent<Camera>());
		// CopyFrom takes all settings from the main camera, so the target texture has to be set
		// again after it.
		mobileGlowCamera.targetTexture = bufferA;
		mobileGlowCamera.RenderWithShader(mobileGlowReplaceShader, "MobileGlowReplacement");
	}

	private void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		// Render textures can lose their hardware surface, so they are recreated before use.
		if (!bufferA.IsCreated())
		{
            bufferA.Create();
		}
		if (!bufferB.IsCreated())
		{
			bufferB.Create();
		}

		bufferB.DiscardContents();
		Graphics.Blit(bufferA, bufferB, mobileGlowMaterial, 0);

		bool toggle = false;

		// Each iteration blurs from one buffer into the other. With 4 iterations the steps run B
		// to A, A to B, B to A, A to B, ending in bufferB.
		for (int i = 0; i < blurIterations; i++)
		{
			if (toggle)
			{
				bufferB.DiscardContents();
				Graphics.Blit(bufferA, bufferB, mobileGlowMaterial, 1);
				toggle = false;
			}
			else
			{
				bufferA.DiscardContents();
				Graphics.Blit(bufferB, bufferA, mobileGlowMaterial, 1);
				toggle = true;
			}
		}

		// An odd iteration count leaves the newest blur in bufferA and selects pass 2; an even
		// count, including 0, leaves it in bufferB and selects pass 3.
		if (toggle)
		{
			Graphics.Blit(source, destination, mobileGlowMaterial, 2);
		}
		else
		{
			Graphics.Blit(source, destination, mobileGlowMaterial, 3);
		}

		RenderTexture.active = null;
	}

	private void updateGlowIntensity()
	{
		mobileGlowMaterial.SetFloat("_GlowIntensity", glowIntensity);
	}

	private void updateGlowThreshold()
	{
		mobileGlowMaterial.SetFloat("_GlowThresholdTimesThree", glowThreshold * 3.0f);
	}

	private void updateGlowBlurStrength()
	{
		// Offsets are in texture coordinates: strength 1 on a 320 texel wide buffer gives 1.5 /
		// 320, about 0.0047.
		float strengthOverTexelWidth = 1.5f * glowBlurStrength / bufferA.width;
		float strengthOverTexelHeight = 1.5f * glowBlurStrength / bufferA.height;
		mobileGlowMaterial.SetVector("_Offsets", new Vector4(strengthOverTexelWidth, strengthOverTexelHeight,
			-1.0f * strengthOverTexelWidth, -1.0f * strengthOverTexelHeight));
	}
}
