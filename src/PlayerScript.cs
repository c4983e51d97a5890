/*
 * Keeps the player's center lane and size on the playfield grid and steps them toward
 * DesiredPosition and DesiredSize, fitting the size inside any gate the player is in. Size is an
 * index (0, 1, 2 for heights 1, 3, 5) that is also the half-height in lanes, so the player covers
 * pos - size to pos + size. Moves and resizes only set flags. LateUpdate applies them by placing
 * the transform through Playfield.LanePosition, scaling the body and avatar, and raising
 * PositionChanged or SizeChanged. Crashes are forwarded to MultiplierTracker.OnCrash.
 */
using UnityEngine;

public sealed class PlayerScript : MonoBehaviour {
    public delegate void PosDelegate(int pos);
    public delegate void SizeChanger(int size);
    public delegate void BodyDoubleDelegate(bool added);

    public event SizeChanger SizeChanged;
    public event PosDelegate PositionChanged;
    public event BodyDoubleDelegate BodyDoubleChanged;

    public const int Size1 = 0;
    public const int Size3 = 1;
    public const int Size5 = 2;
    public const int StartingPosition = 4;
    public const int StartingSize = 1;

    public Material redMaterial;
    public Material greenMaterial;
    public Material blueMaterial;

    private float multiplierGainedTextSpawnRadius;

    public ParticleSystem levelClearedParticleSystem;

    public GameObject Avatar
    {
        get {
            return avatar;
        }
    }

    public int Size
    {
        get {
            return size;
        }
    }

    public int Pos
    {
        get {
            return pos;
        }
    }

    public int DesiredSize
    {
        get {
            return desiredSize;
        }
        set {
            // Sizes outside the three indices are ignored without changing anything.
            if(value <= Size5 && value >= Size1) {
                desiredSize = value;
                // Keeps the desired lane within the bounds DesiredPosition allows for this size.
                desiredPos = Mathf.Clamp(desiredPos, value, GameScript.GridHeight - 1 - value);
            }
        }
    }
    public int DesiredPosition
    {
        get {
            return desiredPos;
        }
        set {
            // Both bounds follow the desired size index, as SetPosGrid's do, so set DesiredSize
            // before DesiredPosition.
            if(value >= DesiredSize && value < GameScript.GridHeight - DesiredSize) {
                desiredPos = value;
            }
        }
    }

    private GameObject avatar;

    private int size;
    private int pos;
    private int desiredSize;
    private int desiredPos;
    private bool shouldResize;
    private bool shouldMove;

    private PauseControllerScript pauseController;

    private CollisionChecker collisionChecker;

    /// <summary>
    /// The empty handlers keep the three events non-null, so they can be raised without checks.
    /// </summary>
    public PlayerScript() {
        SizeChanged += delegate(int size) {
        };
        PositionChanged += delegate(int pos) {
        };
        BodyDoubleChanged += delegate(bool added) {
        };
    }

    public void TriggerHit(BaseEntity entity)
    {
        // reset multiplier
        var multiplierTracker = GameObject.Find("MultiplierTracker");
        if(multiplierTracker != null)
        {
            multiplierTracker.GetComponent<MultiplierTrackerScript>().OnCrash();
        }
    }

    public void SetPosGrid(int pos) {
        // Clamps the center so the whole body stays on the grid. If GridHeight were 9 and size 1,
        // pos 8 would become 9-1-1 = 7, and pos 0 would become 1.
        this.pos = pos + size >= GameScript.GridHeight ? GameScript.GridHeight - 1 - size : pos;
        this.pos = this.pos - size < 0 ? size : this.pos;

        // Only sets a flag; the transform moves in the next LateUpdate.
        shouldMove = true;
    }

    public void ResizeGrid(int size, bool moving) {
        if(size > Size5 || size < Size1) {
            return;
        }

        // The requested size is fitted inside any gate around the player, and the fitted size is
        // stored.
        var fittedSize = FitInsideGate(size, moving);
        // An unchanged size sets no resize flag, so SizeChanged is not raised for it.
        if(fittedSize == this.size) {
            return;
        }

        shouldResize = true;
        this.size = fittedSize;
    }

