/*
 * Listens to the scene's MultiplierTracker and turns multiplier changes into feedback. A drop back
 * to 1 plays the loss sound. Each multiplier that is a positive multiple of ten spawns a milestone
 * label under the HUD, which is queued through MilestoneTextQueueScript and can come with a sound.
 * Names, colors and sounds are chosen by milestone number and wrap around their arrays. Without a
 * "Game" object, the component disables itself and subscribes to nothing.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public sealed class MultiplierMilestoneManager : MonoBehaviour
{
    public TextAsset milestoneTextAsset;
    public Color[] milestoneColors;
    public AudioClip[] milestoneSounds;

    public GameObject milestoneText;

    public AudioClip multiplierLostSound;

    private string[] milestoneNames;

    private void Awake() {
        if(GameObject.Find("Game") == null) {
            enabled = false;
            return;
        }

        // Splitting the trimmed text on runs of whitespace means each word in the text asset is one
        // milestone name, and names are picked in file order.
        milestoneNames = Regex.Split(milestoneTextAsset.text.Trim(), "\\s+");

        var playerPrefsManager = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();
        // Effects default to on. A stored MultiplierEffects value of 0 silences only the milestone
        // sounds; labels and the loss sound still appear.
        var multiplierEffects = true;

        if(playerPrefsManager.HasKey("MultiplierEffects")) {
            multiplierEffects = playerPrefsManager.GetInt("MultiplierEffects") != 0;
        }

        var milestoneTextQueue = gameObject.GetComponent<MilestoneTextQueueScript>();

        var multiplierTracker = GameObject.Find("MultiplierTracker").GetComponent<MultiplierTrackerScript>();

        multiplierTracker.MultiplierChanged += delegate(int multiplierSnapshot) {
            if(multiplierSnapshot == 1) {
                // multiplier lost
                audio.PlayOneShot(multiplierLostSound);
            } else {
                // check for milestone
                if(isMultiple(multiplierSnapshot, 10)) {
                    // Ten maps to milestone 0, twenty to milestone 1, and thirty to (30-1)/10 = 2.
                    var milestoneNumber = (multiplierSnapshot - 1) / 10;

                    // The modulo lets each list be shorter than the number of milestones: with 4
                    // names, milestone 5 reuses the name at index 1.
                    var nameIndex = milestoneNumber % milestoneNames.Length;
                    var colorIndex = milestoneNumber % milestoneColors.Length;
                    var soundIndex = milestoneNumber % milestoneSounds.Length;

                    var milestoneTextObject = (GameObject) Instantiate(milestoneText);
                    milestoneTextObject.transform.parent = GameObject.Find("HUD").transform;
                    milestoneTextObject.transform.localPosition = new Vector3(40, -44, 10);

                    milestoneTextObject.GetComponent<TextMesh>().text = milestoneNames[nameIndex];
                    milestoneTextObject.GetComponent<TextColorScript>().textColor = milestoneColors[colorIndex];
                    // The same color drives both the text and its glow.
                    milestoneTextObject.GetComponent<GlowColorScript>().glowColor = milestoneColors[colorIndex];

                    milestoneTextQueue.Submit(milestoneTextObject.GetComponent<MilestoneTextScript>());

                    if(multiplierEffects) {
                        audio.PlayOneShot(milestoneSounds[soundIndex]);
                    }
                }
            }
        };
    }

    /// <summary>
    /// Requiring x to be at least n keeps zero and negative values from counting as multiples.
    /// </summary>
    private static bool isMultiple(int x, int n) {
        return x >= n && x % n == 0;
    }
}
