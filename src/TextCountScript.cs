/*
 * Animates a TextMesh counting up from 0 to total with eased timing, wrapped in localized prefix
 * and suffix text. After startDelay seconds it spends duration seconds following SmoothStep and
 * plays countSound whenever the shown number changes. It then shows total exactly and raises
 * CountingFinished once.
 */
using UnityEngine;
using System;

public sealed class TextCountScript : MonoBehaviour {

    public int total;
    public float startDelay = 1f;
    public float duration = 3f;
    public string prefixId;
    public string suffixId;
    public AudioClip countSound;

    private MultiLanguage multiLanguage;

    private TextMesh textMesh;

    private bool isCounting;
    private bool delaying;
    private float time;

    public event Action CountingFinished;

    private void Awake() {
        CountingFinished += () => {};

        multiLanguage = GameObject.Find("MultiLanguageProvider").GetComponent<MultiLanguageProvider>().MultiLanguage;
        textMesh = gameObject.GetComponent<TextMesh>();
    }

    private void Start() {
        isCounting = true;
        time = 0f;
        updateText(0);
        delaying = true;
    }

    private void Update() {
        if (delaying) {
            time += Time.deltaTime;
            // Once the delay has passed, time restarts at zero and counting begins in the same
            // frame, without returning.
            if (time >= startDelay) {
                time = 0f;
                delaying = false;
            } else {
                return;
            }
        }
        if (isCounting) {
            // Counts before and after this frame's time step are compared so the sound plays only
            // on a visible change. For example, total 100, duration 3 and time 1.5 give SmoothStep
            // at 0.5, which is 50.
            var previousCount = Mathf.RoundToInt(Mathf.SmoothStep(0, total, time / duration));
            time += Time.deltaTime;
            // Clamping to duration makes the exact equality check below reach true.
            if (time > duration) {
                time = duration;
            }
            var currentCount = Mathf.RoundToInt(Mathf.SmoothStep(0, total, time / duration));
            if (currentCount != previousCount) {
                updateText(currentCount);
                if (countSound != null) {
                    audio.PlayOneShot(countSound);
                }
            }

            if (time == duration) {
                isCounting = false;
                updateText(total);
                CountingFinished();
            }
        }
    }

    private void updateText(int count) {
        var countString = string.Empty;
        // The prefix and suffix are added only when the language data has those ids.
        if (multiLanguage.HasText(prefixId)) {
            countString += multiLanguage.GetText(prefixId);
        }
        countString += count;
        if (multiLanguage.HasText(suffixId)) {
            countString += multiLanguage.GetText(suffixId);
        }
        textMesh.text = countString;
    }
}
