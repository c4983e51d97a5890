using UnityEngine;

public class ParticleSystemScaleSpeedWithMusic : MonoBehaviour {
    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
        if(!Services.MusicScript.audio.isPlaying)
        {
            // While the music is stopped, particles run slowly rather than freezing.
            particleSystem.playbackSpeed = 0.1f;
            return;
        }

        // Playback speed follows the music pitch, clamped to 0.1–1, so hardcore speed-ups never
        // make particles faster than normal.
        particleSystem.playbackSpeed = Mathf.Clamp(Mathf.Abs(Services.MusicPlayer.audio.pitch), 0.1f, 1f);
    }
}