    public void ResizeGrid(int size) {
        ResizeGrid(size, false);
    }

    public int FitInsideGate(int newsize, bool moving)
    {
        // 10 serves as the "no gate" value: any gate smaller than it replaces it, so the smallest
        // gate the player is in ends up setting the limit.
        int minSize = 10;
        int minSizeCenter = 0;

        foreach(Collider1D item in collisionChecker.Colliders)
        {
            if(!item.baseEntity.gameObject.activeSelf)
            {
                continue;
            }

            var state = item.State;
            // Only colliders that are touching or past their middle count as gates the player is
            // inside.
            if((state != CollisionState.StartTouch) && (state != CollisionState.PassedMiddle))
            {
                continue;
            }

            var entity = item.baseEntity;
            var axis = 0.0f;
            // Width acts as a half-extent around Position. An item at 0.3 with width 0.5 spans
            // -0.2 to 0.8, covers the axis at 0, and is kept.
            if((item.Position - item.Width >= axis) || (item.Position + item.Width <= axis))
            {
                continue;
            }

            if(entity.type == EntityType.FixedGate)
            {
                FixedGateScript fixedGate = (FixedGateScript) entity;

                if(fixedGate.size < minSize)
                {
                    minSize = fixedGate.size;
                    minSizeCenter = fixedGate.center;
                }

                // This compares against the current size field rather than newsize, so the gate is
                // marked when the player's present size already equals the gate's.
                if(size == fixedGate.size)
                {
                    fixedGate.PerfectMarked = true;
                }
            }
            else if(entity.type == EntityType.TutorialGate)
            {
                TutorialGate tutorialGate = (TutorialGate) entity;

                if(tutorialGate.size < minSize)
                {
                    minSize = tutorialGate.size;
                    minSizeCenter = tutorialGate.center;
                }
            }
            else if(entity.type == EntityType.ClampGate)
            {
                ClampGateScript clampGate = (ClampGateScript) entity;
                if(clampGate.size < minSize)
                {
                    minSize = clampGate.size;
                    minSizeCenter = clampGate.center;
                }

                if(size == clampGate.size)
                {
                    clampGate.PerfectMarked = true;
                }
            }
        }

        // The request is cut down to the smallest gate's size; with no gate, the value 10 leaves
        // every valid size unchanged.
        if(newsize > minSize)
        {
            newsize = minSize;
        }

        // The player's lane is mirrored as GridHeight - 1 - pos to match the gate's center, and
        // the size is added or subtracted to get the player's lower and upper edges.
        int totalBottom = GameScript.GridHeight - 1 - pos - newsize;
        int gateBottom = minSizeCenter - minSize;
        int totalTop = GameScript.GridHeight - 1 - pos + newsize;
        int gateTop = minSizeCenter + minSize;

        // If the lower edge sticks out of the gate, pos moves by the overlap: totalBottom 2
        // against gateBottom 3 lowers pos by 1, which lifts the mirrored edge to 3.
        if(totalBottom < gateBottom) {
            SetPosGrid(pos - (gateBottom - totalBottom));
            // When not moving, the desired position shifts by the same amount, so LateUpdate does
            // not steer the player back out of the gate.
            if(!moving) {
                DesiredPosition = desiredPos - (gateBottom - totalBottom);
            }
        }
        // For the upper edge, gateTop - totalTop is negative, so subtracting it increases pos by
        // the overflow.
        if(totalTop > gateTop) {
            SetPosGrid(pos - (gateTop - totalTop));
            if(!moving) {
                DesiredPosition = desiredPos - (gateTop - totalTop);
            }
        }

        return newsize;
    }

    public int FitInsideGate(int newsize)
    {
        return FitInsideGate(newsize, false);
    }

