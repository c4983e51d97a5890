/*
 * Drives a fixed gate, a pooled object whose opening of set size sits at a set row between a top
 * block column and a bottom block column. The entity controller calls Load on each spawn or reuse.
 * Update then moves the gate and its 1D collider until the gate passes destroyPosition and is
 * recycled, and collisions arrive through OnCrash or OnScore. Scoring runs through a coroutine, a
 * second time when a body double is active, and both collision paths report their outcomes to the
 * controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public sealed class FixedGateScript : BaseGate
{
    public float destroyPosition = -1f, destroyDelay;
    public GameObject fixedGateBlockTop;
    public GameObject fixedGateBlockBottom;
    public Material materialSizeA;
    public Material materialSizeB;
    public Material materialSizeC;
    public Collider1D collider1d;
    
    private EntityControllerScript entityController;
    private Playfield playfield;
    private PlayerScript player;
    private int numBlocksTop;
    private int numBlocksBot;
    private IList<GameObject> ignoreObjects;
    private BodyDoubleEffectScript bodyDouble;

    public IList<GameObject> IgnoreObjects
    {
        get
        {
            return ignoreObjects;
        }
        set
        {
            ignoreObjects = value;
        }
    }
    
    public override void Awake()
    {
        base.Awake();
        
        entityController = GameObject.Find("EntityController").GetComponent<EntityControllerScript>();
        playfield = GameObject.Find("Playfield").GetComponent<Playfield>();
        player = GameObject.Find("Player").GetComponent<PlayerScript>();
        
        ignoreObjects = new List<GameObject>();
        
        center = 0;
        size = 0;
    }
    
    public void Load(FixedGateDef fixedGateDef)
    {
        Load(fixedGateDef.time, fixedGateDef.speed, fixedGateDef.type);
        
        center = fixedGateDef.center;
        // The definition's size is the height of the opening in rows, stored here as a half-width
        // by integer division: 1 gives 0, 3 gives 1, and 5 gives 2.
        size = (fixedGateDef.size - 1) / 2;
        
        // Cleared so that objects which hit this gate during an earlier pooled use can collide
        // with it again.
        ignoreObjects.Clear();

        float boxScale = playfield.BoxScale;
        numBlocksTop = center - size;
        // The blocks fill the grid outside rows center ± size; for example, if GridHeight were 9,
        // then center 4 and size 1 give 3 blocks above and 3 below.
        numBlocksBot = (GameScript.GridHeight - 1) - center - size;
        
        transform.parent = playfield.transform;
        transform.localPosition = new Vector3(position, 0, 0);
        transform.localScale = new Vector3(boxScale, 1, 1);
        
        Material m;
        if (size == 0)
        {
            m = materialSizeA;
        }
        else if (size == 1)
        {
            m = materialSizeB;
        }
        else
        {
            m = materialSizeC;
        }
        
        bodyDouble = player.gameObject.GetComponent<BodyDoubleEffectScript>();
        
        FixedGateBlockScript fixedGateBlockTopScript = fixedGateBlockTop.GetComponent<FixedGateBlockScript>();
        fixedGateBlockTopScript.material = m;
        fixedGateBlockTopScript.numBlocks = numBlocksTop;
        fixedGateBlockTop.transform.localScale = new Vector3(1f, boxScale * numBlocksTop, boxScale);
        // The top column is anchored to the upper edge (local y 0.5) and the bottom column to the
        // lower edge, so the opening lies between them.
        fixedGateBlockTop.transform.localPosition = new Vector3(0, 0.5f - fixedGateBlockTop.transform.localScale.y / 2, 0);
        
        FixedGateBlockScript fixedGateBlockBotScript = fixedGateBlockBottom.GetComponent<FixedGateBlockScript>();
        fixedGateBlockBotScript.material = m;
        fixedGateBlockBotScript.numBlocks = numBlocksBot;
        fixedGateBlockBottom.transform.localScale = new Vector3(1, boxScale * numBlocksBot, boxScale);
        fixedGateBlockBottom.transform.localPosition = new Vector3(0, -0.5f + fixedGateBlockBottom.transform.localScale.y / 2, 0);
        
        // The blocks' Load must follow the material and count assignments above.
        fixedGateBlockTopScript.Load();
        fixedGateBlockBotScript.Load();
        
        transform.localRotation = Quaternion.identity;
        
        updatePosition();

        collider1d.Width = boxScale;
        
        // Parks the collider far away until the first Update moves it to the gate's position.
        collider1d.Position = 1000;
        collider1d.State = CollisionState.Incoming;
    }
    
    public void Start()
    {
        player.BodyDoubleChanged += OnBodyDoubleChanged;
    }

    public override void Update()
    {
        base.Update();
        
        collider1d.Position = Position;

        // destroyPosition starts at -1, and OnScore lowers it to -2 or -3, so a passed gate
        // travels further before it is recycled.
        if (Position < destroyPosition)
        {
            entityController.RecycleFixedGate(this);
        }
        
        updatePosition();
    }
    
    public void OnDestroy()
    {
        player.BodyDoubleChanged -= OnBodyDoubleChanged;
    }
    
    private void OnBodyDoubleChanged(bool added)
    {
        // While the gate is pooled and inactive, the change is ignored; Load reads the component
        // again when the gate is reused.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        
        bodyDouble = null;
        if (added && player != null)
        {
            bodyDouble = player.GetComponent<BodyDoubleEffectScript>();
        }
    }
    
    /// <summary>
    /// Adding other to ignoreObjects stops a later OnScore from the same object from scoring. The
    /// gate then shows red debris, reports the crash, and goes back to the pool.
    /// </summary>
    public override void OnCrash(GameObject other)
    {
        player.TriggerHit(this);
        ignoreObjects.Add(other);
        
        disintegrate(true);
        entityController.CrashedGate();
        entityController.RecycleFixedGate(this);
        entityController.RemoveEntity(gameObject);
    }
    
    public override void OnScore(GameObject other)
    {
        if (ignoreObjects.Contains(other))
        {
            return;
        }
        
        // The gate size is compared with the player's current size and, if that fails, with its
        // desired size, so matching either one counts as perfect; PerfectMarked also forces a
        // perfect result.
        int diff = size - player.Size;
        if (diff != 0)
        {
            diff = size - player.DesiredSize;
        }
        
        long score;
        bool perfect = false;
        
        EntityControllerScript entityController = GameObject.Find("EntityController").GetComponent<EntityControllerScript>();
        entityController.PassedGate(player.Size);

        if (diff == 0 || PerfectMarked)
        {
            score = 10;
            perfect = true;
            destroyPosition = -2f;
        }
        else if (diff == 1)
        {
            score = 5;
            destroyPosition = -3f;
        }
        else
        {
            score = 2;
            destroyPosition = -3f;
        }
        
        StartCoroutine(addScoreDelayed(score, perfect, 0));
        if (bodyDouble != null)
        {
            // With a body double present, the same score and outcome event are applied again 0.2
            // seconds later.
            StartCoroutine(addScoreDelayed(score, perfect, 0.2f));
        }
        ignoreObjects.Add(other);
        entityController.RemoveEntity(gameObject);
    }

    private void updatePosition()
    {
        transform.localPosition = Vector3.right * Position;
    }

    private void disintegrate(bool isCrash)
    {
        fixedGateBlockTop.GetComponent<FixedGateBlockScript>().Disintegrate(isCrash);
        fixedGateBlockBottom.GetComponent<FixedGateBlockScript>().Disintegrate(isCrash);
    }
    
    /// <summary>
    /// After the delay, adds the score and then either raises PerfectGate and breaks up the blocks
    /// or raises ImperfectGate. In a body-double pair the second disintegrate does nothing, because
    /// the blocks' renderers are already off.
    /// </summary>
    private IEnumerator addScoreDelayed(long score, bool perfect, float delay)
    {
        yield return new WaitForSeconds(delay);
        GameObject.Find("ScoreTracker").GetComponent<ScoreTrackerScript>().AddScore(score);
        
        EntityControllerScript entityController = GameObject.Find("EntityController").GetComponent<EntityControllerScript>();
        if (perfect)
        {
            entityController.PerfectGate();
            disintegrate(false);
        }
        else
        {
            entityController.ImperfectGate();
        }
    }
}
