/*
 * Drives one bar of a spectrum visualizer. Each frame it averages its share of the lower half of
 * MusicAnalyzer's spectrum, weighting higher bins more, and sets its height from a level that
 * jumps to new peaks and then decays. A fade-in raises the level's ceiling from 0 to 1 over
 * fadeInTime, and updates stop while a pause controller reports paused.
 */
using UnityEngine;

public sealed class VisualizerBar : MonoBehaviour {
  public int index;

  public int lowerBound;
  public int upperBound = 20;
  public float decay = 0.9f;
  public float fadeInTime = 1.5f;

  const float sampleScale = 2.6f;

  MusicAnalyzer musicAnalyzer;
  PauseControllerScript pauseController;

  float position;
  float cap;
  float time;

  Vector3 localScaleCache;

  void Awake() {
    musicAnalyzer = GameObject.Find("Camera").GetComponent<MusicAnalyzer>();

    GameObject pauseControllerObject = GameObject.Find("PauseController");
    // A scene without a PauseController object runs unpaused.
    if (pauseControllerObject != null) {
      pauseController = pauseControllerObject.GetComponent<PauseControllerScript>();
    }

    localScaleCache = transform.localScale;
  }

  void Start() {
    position = 0f;
    cap = 0f;
    time = 0f;

    updateLocalScale();
  }

  void Update() {
    if (pauseController != null && pauseController.IsPaused) {
      return;
    }

    if (time < fadeInTime) {
      time += Time.deltaTime;
      cap = Mathf.Lerp(0f, 1f, time/fadeInTime);
    } else {
      cap = 1f;
    }

    float[] spectrum = musicAnalyzer.Spectrum;
    // Bars split the lower half of the spectrum evenly by sibling count: 512 bins and 8 bars give
    // 32 bins each, bar 2 uses bins 64 to 95, and remainder bins go unused.
    int bucketSize = (spectrum.Length/2)/transform.parent.childCount;
    int bucketLowerBound = index*bucketSize;
    int bucketUpperBound = index*bucketSize + bucketSize;

    float avg = 0f;
    for (int bin = bucketLowerBound; bin < bucketUpperBound; bin++) {
      // Weighting by log(bin+1) squared lifts higher bins; bin 0 gets weight 0.
      avg += spectrum[bin]*Mathf.Log(bin + 1)*Mathf.Log(bin + 1)*sampleScale;
    }
    avg /= (bucketUpperBound - bucketLowerBound);

    // The level jumps up to new peaks but falls only at decay per second, and it is held under the
    // fade-in cap.
    if (avg > position) {
      position = avg;
    }

    if (position > cap) {
      position = cap;
    }
    position -= Time.deltaTime*decay;
    if (position < 0f) {
      position = 0f;
    }

    updateLocalScale();
  }

  void updateLocalScale() {
    // Height is 1.6 times the level, capped at 1; x and z keep their starting scale.
    transform.localScale = new Vector3(localScaleCache.x, Mathf.Min(position*1.6f, 1f), localScaleCache.z);
  }
}