    private void Awake() {
        pauseController = GameObject.Find("PauseController").GetComponent<PauseControllerScript>();

        // The player starts at size index 1 (three lanes), centered on lane 4.
        size = StartingSize;
        desiredSize = StartingSize;
        pos = StartingPosition;
        shouldResize = false;
        shouldMove = false;

        collisionChecker = GameObject.Find("CollisionChecker").GetComponent<CollisionChecker>();
    }

    private void OnDestroy()
    {
        Destroy(avatar);
    }

    private void Start() {
        avatar = GameObject.Find("PlayerAvatar");

        var boxScale = Services.PlayfieldScript.BoxScale;
        transform.localScale = new Vector3(boxScale, boxScale, boxScale);

        // Runs the clamp and fit paths with the starting values, then forces the resize flag so
        // the first LateUpdate applies the scale and material.
        SetPosGrid(pos);
        DesiredPosition = pos;
        ResizeGrid(size);
        shouldResize = true;

        var warpScript = GameObject.Find("PlayerObjects").GetComponent<WarpScript>();
        if(warpScript != null) {
            // The warp delay is set to one less than the music's intro time.
            warpScript.delayTime = Services.MusicScript.introTime - 1;
        }
    }

    private void Update() {
        if(pauseController.IsPaused) {
            return;
        }
    }

    private void LateUpdate() {
        if(shouldMove) {
            var playfieldScript = Services.PlayfieldScript;

            var position = playfieldScript.LanePosition(pos, transform.localPosition.x);

            transform.localPosition = position;
            PositionChanged(pos);
            shouldMove = false;
        }
        if(shouldResize) {
            // Re-clamps the center for the new size before scaling, since a larger body can push
            // the old center off the grid.
            SetPosGrid(pos); // ensure pos is valid

            var boxScale = Services.PlayfieldScript.BoxScale;
            // Each size index picks a material, the avatar's size in lanes, and a vertical scale
            // of that many boxes.
            if(size == Size1) {
                avatar.GetComponent<Avatar>().SetMaterial(redMaterial);
                avatar.GetComponent<Avatar>().SetSize(1);
                transform.localScale = new Vector3(boxScale, boxScale * 1f, boxScale);
            } else if(size == Size3) {
                avatar.GetComponent<Avatar>().SetMaterial(greenMaterial);
                avatar.GetComponent<Avatar>().SetSize(3);
                transform.localScale = new Vector3(boxScale, boxScale * 3f, boxScale);
            } else { // (size == Size5)
                avatar.GetComponent<Avatar>().SetMaterial(blueMaterial);
                avatar.GetComponent<Avatar>().SetSize(5);
                transform.localScale = new Vector3(boxScale, boxScale * 5f, boxScale);
            }
            SizeChanged(size);
            shouldResize = false;
        }

        // The player jumps straight to the desired lane, then the size is refit with moving set,
        // which can nudge pos without touching desiredPos. In that case the jump is tried again on
        // the next frame.
        if(desiredPos != pos) {
            SetPosGrid(desiredPos);
            ResizeGrid(size, true);
            FitInsideGate(size, true);
        }

        // The resize goes through ResizeGrid, which can settle on a smaller size while a gate is
        // around, so the request is retried every frame until the sizes match.
        if(desiredSize != size) {
            ResizeGrid(desiredSize);
            FitInsideGate(size, true);
        }
    }

    public void MoveAnim(float direction) {
        avatar.GetComponent<Avatar>().MoveAnim(direction);
    }

    public void ResizeAnim(float direction) {
        avatar.GetComponent<Avatar>().ResizeAnim(direction);
    }

    public void AddBodyDouble() {
        // Each call adds a new BodyDoubleEffectScript component before notifying listeners.
        gameObject.AddComponent<BodyDoubleEffectScript>();
        BodyDoubleChanged(true);
    }

    public void RemovedBodyDouble() {
        BodyDoubleChanged(false);
    }

#region inspector fields

    public Vector3 positionOffset = new Vector3(40f, 0, 0);
    public Vector3 lookAtOffset = new Vector3(-40f, 0, 0);
#endregion
}
