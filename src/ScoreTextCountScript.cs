/*
 * Animates a text counting up from 0 to total over duration seconds with smooth-step easing,
 * placed between prefix and suffix.
 */
using UnityEngine;

public sealed class ScoreTextCountScript : MonoBehaviour
{
    public float duration = 3f;
    public long total;
    public string prefix;
    public string suffix;

    private TextMesh textMesh;

    private bool isCounting;
    private float time;

    private void Awake()
    {
        textMesh = gameObject.GetComponent<TextMesh>();
    }

    private void Start()
    {
        isCounting = true;
        time = 0;
        textMesh.text = prefix + "0" + suffix;
    }

    private void Update()
    {
        if (isCounting)
        {
            time += Time.deltaTime;
            // Clamping to duration makes the equality test below hit exactly once, so the final
            // frame shows total itself rather than a truncated eased value.
            if (time > duration)
            {
                time = duration;
            }

            long t = (long)Mathf.SmoothStep(0, total, time / duration);
            textMesh.text = prefix + Util.FormatScore(t) + suffix;

            if (time == duration)
            {
                isCounting = false;
                textMesh.text = prefix + Util.FormatScore(total) + suffix;
            }
        }
    }
}
