/*
 * Tracks the player's score multiplier and gate statistics. A perfect gate raises the multiplier
 * by one, an imperfect gate is only counted, and a crash counts as imperfect and resets the
 * multiplier to 1. Multiplier changes go out through MultiplierChanged and imperfect counts
 * through TotalImperfectGatesChanged. In Start, a score modifier registered with ScoreTracker
 * multiplies scores by the current multiplier. In hardcore mode, the multiplier also raises the
 * music pitch. Gate events are wired from EntityController only when a game service exists, and
 * crashes arrive through OnCrash.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class MultiplierTrackerScript : MonoBehaviour {
    /// <summary>
    /// crashReports is reset only in Start, so this caps metric reports at 32 per component
    /// lifetime.
    /// </summary>
    const int MaxCrashReports = 32;

    public delegate void MultiplierHandler(int multiplierSnapshot);
    public event MultiplierHandler MultiplierChanged;
    public delegate void TotalImperfectGateHandler(int imperfectGates);
    public event TotalImperfectGateHandler TotalImperfectGatesChanged;

    public bool hardcoreMode = true;
    public int hardcoreMinimum = 100;
    public int hardcoreMaximum = 200;
    public float hardcoreMaxSpeedIncrease = 0.6f;

    private PlayerPrefsManager playerPrefsManager;
    private KissmetricsManager kissmetricsManager;
    private MusicScript music;

    public int Multiplier {
        get {
            return multiplier;
        }
        private set {
            // Setting an equal value raises nothing, so listeners hear only actual changes.
            if(multiplier != value) {
                multiplier = value;
                // The event is raised without a null check; Awake subscribes a handler, so the
                // event is non-null from then on.
                MultiplierChanged(multiplier);
            }
        }
    }
    public int MaxMultiplier {
        get {
            return maxMultiplier;
        }
    }

    public int PerfectPercentage {
        get {
            int total = perfectGateCount + imperfectGateCount;
            if(total > 0) {
                // Integer division truncates, so 2 perfect gates out of 3 give 66. With no gates
                // yet, the result is 100.
                return perfectGateCount * 100 / total;
            } else {
                return 100;
            }
        }
    }
    public int PerfectGateCount {
        get {
            return perfectGateCount;
        }
    }
    public int ImperfectGateCount {
        get {
            return imperfectGateCount;
        }
    }
    public int TotalImperfectGateCount {
        get {
            return totalImperfectGateCount;
        }
    }

    private int multiplier;
    public AudioClip MissedSound;

    private int maxMultiplier;
    private int perfectGateCount;
    private int imperfectGateCount;
    private int totalImperfectGateCount;
    private ScoreTrackerScript scoreTrackerScript;
    private ScoreModifierDelegate scoreModifier;

    private int crashReports;

    public MultiplierTrackerScript() : base() {
        scoreModifier = new ScoreModifierDelegate(0, delegate(long score) {
            // This lambda reads the multiplier field at call time, so each score uses the current
            // value: with multiplier 3, 1000 points become 3000.
            return score * multiplier;
        });
    }

    private void Awake() {
        playerPrefsManager = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();
        kissmetricsManager = GameObject.Find("KissmetricsManager").GetComponent<KissmetricsManager>();
        music = GameObject.Find("MusicPlayer").GetComponent<MusicScript>();

        MultiplierChanged += delegate(int multiplierSnapshot) {
            if(hardcoreMode) {
                // Pitch rises linearly from 1.0 at hardcoreMinimum to 1.0 +
                // hardcoreMaxSpeedIncrease at hardcoreMaximum and stays there above it. With the
                // defaults, multiplier 150 gives 1 + 50 * 0.6 / 100 = 1.3.
                var playerMultiplier = Mathf.Max(0, multiplier - hardcoreMinimum);
                var hardcoreWindow = hardcoreMaximum - hardcoreMinimum;
                GameObject.Find("MusicPlayer").audio.pitch = 1.0f + Mathf.Min(playerMultiplier, hardcoreWindow) * hardcoreMaxSpeedIncrease / hardcoreWindow;
            }
        };
        // The empty handler keeps TotalImperfectGatesChanged non-null, so ImperfectGate and
        // OnCrash can raise it directly.
        TotalImperfectGatesChanged += delegate(int imperfectGates) {
        };
    }

    private void Start() {
        perfectGateCount = 0;
        imperfectGateCount = 0;
        totalImperfectGateCount = 0;

        if(GameObject.Find("ScoreTracker") != null) {
           scoreTrackerScript = GameObject.Find("ScoreTracker").GetComponent<ScoreTrackerScript>();
           scoreTrackerScript.AddScoreModifier(scoreModifier);
        }

        // Writing the field directly means no MultiplierChanged event fires for the starting
        // value.
        multiplier = 1;
        maxMultiplier = 1;

        crashReports = 0;

        // This handler is added after maxMultiplier is reset, so it records the highest multiplier
        // reached since Start.
        MultiplierChanged += delegate(int multiplierSnapshot) {
            if(multiplierSnapshot > maxMultiplier) {
                maxMultiplier = multiplierSnapshot;
            }
        };

        if(Services.Game != null) {
            GameObject.Find("EntityController").GetComponent<EntityControllerScript>().OnPerfectGate += PerfectGate;
            GameObject.Find("EntityController").GetComponent<EntityControllerScript>().OnImperfectGate += ImperfectGate;
        }
    }

    public void PerfectGate() {
        perfectGateCount++;

        Multiplier += 1;
    }

    public void ImperfectGate() {
        // The missed sound plays only while imperfectGateCount is zero. A crash also increments
        // that count, which silences later misses until NextLayer clears it.
        if(imperfectGateCount == 0) {
            audio.PlayOneShot(MissedSound);
        }

        imperfectGateCount++;
        totalImperfectGateCount++;
        TotalImperfectGatesChanged(totalImperfectGateCount);
    }

    public void OnCrash()
    {
        imperfectGateCount++;
        totalImperfectGateCount++;
        TotalImperfectGatesChanged(totalImperfectGateCount);

        // Unless the multiplier is already 1, this raises MultiplierChanged(1), which the
        // listeners treat as losing the multiplier.
        Multiplier = 1;

        // A report needs a game service, an OptOutMetrics value of 0 and fewer than 32 earlier
        // reports. The event name carries the level hash, and the arguments carry the layer and
        // the music time rounded to two decimals.
        if(Services.Game != null && playerPrefsManager.GetInt("OptOutMetrics") == 0 && crashReports < MaxCrashReports) {
            var args = new Dictionary<string, string>();
            args.Add("layer", Services.GameScript.CurrentLayer.ToString());
            args.Add("time", System.Math.Round(music.GetTime(), 2, System.MidpointRounding.AwayFromZero).ToString());

            kissmetricsManager.Report("crash-" + Services.GameScript.levelInfo.Hash, args);

            ++crashReports;
        }
    }

    public void SetSilently(int multiplier) {
        // This bypasses the Multiplier setter, so no event fires: maxMultiplier, music pitch and
        // other listeners keep their old state.
        this.multiplier = multiplier;
    }

    /// <summary>
    /// Clears only the per-layer counts; the total imperfect count and the multiplier carry over to
    /// the next layer.
    /// </summary>
    public void NextLayer() {
        perfectGateCount = 0;
        imperfectGateCount = 0;
    }

    public void AddMultiplier(int multiplier) {
        Multiplier += 1;
    }
}
