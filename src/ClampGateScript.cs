/*
 * Builds a gate from a top and a bottom block stack that scroll with the playfield and, once the
 * gate passes its clamp x, animate inward from open offsets to their clamped positions. Load sizes
 * and places both stacks from a ClampGateDef, shifting the start offsets when the previous gate's
 * center differs by one row. Update advances the overshoot animation and moves the gate.
 * CollisionChecker calls OnCrash or OnScore, which award or penalise, snap the blocks to the
 * clamped pose and hand the gate back to EntityControllerScript; a present body double earns a
 * second, delayed award.
 */
using System;
using System.Collections;
using UnityEngine;

public sealed class ClampGateScript : BaseGate {
  public GameObject fixedGateBlockTop,fixedGateBlockBottom;
  public Material materialSizeA, materialSizeB, materialSizeC;
  public Collider1D collider1d;
	
	/// <summary>
	/// Local x below which Update starts the clamp animation; Load copies it from the def.
	/// </summary>
	public float clamppos;
  int numBlocksTop;
  int numBlocksBot;
	
  BodyDoubleEffectScript bodyDouble;
  EntityControllerScript entityControllerScript;
	/// <summary>
	/// Update recycles the gate once Position drops below this; OnScore sets it to -3 for imperfect
	/// passes, so those gates are recycled further along than perfect ones at -2.
	/// </summary>
	public float destroyPosition = -2f;
  IAnimation clampAnim;
  bool clamped;
  /// <summary>
  /// Open (From) and clamped (To) local positions of the two block stacks, computed in Load.
  /// </summary>
  Vector3 topFrom, topTo, botFrom, botTo;

	/// <summary>
	/// The animation is built once here; Load resets it each time the gate is loaded again.
	/// </summary>
	public override void Awake() {
    base.Awake();

		entityControllerScript = GameObject.Find("EntityController").GetComponent<EntityControllerScript>();
		center = 0;
		size = 0;
    clampAnim = OvershootAnimation.Create(0f, 1f, 0.4f, 0f);
    clamped =false;
	}

	public void Load(ClampGateDef clampGateDef) {
		Load(clampGateDef.time, clampGateDef.speed, clampGateDef.type);
		
		center = clampGateDef.center;
		// Turns the def's total size into a half-extent: 5 gives 2, 1 gives 0, and integer
		// division makes 4 give 1.
		size = (clampGateDef.size-1)/2;
		clamppos = clampGateDef.clampPosition;
    float boxScale = Services.PlayfieldScript.BoxScale;
		
		// Rows filled above and below the opening; with a GridHeight of 11, center 5 and
		// half-extent 1 that is 5-1 = 4 on top and 11-1-5-1 = 4 below.
		numBlocksTop = center-size;
		numBlocksBot = GameScript.GridHeight-1-center-size;
		
		transform.parent = Services.PlayfieldScript.transform;
    transform.localPosition = new Vector3(position, 0f, 0f);
		transform.localScale = new Vector3(boxScale, 1f, 1f);
  	
		Material material;
    if (size == 0) {
      material = materialSizeA;
    } else if (size == 1) {
      material = materialSizeB;
    } else {
      material = materialSizeC;
    }

    bodyDouble = Services.PlayerScript.gameObject.GetComponent<BodyDoubleEffectScript>();
    
    FixedGateBlockScript fixedEntityBlockScriptTop = fixedGateBlockTop.GetComponent<FixedGateBlockScript>();
  	fixedEntityBlockScriptTop.material = material;
    fixedEntityBlockScriptTop.numBlocks = numBlocksTop;
  	fixedGateBlockTop.transform.localScale = new Vector3(1f, boxScale*numBlocksTop, boxScale);

    // The top stack is open when its bottom edge sits at local y 0.5 and clamped when its top edge
    // does; the bottom stack mirrors this around -0.5.
    topFrom = new Vector3(0f, 0.5f + (fixedGateBlockTop.transform.localScale.y/2f), 0f);
    topTo = new Vector3(0f, 0.5f - (fixedGateBlockTop.transform.localScale.y/2f), 0f);
  	
    FixedGateBlockScript fixedEntityBlockScriptBottom = fixedGateBlockBottom.GetComponent<FixedGateBlockScript>();
    fixedEntityBlockScriptBottom.material = material;
    fixedEntityBlockScriptBottom.numBlocks = numBlocksBot;
    fixedGateBlockBottom.transform.localScale = new Vector3(1f, boxScale*numBlocksBot , boxScale);

    botFrom = new Vector3(0f, -0.5f - fixedGateBlockBottom.transform.localScale.y / 2f, 0f);
    botTo = new Vector3(0f, -0.5f + fixedGateBlockBottom.transform.localScale.y / 2f, 0f);

    fixedEntityBlockScriptTop.Load();
    fixedEntityBlockScriptBottom.Load();
    
    // If the previous gate was a fixed or clamp gate whose center is one row off, the start
    // offsets move by one or five box heights; any other previous type leaves diff at 0 and no
    // shift.
    BaseEntity previousGate = entityControllerScript.PreviousGate();
    if (previousGate != null) {
      int previousCenter = center;
      if (previousGate.type == EntityType.FixedGate) {
        FixedGateScript fixedGate = (FixedGateScript)previousGate;
        previousCenter = fixedGate.center;
      } else if (previousGate.type == EntityType.ClampGate) {
        ClampGateScript clampGate = (ClampGateScript)previousGate;
        previousCenter = clampGate.center;
      }

      int diff = previousCenter - center;
      if (diff == 1) {
        topFrom.y += boxScale*5f;
        botFrom.y += boxScale;
      } else if (diff == -1) {
        topFrom.y -= boxScale;
        botFrom.y -= boxScale*5f;
      }

    }

    fixedGateBlockTop.transform.localPosition = topFrom; 
    fixedGateBlockBottom.transform.localPosition = botFrom;

    transform.localRotation = Quaternion.identity;
    
    updatePosition();

		collider1d.Width = boxScale;
		// The collider starts far ahead in state Incoming; Update overwrites its Position every
		// frame.
		collider1d.Position = 1000f;
		collider1d.State = CollisionState.Incoming;
    clamped =false;
    clampAnim.Reset();
	}

