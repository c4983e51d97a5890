/*
 * Each activation of this mesh button scrolls the bar to the next element, wrapping around.
 * Because it listens to OnFocused, focusing any element makes the next press go to the one after
 * it.
 */
using System;
using UnityEngine;

public sealed class ScrollCycleActivated : MonoBehaviour
{
    public ScrollBarScript scrollBar;
    public float scrollTime = 1f;

    private int targetIndex;

    private void Awake()
    {
        scrollBar.OnFocused += (element) => {
            targetIndex = scrollBar.Elements.IndexOf(element) + 1;
        };

        MeshButtonScript meshButton = gameObject.GetComponent<MeshButtonScript>();
        meshButton.Activated += () => {
            if (scrollBar.Elements.Count > 0)
            {
                // The modulo wraps the index: with 3 elements, a focus on the last one sets
                // targetIndex to 3, and the next press goes to element 0.
                targetIndex = targetIndex % scrollBar.Elements.Count;
                scrollBar.ScrollTo(scrollBar.Elements[targetIndex], scrollTime);
                targetIndex++;
            }
        };
    }

    private void Start()
    {
        targetIndex = 0;
    }
}
