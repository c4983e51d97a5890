using System;
using UnityEngine;

/// <summary>
/// Runs a song through a timed silent intro, the clip's playback (which can loop), and a timed
/// outro, and reports one game clock across all three. Update advances this state machine on every
/// unpaused frame and keeps smoothTime following the audio source's time without jumps. GetTime
/// adds introTime, loopedTime and either the phase timer or smoothTime. Load or Play puts the state
/// back to Intro. Stutter pauses the clip for a while, and Stop jumps to Finished. A
/// "PauseController" object is needed in Awake, and its pause events pause and resume the clip.
/// </summary>
public sealed class MusicScript : MonoBehaviour {
    public enum MusicState { Intro, Playing, Stuttering, Outro, Finished}

    public float introTime = 3f;
    public float outroTime;

    private PauseControllerScript pauseControllerScript;

    private MusicState state;
    private float time;
    private float stutterTime;
    private float smoothTime;
    public bool startAutomatically = true;
    public bool shouldLoop = false;

    private float loopedTime;
    private int timesLooped;
    private bool playing;

    public int TimesLooped {
        get { return timesLooped; }
    }

    public MusicState State {
        get { return state; }
    }

    public bool IsLooping {
        get { return shouldLoop; }
        set { shouldLoop = value; }
    }

    public event Action OnLoop;

    /// <summary>
    /// Example while Playing or Stuttering: introTime 3, one loop of a 60 s clip and smoothTime 10
    /// give 3 + 60 + 10 = 73. Intro and Outro add the phase timer instead, and Finished reports the
    /// full total.
    /// </summary>
    public float GetTime() {
        if (audio.clip == null) {
            return 0f;
        }

        switch (state) {
            case MusicState.Finished:
                return introTime + loopedTime + audio.clip.length + outroTime;
            case MusicState.Intro:
                return time;
            case MusicState.Outro:
                return introTime + loopedTime + audio.clip.length + time;
            default:
                return introTime + loopedTime + smoothTime;
        }
    }

    //time of the song alone
    public float GetTimeReal() {
        return loopedTime + smoothTime;
    }

    public float GetLength() {
        if (audio.clip == null) {
            return introTime;
        }
        return introTime + audio.clip.length;
    }

    //length of the song sans intro/outro
    public float SongLength() {
        return audio.clip.length;
    }

    void Awake() {
        pauseControllerScript = GameObject.Find("PauseController").GetComponent<PauseControllerScript>();
        pauseControllerScript.IsPausedChanged +=(bool isPausedSnapshot) => { updateIsPaused(isPausedSnapshot); };

        loopedTime = 0f;
        timesLooped = 0;
        smoothTime = 0f;

        playing = true;
        // Adding an empty handler means Update can call OnLoop() without checking it for null.
        OnLoop += () => { };
    }

    public void Load(AudioClip audioClip) {
        audio.clip = audioClip;
        state = MusicState.Intro;
        time = 0f;
        smoothTime = 0f;
        timesLooped = 0;
        loopedTime = 0f;
    }

    void Update() {
        if (pauseControllerScript.IsPaused) {
            return;
        }

        if (audio.isPlaying) {

            // smoothTime moves forward by frame time scaled by pitch. If it drifts more than 0.01
            // s from audio.time, a share of the gap equal to smoothDeltaTime is removed. Example:
            // a 0.05 s gap with smoothDeltaTime 0.02 is reduced by 0.001 s this frame.
            smoothTime += Time.deltaTime * audio.pitch;
            float difference = smoothTime - audio.time;
            if (Math.Abs(difference) > 0.01) {
                smoothTime = smoothTime - difference*Time.smoothDeltaTime;
            }
        }

        switch (state) {
            case MusicState.Intro:
                
                // With startAutomatically off, the intro timer never advances, so the state stays
                // Intro until Play, Load or Stop changes it.
                if (startAutomatically) {
                    time += Time.deltaTime;
                    if (time >= introTime) {
                        state = MusicState.Playing;
                        audio.Play();
                        playing = true;
                    }
                }
                break;

            case MusicState.Playing:
                // The end of the clip is seen when the source stops playing. The clip length then
                // moves from smoothTime into loopedTime, so their sum, and GetTime, keep rising
                // instead of dropping back when audio.time restarts at zero.
                if (!audio.isPlaying && audio.clip != null) {
                    if (shouldLoop && playing) {
                        audio.Play();
                        loopedTime += audio.clip.length;
                        smoothTime -= audio.clip.length;
                        timesLooped++;
                        OnLoop();
                    } else {
                        state = MusicState.Outro;
                        time = 0f;
                    }
                }
                break;

            case MusicState.Outro:
                time += Time.deltaTime;
                if (time >= outroTime) {
                    state = MusicState.Finished;
                }
                break;

            case MusicState.Stuttering:
                time += Time.deltaTime;
                if (time >= stutterTime) {
                    state = MusicState.Playing;
                    audio.Play();
                }
                break;
        }
    }

    /// <summary>
    /// Turns milliseconds after the intro into seconds on the GetTime clock: 1500 ms with introTime
    /// 3 gives 4.5.
    /// </summary>
    public float ToMusicTime(float ms) {
        return introTime + ms / 1000f;
    }

    public void Stutter(float duration) {
        // Acts only while Playing, or while already stuttering when looping is on. Update resumes
        // the audio after `duration` seconds.
        if (state == MusicState.Playing || (shouldLoop && state == MusicState.Stuttering)) {
            state = MusicState.Stuttering;
            time = 0f;
            stutterTime = duration;
            audio.Pause();
        }
    }

    /// <summary>
    /// Only the Playing state touches the audio source. In the other states, the early return in
    /// Update already holds their timers while paused.
    /// </summary>
    private void updateIsPaused(bool isPaused) {
        if (state == MusicState.Playing) {
            if (isPaused) {
                audio.Pause();
            } else {
                audio.Play();
            }
        }
    }

    /// <summary>
    /// Finished makes GetTime report the full length from introTime, loopedTime, clip length and
    /// outroTime, so resetting smoothTime does not change it.
    /// </summary>
    public void Stop() {
        playing = false;
        state = MusicState.Finished;
        audio.Stop();
        smoothTime = 0f;
    }

    /// <summary>
    /// Unlike Load, this keeps the clip, loopedTime and timesLooped as they are, and only restarts
    /// the intro and sets the looping flag.
    /// </summary>
    public void Play(bool looping = false) {
        playing = true;
        time = 0f;
        shouldLoop = looping;
        state = MusicState.Intro;
        smoothTime = 0f;
    }
}
