/*
 * Each activation of this mesh button scrolls the bar to the next entry of its own targets list,
 * wrapping around. Focusing an element resumes the cycle after it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class ScrollToActivated : MonoBehaviour
{
    public ScrollBarScript scrollBar;
    public List<GameObject> targets = new List<GameObject>();
    public float scrollTime = 1f;

    private int targetIndex;

    private void Awake()
    {
        scrollBar.OnFocused += (element) => {
            // An element that is not in targets gives IndexOf -1, so the next press goes to
            // targets[0].
            targetIndex = targets.IndexOf(element) + 1;
        };

        MeshButtonScript meshButton = gameObject.GetComponent<MeshButtonScript>();
        meshButton.Activated += () => {
            if (targets.Count > 0)
            {
                targetIndex = targetIndex % targets.Count;
                scrollBar.ScrollTo(targets[targetIndex], scrollTime);
                targetIndex++;
            }
        };
    }

    private void Start()
    {
        targetIndex = 0;
    }
}
