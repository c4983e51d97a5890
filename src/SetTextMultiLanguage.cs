/*
 * Shows a localized text on its GameObject's TextMesh and keeps it current. Awake finds the
 * provider object by name, and Start subscribes to its language change event. updateText looks up
 * textId in the active language and picks the font, material and character size for that
 * language's charset. It can also shrink the text to fit a maximum width. OnDestroy unsubscribes
 * again.
 */
using System;
using UnityEngine;

public sealed class SetTextMultiLanguage : MonoBehaviour 
{
	// Variables
	public string textId;
	public bool dontChangeText;

	public Font fontSimpleCharset;
	public Material materialSimpleCharset;

	public Font fontFullCharset;
	public Material materialFullCharset;
	
	public Font fontExtraCharset;
	public Material materialExtraCharset;

	public bool respectMaxWidth;
	public GameObject respectMaxWidthInRelationTo;
	public float maxWidth = 128.0f;

	private MultiLanguageProvider multiLanguageProvider;
	private TextMesh textMesh;
    private Vector3 originalScale;

	// Getters / Setters
	public string TextId
	{
		get { return textId; }
		set
		{
			// Changing the id redraws at once; before Awake has found the provider, updateText
			// does nothing.
			if (textId != value)
			{
				textId = value;
				updateText();
			}
		}
	}

	// Methods
	private void Awake()
	{
		multiLanguageProvider = GameObject.Find("MultiLanguageProvider").GetComponent<MultiLanguageProvider>();
		textMesh = GetComponent<TextMesh>();
	}

	private void Start()
	{
		multiLanguageProvider.ActiveLanguageChanged += HandleActiveLanguageChanged;

		if (fontSimpleCharset == null)
		{
			Debug.LogWarning("Font for simple charset is null (" + gameObject.name + "). ");
		}
		if (materialSimpleCharset == null)
		{
			Debug.LogWarning("Material for simple charset is null (" + gameObject.name + "). ");
		}

		if (fontFullCharset == null)
		{
			Debug.LogWarning("Font for full charset is null (" + gameObject.name + "). ");
		}
		if (materialFullCharset == null)
		{
			Debug.LogWarning("Material for full charset is null (" + gameObject.name + "). ");
		}

        // The scale is captured before the first updateText, so fitting always starts from the
        // scale set in the scene.
        originalScale = textMesh.transform.localScale;
		updateText();
	}

	private void OnDestroy()
	{
		// The provider survives scene loads, so without this it would keep calling into a
		// destroyed component.
		multiLanguageProvider.ActiveLanguageChanged -= HandleActiveLanguageChanged;
	}

	private void HandleActiveLanguageChanged(SystemLanguage activeLanguageSnapshot)
	{
		updateText();
	}

	private void updateText()
	{
		if (multiLanguageProvider != null)
		{
			var currentLanguage = multiLanguageProvider.MultiLanguage;

			// A literal backslash-n in the source text becomes a line break, and all text is shown
			// in upper case.
			string text = currentLanguage.GetText(textId).Replace("\\n", Environment.NewLine).ToUpper();
			// A missing id shows a question mark even when dontChangeText is set.
			if (text == string.Empty)
			{
				Debug.LogWarning("Text '" + textId + "' is empty (" + gameObject.name + "). ");
				textMesh.text = "?";
			}
			else if (!dontChangeText)
			{
				textMesh.text = text;
			}

			if (currentLanguage.UsingCharset == MultiLanguage.Charset.Full)
			{
				textMesh.font = fontFullCharset;
				// renderer.material returns this renderer's own material instance, so the old
				// colors are read from it before the swap and copied onto the new one.
				var oldMaterial = renderer.material;
				renderer.material = materialFullCharset;
				CopyShaderProperties(oldMaterial, renderer.material);
				textMesh.characterSize = 1.0f;
			}
			else if (currentLanguage.UsingCharset == MultiLanguage.Charset.Normal)
			{
				textMesh.font = fontSimpleCharset;
				var oldMaterial = renderer.material;
				renderer.material = materialSimpleCharset;
				CopyShaderProperties(oldMaterial, renderer.material);
				textMesh.characterSize = 1.0f;
			}
			else if (currentLanguage.UsingCharset == MultiLanguage.Charset.Extra)
			{
				textMesh.font = fontExtraCharset;
				var oldMaterial = renderer.material;
				renderer.material = materialExtraCharset;
				CopyShaderProperties(oldMaterial, renderer.material);
				textMesh.characterSize = 4.0f;
			}

			if (respectMaxWidth)
			{
				// Measured at the original scale, so an earlier shrink does not make the text fit.
				textMesh.transform.localScale = originalScale;
				// extents.x is half the rendered width, and half-widths are compared on both
				// sides. A maxWidth of 128 allows 256 units across when no reference object is
				// set.
				float widthWorldSpace = GetComponent<TextMesh>().renderer.bounds.extents.x;
				float maxWidthWorldSpace = maxWidth;
				if (respectMaxWidthInRelationTo != null)
				{
					maxWidthWorldSpace = respectMaxWidthInRelationTo.renderer.bounds.extents.x;
				}
				if (widthWorldSpace > maxWidthWorldSpace)
				{
                    // Example: a half-width of 200 against 128 scales to 0.64 of the original, and
                    // the 0.8 factor leaves 0.512, so the text ends at 102.4, 80 percent of the
                    // limit.
                    Vector3 newScale = maxWidthWorldSpace / widthWorldSpace * transform.localScale;
                    textMesh.transform.localScale = newScale * 0.8f;
				}
				else
				{
                    textMesh.transform.localScale = originalScale;
				}
			}
		}
	}

	private void CopyShaderProperties(Material old, Material current)
	{
		// Each color is copied only when both materials declare it, so shaders without glow or
		// tint properties are left alone.
		if (old.HasProperty("_GlowColorMin") && current.HasProperty("_GlowColorMin"))
		{
			renderer.material.SetColor("_GlowColorMin", old.GetColor("_GlowColorMin"));	
		}
		if (old.HasProperty("_GlowColorMax") && current.HasProperty("_GlowColorMax"))
		{
			renderer.material.SetColor("_GlowColorMax", old.GetColor("_GlowColorMax"));
		}
		if (old.HasProperty("_TintColor") && current.HasProperty("_TintColor"))
		{
			renderer.material.SetColor("_TintColor", old.GetColor("_TintColor"));
		}
	}
}