  public void Start() {
    Services.PlayerScript.BodyDoubleChanged += BodyDoubleChanged;
  }

  void OnDestroy() {
    Services.PlayerScript.BodyDoubleChanged -= BodyDoubleChanged;
  }

  /// <summary>
  /// Ignored while the gate is inactive; Load fetches the body double again when the gate is
  /// reused.
  /// </summary>
  void BodyDoubleChanged(bool added) {
    if (!gameObject.activeInHierarchy) {
      return;
    }

    if (added) {
      bodyDouble = Services.PlayerScript.gameObject.GetComponent<BodyDoubleEffectScript>();
    } else {
      bodyDouble = null;
    }
  }

  public override void Update() {
		base.Update();

    clampAnim.Update(Time.deltaTime);
    collider1d.Position = Position;

    // Recycling does not return early: the clamp check and updatePosition still run this frame.
    if (Position < destroyPosition) {
      entityControllerScript.RecycleClampGate(this);
    }

    if (!clamped) {
      // The clamp starts at most once per Load, because clamped stays true until Load clears it,
      // and only while the animation is Ready.
      if ((transform.localPosition.x < clamppos) && (clampAnim.State == AnimationState.Ready)) {
        clampAnim.Play();
        clamped = true;
      }
    }
    updatePosition();
  }

	public override void OnCrash(GameObject other) {
		Services.PlayerScript.TriggerHit(this);
		disintegrate(true);
		entityControllerScript.CrashedGate();
		entityControllerScript.RecycleClampGate(this);
		entityControllerScript.RemoveEntity(gameObject);
    FinalClampPos();
	}

	/// <summary>
	/// Points depend on the gap between the gate's half-extent and the player's size, using the
	/// desired size when the current one differs: a match or PerfectMarked gives 10, a gate one
	/// larger gives 5, anything else 2. For example, half-extent 2 with desired size 1 scores 5,
	/// but with desired size 3 scores 2.
	/// </summary>
	public override void OnScore(GameObject other) {
		int playerSize = Services.PlayerScript.Size;
		// Note: For movement from larger to smaller gate size
		int diff = size - playerSize;
		if (diff != 0) {
			// Note: Transition state from perfect to imperfect score
			diff = size - Services.PlayerScript.DesiredSize;
		}
		long score;
		bool isPerfect = false;
		// Note: Precise diff checks
    EntityControllerScript entityController = GameObject.Find("EntityController").GetComponent<EntityControllerScript>();
    PlayerScript player = Services.PlayerScript;
    entityController.PassedGate(player.Size);
    if (diff == 0 || PerfectMarked) {
      score = 10;
			isPerfect = true;
			destroyPosition = -2f;
    } else if (diff == 1) { // Note: Imperfect but still beautiful
      score = 5;
			destroyPosition = -3f;
    } else { // Note: Also imperfect but not so beautiful
      score = 2;
			destroyPosition = -3f;
    }

		StartCoroutine(addScoreDelayed(score, isPerfect, 0f));
    // A present body double earns the same score again 0.2 seconds later.
    if (bodyDouble != null) {
      StartCoroutine(addScoreDelayed(score, isPerfect, 0.2f));
    }

    GameObject.Find("EntityController").GetComponent<EntityControllerScript>().RemoveEntity(gameObject);
    FinalClampPos();
  }

  void updatePosition() {
    transform.localPosition = Vector3.right * Position;
    
    if (clampAnim.State == AnimationState.Playing) {
      fixedGateBlockTop.transform.localPosition = Vector3.Lerp(topFrom, topTo, clampAnim.Current);
      fixedGateBlockBottom.transform.localPosition = Vector3.Lerp(botFrom, botTo, clampAnim.Current);
    } else if (clampAnim.State == AnimationState.Finished) {
      FinalClampPos();
    }
  }

  /// <summary>
  /// Snaps both stacks to the clamped pose and resets the animation; clamped stays true, so Update
  /// will not start it again until the next Load.
  /// </summary>
  void FinalClampPos() {
    fixedGateBlockTop.transform.localPosition = topTo;
    fixedGateBlockBottom.transform.localPosition = botTo;
    clampAnim.Reset();
  }
  void disintegrate(Boolean isCrash) {
    fixedGateBlockTop.GetComponent<FixedGateBlockScript>().Disintegrate(isCrash);
    fixedGateBlockBottom.GetComponent<FixedGateBlockScript>().Disintegrate(isCrash);
  }

  /// <summary>
  /// Adds the score after the delay and reports a perfect or imperfect gate; a perfect one also
  /// shatters both stacks, so with a body double this happens twice.
  /// </summary>
  IEnumerator addScoreDelayed(long score, bool perfect, float delay) {
    yield return new WaitForSeconds(delay);
    GameObject.Find("ScoreTracker").GetComponent<ScoreTrackerScript>().AddScore(score);
    EntityControllerScript entityController = GameObject.Find("EntityController").GetComponent<EntityControllerScript>();
    if (perfect) {
      entityController.PerfectGate();
      disintegrate(false);
    } else {
      entityController.ImperfectGate();
    }
  }
}
