/*
 * Holds a text tint that is written to the renderer material's "_TintColor" property at Start and
 * again whenever TextColor is set to a different colour; assigning the public field directly does
 * not update the material.
 */
using UnityEngine;

public sealed class TextColorScript : MonoBehaviour {

    public Color textColor = Color.white;

    public Color TextColor {
        get {
            return textColor;
        }

        set {
            if (textColor != value) {
                textColor = value;
                updateColor();
            }
        }
    }

    private void Start() {
        updateColor();
    }

    private void updateColor() {
        renderer.material.SetColor("_TintColor", textColor);
    }
}
