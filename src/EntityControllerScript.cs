/*
 * Turns entity definitions into live scene objects as the music clock approaches each definition's
 * time. It tracks those objects until they are passed and pools fixed and clamp gates for reuse.
 * Update polls the music time on each unpaused frame and spawns definitions from the front of
 * entityDefs. Gates move from entities to passedEntities through RemoveEntity and onto the
 * inactive stacks through the Recycle methods. Gate scripts report outcomes through PassedGate,
 * CrashedGate, PerfectGate and ImperfectGate, which re-raise them as events, and LayerCleared
 * fires once a non-looping song finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public sealed class EntityControllerScript : MonoBehaviour
{
    #region Class Variables

    public string songPath;
    public GameObject fixedGate;
    public GameObject clampGate;
    public GameObject bodyDoubleTrigger;
    public GameObject slowMoTrigger;
    /// <summary>
    /// Awake replaces this with an empty list, so definitions must be added after Awake has run;
    /// each one is removed as soon as it is spawned.
    /// </summary>
    public List<BaseEntityDef> entityDefs;

    public event System.Action<int> OnPassedGate;
    public event System.Action OnCrashedGate;
    public event System.Action OnPerfectGate;
    public event System.Action OnImperfectGate;
    public event EntityPassedHandler OnPassedEntity;
    public event System.Action LayerCleared;
    
    public static readonly int SpawnOffset = 5000;
    
    private PauseControllerScript pauseControllerScript;
    private MusicScript musicScript;
    /// <summary>
    /// Spawned entities not yet passed, kept in spawn order; NextGate scans this list from the
    /// front.
    /// </summary>
    private List<GameObject> entities;
    /// <summary>
    /// Holds entities handed over by RemoveEntity; the Recycle methods take recycled gates out of
    /// it again.
    /// </summary>
    private List<GameObject> passedEntities;
    /// <summary>
    /// Pools of deactivated gates, filled by the Recycle methods and drained by
    /// getFixedGateInstance and getClampGateInstance.
    /// </summary>
    private Stack<GameObject> inactiveFixedGates;
    private Stack<GameObject> inactiveClampGates;
    /// <summary>
    /// The last gate handed out by either get...Instance method, whether it was newly instantiated
    /// or reused from a pool.
    /// </summary>
    private GameObject previousGate;
    private bool isLayerCleared;

    #endregion

    #region Class Properties

    public IList<GameObject> Entities
    {
        get
        {
            return entities;
        }
    }
    
    public bool IsLayerCleared
    {
        get
        {
            return isLayerCleared;
        }
        // Raises LayerCleared only on a change from false to true, so repeated assignments of true
        // fire it once; Start sets the field directly without raising anything.
        set
        {
            if (isLayerCleared != value)
            {
                isLayerCleared = value;
                if (isLayerCleared)
                {
                    LayerCleared();
                }
            }
        }
    }

    #endregion
    
    #region MonoBehaviour

    /// <summary>
    /// Destroys live entities only; passed and pooled gates are handled by ClearEntities.
    /// </summary>
    void OnDestroy()
    {
        foreach (var entity in entities)
        {
            Destroy(entity);
        }
        entities.Clear();
    }

    void Awake()
    {
        pauseControllerScript = GameObject.Find("PauseController").GetComponent<PauseControllerScript>();
        musicScript = GameObject.Find("MusicPlayer").GetComponent<MusicScript>();
        entityDefs = new List<BaseEntityDef>();
        entities = new List<GameObject>();
        passedEntities = new List<GameObject>();
        inactiveFixedGates = new Stack<GameObject>();
        inactiveClampGates = new Stack<GameObject>();
        // Each event gets an empty handler, so raising it with no outside subscribers does not
        // throw a NullReferenceException.
        OnPassedGate += (size) => {};
        OnCrashedGate += () => {};
        OnPerfectGate += () => {};
        OnImperfectGate += () => {};
        OnPassedEntity += (entity) => {};
        LayerCleared += () => {};
    }

    void Start()
    {
        isLayerCleared = false;
    }

    void Update()
    {
        if (pauseControllerScript.IsPaused)
        {
            return;
        }
        
        var currentTime = musicScript.GetTime();

        // A non-looping song that has reached Finished marks the layer cleared; a looping song
        // never does so here.
        if (!musicScript.IsLooping && musicScript.State == MusicScript.MusicState.Finished)
        {
            IsLayerCleared = true;
        }
        
        if (entityDefs.Count > 0)
        {
            // Only the first 15 pending definitions are checked on any one frame.
            for (int i = 0; i < entityDefs.Count && i < 15; ++i)
            {
                // The spawn lead time shrinks as speed grows: if speed times BaseSpeed were 8, the
                // entity spawns 0.5 ahead of its converted music time.
                var offset = 4f / (entityDefs[i].speed * GameScript.BaseSpeed);
                if (musicScript.ToMusicTime(entityDefs[i].time) - offset < currentTime)
                {
                    spawnEntity(entityDefs[i]);
                    entityDefs.RemoveAt(i);
                }
            }
        }
    }

    #endregion
    
    private void spawnEntity(BaseEntityDef def)
    {
        // Definitions are cast to the subclass that matches their type, so a def whose type does
        // not match its class throws InvalidCastException. Gates come from the pools, while
        // triggers are always instantiated fresh.
        switch (def.type)
        {
            case EntityType.FixedGate:
                entities.Add(getFixedGateInstance((FixedGateDef)def));
                break;
                
            case EntityType.ClampGate:
                entities.Add(getClampGateInstance((ClampGateDef)def));
                break;
                
            case EntityType.SlowMoTrigger:
            {
                GameObject go = Instantiate(slowMoTrigger) as GameObject;
                go.GetComponent<SlowMoTriggerScript>().Load((SlowMoTriggerDef)def);
                entities.Add(go);
                break;
            }
                
            case EntityType.BodyDoubleTrigger:
            {
                GameObject go = Instantiate(bodyDoubleTrigger) as GameObject;
                go.GetComponent<BodyDoubleTriggerScript>().Load((BodyDoubleTriggerDef)def);
                entities.Add(go);
                break;
            }
            
            default:
                Debug.LogError("Could not spawn entity of type " + def.type + "!");
                break;
        }
    }
    
    /// <summary>
    /// Moves the entity out of the live list, so NextGate stops returning it, and passes its
    /// BaseEntity component to OnPassedEntity.
    /// </summary>
    public void RemoveEntity(GameObject entity)
    {
        entities.Remove(entity);
        passedEntities.Add(entity);

        OnPassedEntity(entity.GetComponent<BaseEntity>());
    }
    
    /// <summary>
    /// Hides the gate and pushes it onto the fixed-gate pool; the gate is not taken out of entities
    /// here, because RemoveEntity does that.
    /// </summary>
    public void RecycleFixedGate(FixedGateScript fixedGateScript)
    {
        fixedGateScript.gameObject.SetActive(false);
        if (passedEntities.Find(x => x == fixedGateScript.gameObject))
        {
            passedEntities.Remove(fixedGateScript.gameObject);
        }
        
        inactiveFixedGates.Push(fixedGateScript.gameObject);
    }
    
    public void RecycleClampGate(ClampGateScript clampGateScript)
    {
        clampGateScript.gameObject.SetActive(false);
        if (passedEntities.Find(x => x == clampGateScript.gameObject))
        {
            passedEntities.Remove(clampGateScript.gameObject);
        }
        
        inactiveClampGates.Push(clampGateScript.gameObject);
    }
    
    /// <summary>
    /// Returns the first live entity in spawn order that is a fixed or clamp gate, skipping
    /// triggers and destroyed objects; returns null when there is none.
    /// </summary>
    public BaseEntity NextGate()
    {
        for (int i = 0; i < entities.Count; ++i)
        {
            if (entities[i] != null)
            {
                var type = entities[i].GetComponent<BaseEntity>().type;
                if (type == EntityType.FixedGate || type == EntityType.ClampGate)
                {
                    return entities[i].GetComponent<BaseEntity>();
                }
            }
        }
        return null;
    }
    
    public BaseEntity PreviousGate()
    {
        if (previousGate != null)
        {
            return previousGate.GetComponent<BaseEntity>();
        }
        return null;
    }
    
    /// <summary>
    /// PassedGate, CrashedGate, PerfectGate and ImperfectGate are called by gate scripts and only
    /// re-raise the matching event.
    /// </summary>
    public void PassedGate(int size)
    {
        OnPassedGate(size);
    }
    
    public void CrashedGate()
    {
        OnCrashedGate();
    }
    
    public void PerfectGate()
    {
        OnPerfectGate();
    }
    
    public void ImperfectGate()
    {
        OnImperfectGate();
    }
    
    /// <summary>
    /// Recycled gates on the pool stacks are in neither entity list, so they are destroyed here
    /// too.
    /// </summary>
    public void ClearEntities()
    {
        foreach (var entity in entities)
        {
            Destroy(entity);
        }
        
        foreach (var entity in passedEntities)
        {
            Destroy(entity);
        }
        
        foreach (var entity in inactiveFixedGates)
        {
            Destroy(entity);
        }
        
        foreach (var entity in inactiveClampGates)
        {
            Destroy(entity);
        }
        
        entities.Clear();
        passedEntities.Clear();
        inactiveFixedGates.Clear();
        inactiveClampGates.Clear();
    }
    
    /// <summary>
    /// Drops every pending definition, so nothing more spawns until new ones are added; live
    /// entities are left alone.
    /// </summary>
    public void ClearEntityDefs()
    {
        entityDefs.Clear();
    }
    
    /// <summary>
    /// Reuses a pooled gate when one exists; a popped gate that is still active is left off the
    /// stack and a new instance is made instead. The chosen gate is then loaded with def and
    /// recorded as previousGate.
    /// </summary>
    private GameObject getFixedGateInstance(FixedGateDef def)
    {
        GameObject newGate;
        if (inactiveFixedGates.Count == 0)
        {
            newGate = Instantiate(fixedGate) as GameObject;
        }
        else
        {
            newGate = inactiveFixedGates.Pop();
            if (newGate.activeSelf)
            {
                newGate = Instantiate(fixedGate) as GameObject;
            }
            else
            {
                newGate.SetActive(true);
            }
        }
        newGate.GetComponent<FixedGateScript>().Load(def);
        previousGate = newGate;
        return newGate;
    }
    
    /// <summary>
    /// Uses the same pooling scheme as getFixedGateInstance, but for clamp gates.
    /// </summary>
    private GameObject getClampGateInstance(ClampGateDef def)
    {
        GameObject newGate;
        if (inactiveClampGates.Count == 0)
        {
            newGate = Instantiate(clampGate) as GameObject;
        }
        else
        {
            newGate = inactiveClampGates.Pop();
            if (newGate.activeSelf)
            {
                newGate = Instantiate(clampGate) as GameObject;
            }
            else
            {
                newGate.SetActive(true);
            }
        }
        newGate.GetComponent<ClampGateScript>().Load(def);
        previousGate = newGate;
        return newGate;
    }

    public delegate void EntityPassedHandler(BaseEntity entity);
}
