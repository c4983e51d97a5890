/*
 * Builds a vertical level-selection wheel with one portal per level from every object named
 * "LevelPack", and lets the player drag it through its mesh button. Start fills the level list,
 * lays the portals out under wheelCenter and subscribes to button state changes. While the state
 * is Center, each Update works out the focused slot from the wheel's height, follows a drag or
 * plays the snap animation that Focus starts. When that animation finishes, it shows the play,
 * top-scores or lock panel for the focused level. After release the wheel coasts on its last drag
 * velocity and then snaps to a slot, and its height is kept within ±halfHeight.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PortalWheelScript : MonoBehaviour {
    public enum PositionState {
        Left,
        Center,
        Right
    }

    public GameObject levelPortalNew;
    public GameObject wheelCenter;
    public float spacing = 0.05f;
    public float height = 0.1f;
    public float width = 0.5f;
    public GameObject playButton;
    public GameObject lockSlideIn;
    public GameObject lockTextObject;
    public GameObject topscores;

    /// <summary>
    /// Distance between neighbouring portal centres, one portal height plus the gap, set in Start.
    /// </summary>
    private float lineandspace;
    private List<LevelInfo> levels;
    private float screenfrom, spinfrom;
    private List<GameObject> levelPortals;
    private MeshButtonScript meshButtonScript;
    private IAnimation scrollAnim;
    private float halfHeight;
    /// <summary>
    /// Index into both levels and levelPortals of the slot currently under the centre.
    /// </summary>
    private int focusIndex;
    /// <summary>
    /// Starts at -1 so that no previous portal is popped back on the first focus.
    /// </summary>
    private int lastfocused;
    private float scrollFrom, desiredPos;
    private PositionState positionState;
    private Vector2 lastCenterPos;
    /// <summary>
    /// Per-frame world y movement, measured while the wheel is not coasting and applied as momentum
    /// while it is.
    /// </summary>
    private float centerVel;
    private bool spinning;

    public delegate void PositionStateHandler(PositionState stateSnapshot);

    public event PositionStateHandler PositionStateChanged;

    /// <summary>
    /// Raises PositionStateChanged only when the value actually changes.
    /// </summary>
    public PositionState State {
        get { return positionState; }
        private set {
            if (positionState != value) {
                positionState = value;
                PositionStateChanged(value);
            }
        }
    }

    /// <summary>
    /// The empty handler keeps the event non-null, so the State setter can raise it without a null
    /// check.
    /// </summary>
    private void Awake() {
        PositionStateChanged += (PositionState stateSnapshot) => {
        };
    }

    private void Start() {
        lineandspace = height + spacing;
        levels = new List<LevelInfo>();
        levelPortals = new List<GameObject>();
        // One animation serves several roles: Focus plays it, a press resets it, and its Current
        // value is the blend factor between scrollFrom and desiredPos.
        scrollAnim = OvershootAnimation.Create(0, 1, .2f, 0);
        PopulateLevels();
        PopulateWheel();
        // Assigns the field directly, so no PositionStateChanged event fires at startup.
        positionState = PositionState.Center;
        focusIndex = 0;
        meshButtonScript = gameObject.GetComponent<MeshButtonScript>();
        meshButtonScript.StateChanged += WheelStateChanged;
        lastfocused = -1;
        centerVel = 0;
        lastCenterPos = Vector2.zero;
        // Starting in the coasting state with zero velocity makes the first Update stop coasting
        // at once and call Focus, which snaps the wheel onto the slot it starts at.
        spinning = true;
    }

    /// <summary>
    /// Scans every GameObject and appends the levels of each one named "LevelPack" in order, so
    /// several packs are concatenated and list order sets slot order.
    /// </summary>
    private void PopulateLevels() {
        foreach (GameObject go in (GameObject[])FindObjectsOfType(typeof(GameObject))) {
            if (go.name == "LevelPack") {
                LevelPackProvider levelPackProvider = go.GetComponent<LevelPackProvider>();
                LevelPack levelPack = levelPackProvider.levelPack;
                foreach (LevelInfo level in levelPack.levels) {
                    levels.Add(level);
                }
            }
        }
    }

    private void PopulateWheel() {
        // The first slot is centred on the list's middle: for 3 levels with lineandspace 0.15,
        // starting is -0.225 + 0.075 = -0.15, so levels 0, 1 and 2 sit at 0.15, 0 and -0.15, with
        // level 0 on top.
        float starting = -lineandspace * levels.Count / 2;
        starting += lineandspace / 2;

        float middleSlot = (levels.Count - 1) / 2.0F;
        for (int i = 0; i < levels.Count; ++i) {
            var levelPortalCopy = Instantiate(levelPortalNew) as GameObject;
            levelPortalCopy.transform.parent = wheelCenter.transform;
            levelPortalCopy.transform.localScale = new Vector3(width, height, 1);
            int reverseIndex = levels.Count - 1 - i;
            levelPortalCopy.transform.localPosition = new Vector3(0, starting + lineandspace * reverseIndex, 0);
            levelPortalCopy.GetComponent<LevelPortalScript>().portalWheel = this.gameObject;
            levelPortalCopy.GetComponent<LevelPortalScript>().levelInfo = levels[i];

            levelPortals.Add(levelPortalCopy);
        }

        // With the object at height 0, the same 3 levels give middleSlot 1 and halfHeight 0.15, so
        // the wheel starts at -0.15, which puts level 0 at the centre.
        halfHeight = gameObject.transform.localPosition.y + lineandspace * middleSlot;
        wheelCenter.transform.localPosition = new Vector3(0, -halfHeight, 0);
    }

    private void Update() {
        // The animation advances even when there are no levels, before the early return.
        scrollAnim.Update(Time.deltaTime);

        if (levels.Count == 0) {
            return;
        }

        if (positionState == PositionState.Center) {
            float wheelheight = (levels.Count * lineandspace);
            float halfwheelheight = wheelheight / 2;
            float currentwheelpos = wheelCenter.transform.localPosition.y;
            // fromcenter is height plus half the wheel; the *10 factors cancel, so focusIndex is
            // floor(fromcenter / lineandspace). With 3 levels and lineandspace 0.15, heights
            // -0.15, 0 and 0.15 give 0.075, 0.225 and 0.375, which are slots 0, 1 and 2.
            float fromcenter = currentwheelpos - halfwheelheight + wheelheight;
            focusIndex = Mathf.FloorToInt(fromcenter * 10 / (lineandspace * 10));

            if (meshButtonScript.State == MeshButtonScript.ButtonState.Down) {
                float screenoffset = Input.mousePosition.y - screenfrom;
                // The wheel follows the pointer from where the press began, moving one unit for
                // every 1200 screen pixels of vertical drag.
                float newpos = spinfrom + screenoffset / 1200;

                wheelCenter.transform.localPosition = Vector3.up * newpos;
            }
            else if (scrollAnim.State == AnimationState.Playing) {
                float pos = Mathf.Lerp(scrollFrom, desiredPos, scrollAnim.Current);
                wheelCenter.transform.localPosition = new Vector3(0, pos, 0);
            }
            else if (scrollAnim.State == AnimationState.Finished) {
                // Runs once the snap animation has finished, and shows the panels for the level
                // now centred.
                LevelInfo levelInfo = levels[focusIndex];

                // The pop animations and the LevelPortal's levelInfo update run only when focus
                // has moved to a different slot.
                if (focusIndex != lastfocused) {
                    levelPortals[focusIndex].GetComponent<LevelPortalScript>().PopInfo();
                    if (lastfocused >= 0) {
                      levelPortals[lastfocused].GetComponent<LevelPortalScript>().PopBack();
                    }
                    gameObject.GetComponent<LevelPortal>().levelInfo = levelInfo;
                }

                GameObject lockCodeCache = GameObject.Find("LockCodeCache");
                // Without a LockCodeCache object, every level counts as unlocked; otherwise a
                // level is unlocked if the cache holds its requiredLockCode.
                bool unlocked = true;
                if (lockCodeCache) {
                    LockCodeCacheManager manager = lockCodeCache.GetComponent<LockCodeCacheManager>();
                    unlocked = manager.LockCodeCache.Contains(levelInfo.requiredLockCode);
                }

                if (unlocked) {
                    playButton.GetComponent<SliderScript>().Activate();

                    // The top-scores panel slides in only when scores are stored for this level's
                    // hash.
                    if (topscores.GetComponent<TopScoresScript>().HasScores(levels[focusIndex].Hash))
                    {
                        topscores.GetComponent<SliderScript>().Activate();
                        topscores.GetComponent<TopScoresScript>().LoadFromHash(levels[focusIndex].Hash);
                    }
                }
                else {
                    lockSlideIn.GetComponent<SliderScript>().Activate();

                    // The prerequisite is the first level that provides the required lock code; if
                    // none does, it falls back to level 0.
                    LevelInfo prereq = levels[0];
                    foreach (LevelInfo level in levels) {
                        if (level.providesLockCode == levelInfo.requiredLockCode) {
                            prereq = level;
                            break;
                        }
                    }

                    lockTextObject.GetComponent<TextMesh>().text = "Score "
                        + prereq.ScoreThreshold + " on\n"
                        + prereq.Name + "\nto unlock";
                }

                lastfocused = focusIndex;
                scrollAnim.Reset();
            }
        }

        if (spinning) {
            Vector3 pos = wheelCenter.transform.position;
            // Coasting moves the world position by centerVel each frame.
            wheelCenter.transform.position = new Vector3(pos.x, pos.y + centerVel, pos.z);
            // Speed drops by 0.3 each frame and the spin stops once it is below 0.1, so a fling
            // either way decays within a few frames.
            centerVel = centerVel > 0 ? Mathf.Max(centerVel - 0.3f, 0f) : Mathf.Min(centerVel + 0.3f, 0f);

            if (Mathf.Abs(centerVel) < 0.1f) {
                spinning = false;
                Focus();
            }
        }
        else {
            // While not coasting, velocity is sampled as 70% of this frame's world y movement, so
            // a release keeps the last frame's momentum.
            centerVel = (wheelCenter.transform.position.y - lastCenterPos.y) * 0.7f;
            lastCenterPos = wheelCenter.transform.position;
        }

        // no scrolling above or below the wheel
        if(wheelCenter.transform.localPosition.y <-halfHeight) {
            wheelCenter.transform.localPosition = new Vector3(0, -halfHeight, 0);
            // Hitting either limit also ends coasting and snaps to a slot.
            spinning = false;
            Focus();
        }
        else if(wheelCenter.transform.localPosition.y > halfHeight) {
            wheelCenter.transform.localPosition = new Vector3(0, halfHeight, 0);
            spinning = false;
            Focus();
        }
    }

    /// <summary>
    /// A press records where the drag starts, cancels any snap and slides all three panels out. A
    /// release starts coasting with the last sampled velocity.
    /// </summary>
    private void WheelStateChanged(MeshButtonScript.ButtonState state) {
        if (state == MeshButtonScript.ButtonState.Down) {
            spinfrom = wheelCenter.transform.localPosition.y;
            screenfrom = Input.mousePosition.y;
            scrollAnim.Reset();

            playButton.GetComponent<SliderScript>().Deactivate();
            lockSlideIn.GetComponent<SliderScript>().Deactivate();
            topscores.GetComponent<SliderScript>().Deactivate();
        }
        else if (state == MeshButtonScript.ButtonState.Up) {
            spinning = true;
        }
    }

    /// <summary>
    /// Sets up a snap of the wheel onto focusIndex and plays it. desiredPos simplifies to
    /// lineandspace * focusIndex - halfHeight. With lineandspace 0.15 and halfHeight 0.15, slot 1
    /// targets height 0.
    /// </summary>
    public void Focus() {
        scrollFrom = wheelCenter.transform.localPosition.y;
        float pos = lineandspace * focusIndex;

        float distance = wheelCenter.transform.localPosition.y + halfHeight - pos;
        desiredPos = wheelCenter.transform.localPosition.y - distance;

        scrollAnim.Play();
    }
}
