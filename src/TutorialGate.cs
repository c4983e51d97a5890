/*
 * A tutorial gate: two block stacks above and below an opening, parented to the playfield and
 * moved along its local x axis. Contact with the player becomes either a crash or a score.
 * TutorialGateController.AddGate instantiates the gate and calls Load before Start runs, so Start
 * builds the stacks from the center and size that Load stored. Update moves position by a slide
 * animation, a constant speed or both, mirrors it into the 1D collider, and has the controller
 * forget the gate once it passes destroyPosition. OnCrash and OnScore report to the tutorial and
 * ignore repeat contact from the same object.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public sealed class TutorialGate : BaseGate
{
	private int numBlocksTop;
	private int numBlocksBot;
	/// <summary>
	/// Objects that already crashed into or scored on this gate; later contact from them is
	/// ignored.
	/// </summary>
	private IList<GameObject> ignoreObjects;
	
	/// <summary>
	/// Set by an exactly matching pass and never reset.
	/// </summary>
	private bool perfect;
	
	public float destroyDelay;
	public GameObject fixedGateBlockTop;
	public GameObject fixedGateBlockBottom;
	
	public Material materialSizeA;
	public Material materialSizeB;
	public Material materialSizeC;
	
	/// <summary>
	/// Update drops the gate from the controller below this x. It starts at -1.4 and becomes
	/// -destroyDelay after a perfect pass.
	/// </summary>
	private float destroyPosition;

	public Collider1D collider1d;
	
	/// <summary>
	/// While sliding in this is the end point; while sliding out it holds the start point.
	/// </summary>
	private float slidetarget;
	private IAnimation slideAnim;
	private bool slidein;
	
	private bool moveenabled;
	
	public IList<GameObject> IgnoreObjects
	{
		get {return ignoreObjects;}
		set {ignoreObjects = value;}
	}
	
	public bool Perfect
	{
		get {return perfect;}
	}
	
	public override void Awake()
	{
		base.Awake();
		ignoreObjects = new List<GameObject>();
		center = 0;
		size = 0;
		position = 1.5f;
		moveenabled = false;
	}
	
	public void Start()
	{
		var blockScale = Services.PlayfieldScript.BoxScale;
		
		// The opening spans 2*size+1 rows centred on center. Example: center 5, size 1 gives 4
		// rows above, rows 4 to 6 open, and GridHeight-7 rows below, adding up to GridHeight.
		numBlocksTop = center - size;
		numBlocksBot = GameScript.GridHeight - 1 - center - size;
		// With size -1 the top gets center+1 rows and the bottom GridHeight-1-center, so there is
		// no opening and the total stays GridHeight.
		if (size == -1) numBlocksBot -= 1;
	
		transform.parent = Services.Playfield.transform;
		transform.localPosition = new Vector3(position, 0, 0);	
		transform.localScale = new Vector3(blockScale, 1, 1);
		
		Material itemMaterial;
		// Sizes 0 and 1 have their own materials; every other size, including -1, uses
		// materialSizeC.
		if(size == 0)
			itemMaterial = materialSizeA;
		else if (size == 1)
			itemMaterial = materialSizeB;
		else
			itemMaterial = materialSizeC;
		
		var scriptTop = fixedGateBlockTop.GetComponent<FixedGateBlockScript>();
		scriptTop.material = itemMaterial;
		scriptTop.numBlocks = numBlocksTop;
		scriptTop.baseEntityScript = this;
		scriptTop.Load();
		fixedGateBlockTop.transform.parent = transform;
		fixedGateBlockTop.transform.localScale = new Vector3(1, blockScale * numBlocksTop, blockScale);
		// The gate spans -0.5 to 0.5 in local y, so the top stack hangs down from the upper edge.
		// The bottom stack below is mirrored to stand on the lower edge.
		fixedGateBlockTop.transform.localPosition = new Vector3(0, 0.5f - fixedGateBlockTop.transform.localScale.y/2, 0);
		
		var scriptBottom = fixedGateBlockBottom.GetComponent<FixedGateBlockScript>();
		scriptBottom.material = itemMaterial;
		scriptBottom.numBlocks = numBlocksBot;
		scriptBottom.baseEntityScript = this;
		scriptBottom.Load();
		fixedGateBlockBottom.transform.parent = transform;
		fixedGateBlockBottom.transform.localScale = new Vector3(1, blockScale * numBlocksBot, blockScale);
		fixedGateBlockBottom.transform.localPosition = new Vector3(0, -0.5f + fixedGateBlockBottom.transform.localScale.y/2, 0);
		
		transform.localRotation = Quaternion.identity;
		
		// Update overwrites Position every frame.
		collider1d.Width = blockScale;
		collider1d.Position = 1000;
		     
    	collider1d.State = CollisionState.Incoming;
    	
    	destroyPosition = -1.4f;
	}
	
	public void MoveGate(float amount)
	{
		position += amount;
		transform.localPosition = new Vector3(position, 0, 0);
	}
	
	public void SlideIn(float pos)
	{
		slideAnim = OvershootAnimation.Create(0,1,1,0);
		slidetarget = pos;
		slidein = true;
		slideAnim.Play();
	}
	
	public void SlideOut()
	{
		slideAnim = OvershootAnimation.Create(1,0,1,-1,true);
		// Captures the current position so Update lerps from here to -1.5.
		slidetarget = position;
		slidein = false;
		slideAnim.Play();
	}
	
	public void MoveConstantSpeed(float speed)
	{
		moveenabled = true;
		this.speed = speed;
	}
	
	public override void Update()
	{
		if(Services.PauseControllerScript.IsPaused)
		{
			return;
		}
		
		if(slideAnim != null)
		{
			slideAnim.Update(Time.deltaTime);
			// position is written only while the animation plays, so after it ends the gate stays
			// where the last frame left it. Mathf.Lerp clamps Current to 0..1.
			if(slideAnim.State == AnimationState.Playing)
			{
				if(slidein)
				{
					position = Mathf.Lerp(1.5f, slidetarget, slideAnim.Current);
				}
				else
				{
					position = Mathf.Lerp(slidetarget, -1.5f, slideAnim.Current);
				}
				transform.localPosition = new Vector3(position, 0, 0);
			}
		}
		
		// Runs on top of any slide and moves the gate toward negative x by speed units per second.
		if(moveenabled)
		{
			position = position - speed * Time.deltaTime;
			transform.localPosition = new Vector3(position, 0, 0);
		}
		
		collider1d.Position = Position;
		
		// Repeats every frame while the gate stays past the limit. RemoveGate only drops the gate
		// from the controller's list and does not destroy it.
		if(position < destroyPosition)
		{
			var tutorialController = GameObject.Find("Tutorial").GetComponent<TutorialGateController>();
			tutorialController.RemoveGate(gameObject);
		}
	}
	
	/// <summary>
	/// size arrives as the opening height in rows and is stored as a half width: 1 becomes 0, 3
	/// becomes 1 and 5 becomes 2. position 2 replaces the 1.5 set in Awake.
	/// </summary>
	public void Load(int center, int size, float speed)
	{
		position = 2;
		this.center = center;
		this.size = (size - 1) / 2;
		this.speed = speed;
		type = EntityType.TutorialGate;
	}
	
	public override void OnCrash(GameObject other)
	{
		// Only the first contact from each object counts: it hits the player, fails the gate in
		// the tutorial, unregisters the gate and shatters both stacks as a crash.
		if(!ignoreObjects.Contains(other))
		{
			var playerScript = GameObject.Find("Player").GetComponent<PlayerScript>();
			playerScript.TriggerHit(this);

			var tutorial = GameObject.Find("Tutorial");
			tutorial.GetComponent<TutorialScript>().FailedGate(this);
			tutorial.GetComponent<TutorialGateController>().RemoveGate(gameObject);

			ignoreObjects.Add(other);
			Disintegrate(true);
		}
	}
	
	public override void OnScore(GameObject other)
	{
		if(!ignoreObjects.Contains(other))
		{
			// Positive when the gate is wider than the player. A difference of 0 scores 10, marks
			// a perfect pass and keeps the gate until -destroyDelay. A difference of 1 scores 5,
			// and any other difference scores 2.
			int sizeDifference = size - Services.PlayerScript.Size;
			long addscore;
			
			if(sizeDifference == 0)
			{
				addscore = 10;
				perfect = true;
				destroyPosition = -destroyDelay;
			}
			else if (sizeDifference == 1)
			{
				addscore = 5;
			}
			else
			{
				addscore = 2;
			}
			
			var scoreTracker = GameObject.Find("ScoreTracker").GetComponent<ScoreTrackerScript>();
			scoreTracker.AddScore(addscore);

			var tutorial = GameObject.Find("Tutorial");
			var multiplierTracker = GameObject.Find("MultiplierTracker").GetComponent<MultiplierTrackerScript>();
			
			// A perfect pass shatters the blocks without a crash; an imperfect one leaves them
			// standing.
			if(perfect)
			{
				multiplierTracker.PerfectGate();
				Disintegrate(false);
			}
			else
			{
				multiplierTracker.ImperfectGate();
			}

			tutorial.GetComponent<TutorialScript>().PassedGate(this);
			tutorial.GetComponent<TutorialGateController>().RemoveGate(gameObject);

			ignoreObjects.Add(other);
		}
	}
    
	private void Disintegrate(bool isCrash)
	{
		// Nulling each reference after shattering makes later calls skip that half.
		if(fixedGateBlockTop != null)
		{
			var scriptTop = fixedGateBlockTop.GetComponent<FixedGateBlockScript>();
			scriptTop.Disintegrate(isCrash);
			fixedGateBlockTop = null;
		}
		if(fixedGateBlockBottom != null)
		{
			var scriptBottom = fixedGateBlockBottom.GetComponent<FixedGateBlockScript>();
			scriptBottom.Disintegrate(isCrash);
			fixedGateBlockBottom = null;
		}
    }
}
