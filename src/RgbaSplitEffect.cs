/*
 * Camera image effect that draws the frame through a material shifting each RGBA channel by its
 * own offset. Offsets are given in pixels and turned into fractions of the camera size. Each
 * property setter pushes its value to the shader only when the value changes, then recomputes
 * enabled. A disabled component gets no OnRenderImage calls, so the blit is skipped when all
 * offsets are zero or Percentage is 1. Awake creates the material and pushes all initial values,
 * so it needs a shader assigned and a camera on the same object.
 */
using UnityEngine;

public sealed class RgbaSplitEffect : MonoBehaviour
{
	public Shader rgbaSplitShader;
	
	private Material rgbaSplitMaterial;

	/// <summary>
	/// Writing these public fields directly bypasses the setters, so the shader and enabled are not
	/// updated.
	/// </summary>
	public Vector2 redOffset = new Vector2();
	public Vector2 greenOffset = new Vector2();
	public Vector2 blueOffset = new Vector2();
	public Vector2 alphaOffset = new Vector2();
	
	//0-0% split applied
	//1-100% split applied
	private float percentage;

	public Vector2 RedOffset
	{
		get
		{
			return redOffset;
		}
		set
		{
			if (redOffset != value)
			{
				redOffset = value;
				
				updateRGOffset();
				updateEnabled();
			}
		}
	}
	
	public Vector2 GreenOffset
	{
		get
		{
			return greenOffset;
		}
		set
		{
			if (greenOffset != value)
			{
				greenOffset = value;
				
				updateRGOffset();
				updateEnabled();
			}
		}
	}
	
	public Vector2 BlueOffset
	{
		get
		{
			return blueOffset;
		}
		set
		{
			if (blueOffset != value)
			{
				blueOffset = value;

				updateBAOffset();
				updateEnabled();
			}
		}
	}
	
	public Vector2 AlphaOffset
	{
		get
		{
			return alphaOffset;
		}
		set
		{
			if (alphaOffset != value)
			{
				alphaOffset = value;
				
				updateBAOffset();
				updateEnabled();
			}
		}
	}

	public float Percentage
	{
		get
		{
			return percentage;
		}
		set
		{
			// Percentage is clamped to 0..1; an input of 1.4 is stored as 1.
			float newValue = Mathf.Clamp01(value);

			if (percentage != newValue)
			{
				percentage = newValue;

				updatePercentage();
				updateEnabled();
			}
		}
	}

	#region MonoBehaviour

	private void Awake()
	{
		rgbaSplitMaterial = new Material(rgbaSplitShader);
		rgbaSplitMaterial.name = "RgbaSplitMaterial";
		// The material is runtime-only: it is neither saved with the scene nor shown in the
		// hierarchy.
		rgbaSplitMaterial.hideFlags = HideFlags.HideAndDontSave;
		
		percentage = 0f;

		updateRGOffset();
		updateBAOffset();
		updatePercentage();
		updateEnabled();
	}

	private void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		Graphics.Blit(source, destination, rgbaSplitMaterial);
		// Clearing the active render target after the blit.
		RenderTexture.active = null;
	}

	private void OnDestroy()
	{
		// The material was created in code, so it has to be destroyed here.
		Destroy(rgbaSplitMaterial);
	}

	#endregion

	/*
	 * Shader uniform handling
	 */

	private void updateRGOffset()
	{
		// Pixel offsets become texture-coordinate offsets: 6 px on a 1280-pixel-wide camera
		// becomes 6/1280 = 0.0047.
		float pixelWidthOffset = 1.0f / camera.pixelWidth;
		float pixelHeightOffset = 1.0f / camera.pixelHeight;
		
		Vector4 rgOffset = new Vector4(
			redOffset.x * pixelWidthOffset,
			redOffset.y * pixelHeightOffset,
			greenOffset.x * pixelWidthOffset,
			greenOffset.y * pixelHeightOffset);
		
		rgbaSplitMaterial.SetVector("_RGOffset", rgOffset);
	}
	
	private void updateBAOffset()
	{
		float pixelWidthOffset = 1.0f / camera.pixelWidth;
		float pixelHeightOffset = 1.0f / camera.pixelHeight;
		
		Vector4 baOffset = new Vector4(
			blueOffset.x * pixelWidthOffset,
			blueOffset.y * pixelHeightOffset,
			alphaOffset.x * pixelWidthOffset,
			alphaOffset.y * pixelHeightOffset);
		
		rgbaSplitMaterial.SetVector("_BAOffset", baOffset);
	}

	private void updatePercentage()
	{
		// The shader receives the complement, so a Percentage of 0.25 is sent as 0.75.
		rgbaSplitMaterial.SetFloat("_OneMinusPercentage", 1f - percentage);
	}

	/*
	 * Only can be applied if:
	 * - At least one of the offsets is non-zero
	 * - The percentage is less than 1.0
	 * - In short: enabled = (Offset != Zero) && (Percentage < 1.0f)
	 */
	private void updateEnabled()
	{
		enabled = (redOffset != Vector2.zero ||
		           greenOffset != Vector2.zero ||
		           blueOffset != Vector2.zero ||
		           alphaOffset != Vector2.zero) &&
		          (percentage < 1.0f);
	}
}
