/*
 * Spawns a floating multiplier label on the playfield each time the multiplier rises. Labels are
 * scattered within a radius that grows with each label and shrinks back over unpaused time. When
 * the multiplier falls to 1, a burst from the lost-multiplier particle system plays at the player,
 * with one particle per point of the previous multiplier. A stored MultiplierEffects level of 0
 * turns off both effects; when no value is stored, the level defaults to 2.
 */
using UnityEngine;

public sealed class MultiplierTextSpawningScript : MonoBehaviour {
    public float radiusMin = 0.04f;
    public float radiusMax = 0.3f;
    public float radiusIncrease = 0.048f;
    public float radiusDecay = 0.064f;

    public GameObject multiplierGainedText;

    private float radius;

    private PauseControllerScript pauseController;

    private int multiplierPrevious;

    private void Awake() {
        pauseController = GameObject.Find("PauseController").GetComponent<PauseControllerScript>();

        int multiplierEffectsLevel = 2;

        var playerPrefsManager = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();
        if(playerPrefsManager.HasKey("MultiplierEffects")) {
            multiplierEffectsLevel = playerPrefsManager.GetInt("MultiplierEffects");
        }

        var playfield = GameObject.Find("Playfield");
        var player = GameObject.Find("Player");

        var multiplierLostParticleSystem = GameObject.Find("MultiplierLostParticleSystem").particleSystem;

        var multiplierTracker = GameObject.Find("MultiplierTracker").GetComponent<MultiplierTrackerScript>();

        multiplierTracker.MultiplierChanged += delegate(int multiplierSnapshot) {
            if(multiplierSnapshot == 1) {
                // multiplier lost
                if(multiplierPrevious > 1 && multiplierEffectsLevel != 0) {
                    // NOTE: doesn't currently handle moving platforms since it spawns a
                    // static particle emitter
                    multiplierLostParticleSystem.transform.position = player.transform.position;
                    multiplierLostParticleSystem.Emit(multiplierPrevious);
                }
            } else {
                if(multiplierEffectsLevel != 0) {
                    var multiplierTextObject = (GameObject) Instantiate(multiplierGainedText);
                    multiplierTextObject.transform.parent = playfield.transform;
                    // Each label lands at a fixed offset plus a random point inside the current
                    // radius. The radius starts at 0, so the first label sits exactly on the
                    // offset.
                    multiplierTextObject.transform.localPosition = new Vector3(0.5f, 0, -0.3f) + ((Vector3) Random.insideUnitCircle) * radius;
                    multiplierTextObject.transform.localRotation = Quaternion.identity;
                    multiplierTextObject.GetComponent<MultiplierDropTextScript>().multiplier = multiplierSnapshot;

                    // Each label widens the scatter by radiusIncrease, capped at radiusMax. With
                    // the defaults, five quick gains reach 0.24 and the sixth hits the 0.3 cap.
                    radius += radiusIncrease;
                    if(radius > radiusMax) {
                        radius = radiusMax;
                    }
                }
            }

            // This is stored after both branches so that a later drop to 1 knows how high the
            // multiplier had been.
            multiplierPrevious = multiplierSnapshot;
        };
    }

    private void Start() {
        multiplierPrevious = 1;
    }

    private void Update() {
        if(pauseController.IsPaused) {
            return;
        }

        // The radius shrinks by radiusDecay per second of unpaused time and never goes below
        // radiusMin. A radius still at its starting 0 is left alone.
        if(radius > radiusMin) {
            radius -= radiusDecay * Time.deltaTime;
            if(radius < radiusMin) {
                radius = radiusMin;
            }
        }
    }
}
